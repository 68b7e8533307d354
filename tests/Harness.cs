using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the program as the start does (menu loaded, saved values gone) and drives it
/// with the start's commands; no script may throw on the way.
/// </summary>
public abstract class Play : IDisposable
{
    public static string Prefix { get { return Environment.GetEnvironmentVariable("SCORE_SERVER_PREFIX"); } }

    // Before any game code reads them: saved values in a file of the tests' own, and the score
    // server stand-in on a free port of this machine.
    [ModuleInitializer]
    internal static void Setup()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "tests-" + Environment.ProcessId + ".prefs"));
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Environment.SetEnvironmentVariable("SCORE_SERVER_PREFIX", "http://127.0.0.1:" + port + "/sc/");
    }

    protected Play() : this(RuntimePlatform.LinuxPlayer) { }
    protected Play(RuntimePlatform platform)
    {
        File.Delete(Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS"));
        Host.Start(platform);
    }

    /// <summary>Runs the commands; returns what they printed.</summary>
    protected static string Run(params string[] commands) { return string.Join("\n", commands.Select(Host.Run)); }

    /// <summary>From the menu, through the level select, into gameplay at the saved level.</summary>
    protected static cls_singleton_game StartLevel(int level)
    {
        PlayerPrefs.SetInt(Global._pf_current_level, level);
        Run("click btn_play", "wait 1", "click Level" + level, "wait 1");
        return Find<cls_singleton_game>();
    }

    /// <summary>Page 1 of the board, as the score server answers it.</summary>
    protected static string Board() { return new WWW(cls_public.urlTopPlayer + 1).text; }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }
    protected static GameObject Go(string name) { return GameObject.Find(name); }

    public virtual void Dispose() { Assert.Empty(Runner.errors); }
}
