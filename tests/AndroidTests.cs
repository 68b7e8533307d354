/*
 * Plays the game as the Android platform and checks the calls it makes to the Android activity
 * through the lines they print. The constructor captures those lines by redirecting Console.Out
 * into a StringWriter. Dispose restores the console and clears the account environment variables
 * before the base teardown runs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AndroidTests : Play
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter printed = new StringWriter();

    /// <summary>
    /// The base constructor runs before this body, so anything printed while it runs still goes to
    /// the real console.
    /// </summary>
    public AndroidTests() : base(RuntimePlatform.Android) { Console.SetOut(printed); }

    public override void Dispose()
    {
        Console.SetOut(console);
        // Environment variables are process-wide, so the ones the score test sets would otherwise
        // reach later tests.
        Environment.SetEnvironmentVariable("ANDROID_ACCOUNT_EMAIL", null);
        Environment.SetEnvironmentVariable("ANDROID_ACCOUNT_NAME", null);
        base.Dispose();
    }

    [Fact]
    public void GameOverAndNextLevelAskTheActivityForAFullScreenAd()
    {
        cls_singleton_game game = StartLevel(1);
        Assert.DoesNotContain("showFullAdsNormal", printed.ToString());
        Find<cls_ship_ctrl>().health = 0;
        Run("wait 2.2");
        Assert.NotNull(Go("game_over"));
        Assert.Contains("android: com.unity3d.player.UnityPlayer.currentActivity.showFullAdsNormal()", printed.ToString());

        // Emptying the capture makes the next Contains prove a fresh ad request from the
        // next-level screen, not the one already printed at game over.
        printed.GetStringBuilder().Clear();
        Run("click bt_home", "wait 0.6");
        game = StartLevel(1);
        Find<cls_bg_ctrl>().count_km = game._target - 1;
        Run("wait 0.5");
        Assert.NotNull(Go("next_level"));
        Assert.Contains("showFullAdsNormal()", printed.ToString());
    }

    [Fact]
    public void EscapeOnTheMenuAsksForTheExitDialogAndDoesNotQuit()
    {
        Run("key Escape");
        Assert.Contains("android: com.unity3d.player.UnityPlayer.currentActivity.showDialogGame()", printed.ToString());
        Assert.False(Runner.quit);
        Assert.Equal(Global._scene_menu, Application.loadedLevelName);
    }

    [Fact]
    public void AnUploadedScoreCarriesTheSignedInAccountOrPlayerWithoutOne()
    {
        using (new ScoreServer(Prefix))
        {
            StartLevel(1)._coin = 5;
            Run("click btn_pause", "wait 0.6", "key Escape");
            Assert.Contains("android: getEmail -> \"\"", printed.ToString());
            // Removing carriage returns lets the multi-line match hold whatever line endings the
            // board text comes with.
            Assert.Contains("<name>Player</name>\n    <score>5</score>\n    <email></email>", Board().Replace("\r", ""));

            Environment.SetEnvironmentVariable("ANDROID_ACCOUNT_EMAIL", "ann@example.com");
            Environment.SetEnvironmentVariable("ANDROID_ACCOUNT_NAME", "Ann Lee");
            StartLevel(1)._coin = 9;
            Run("click btn_pause", "wait 0.6", "key Escape");
            Assert.Contains("android: getName -> \"Ann Lee\"", printed.ToString());
            Assert.Contains("<name>Ann Lee</name>\n    <score>9</score>\n    <email>ann@example.com</email>", Board().Replace("\r", ""));
        }
    }
}
