using System;
using UnityEngine;

/// <summary>
/// The start: loads scene 0 (menu) and reads commands from standard input, one a line, until the
/// input ends or the game quits. Its one option, --platform Android, sets Application.platform.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        if (args.Length > 0 && (args.Length != 2 || args[0] != "--platform" || !Enum.TryParse(args[1], out platform)))
        {
            Console.Error.WriteLine("usage: Example [--platform Android|LinuxPlayer]");
            return 2;
        }
        Host.Start(platform);
        Console.WriteLine("scene " + Application.loadedLevelName + " loaded; commands: click NAME, drag NAME TARGET, key KEYCODE, wait SECONDS, show");
        string line;
        while (!Runner.quit && (line = Console.ReadLine()) != null)
        {
            string output = Host.Run(line);
            if (output.Length > 0) Console.WriteLine(output);
        }
        if (Runner.quit) Console.WriteLine("the game quit");
        return 0;
    }
}
