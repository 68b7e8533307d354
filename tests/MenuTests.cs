/*
 * Drives the menu, level select and gameplay scenes with clicks, keys and waits, then checks saved
 * values, sprite names, scene names and game state. Each test starts at the menu with saved values
 * cleared, so defaults such as sound on come from a first run. Calling Host.Start inside a test
 * restarts at the menu without clearing saved values. Sprite reads the sprite name on a named
 * object, which is how sound, lock and digit states are checked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    static string Sprite(string name) { return Go(name).GetComponent<SpriteRenderer>().sprite.name; }

    [Fact]
    public void MenuButtonsOpenTheirScenesAndSwitchTheSound()
    {
        Run("wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt(Global._pf_sound));
        Assert.Equal("sound_on", Sprite("btn_sound"));
        Run("click btn_sound", "wait 1");
        Assert.Equal(0, PlayerPrefs.GetInt(Global._pf_sound));
        // Turning sound off both saves 0 and mutes the listener.
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal("sound_off", Sprite("btn_sound"));
        Run("click btn_sound", "wait 1");
        Assert.Equal(1, AudioListener.volume);
        Assert.Equal("sound_on", Sprite("btn_sound"));

        Run("click btn_score", "wait 1");
        Assert.Equal(Global._scene_highscore, Application.loadedLevelName);
        // The test restarts at the menu rather than navigating back from the board.
        Host.Start(RuntimePlatform.LinuxPlayer);
        Run("click btn_play", "wait 1");
        Assert.Equal(Global._scene_select_level, Application.loadedLevelName);
    }

    [Fact]
    public void GameplayPlaysItsOwnMusicLouderAndEveryOtherSceneTheMenuMusic()
    {
        Assert.Contains("music music_menu", Run("wait 0.1", "show"));
        // The camera aspect is 5:3 in both the menu and gameplay.
        Assert.Equal(5f / 3, Camera.main.aspect, 3);
        StartLevel(1);
        Assert.Contains("music music_gameplay", Run("show"));
        Assert.Equal(0.8f, Camera.main.audio.volume);
        Assert.Equal(5f / 3, Camera.main.aspect, 3);
    }

    [Fact]
    public void EscapeOnTheMenuQuitsOffAndroid()
    {
        // The default platform is not Android, so Escape on the menu quits.
        Assert.False(Runner.quit);
        Run("key Escape");
        Assert.True(Runner.quit);
    }

    [Fact]
    public void LevelSelectShowsThePageOfTheSavedLevelAndPagesWithinRange()
    {
        // Pages hold 12 levels, so saved level 14 opens Page1 (levels 13 to 24). Levels up to 14
        // are unlocked and 15 is locked.
        PlayerPrefs.SetInt(Global._pf_current_level, 14);
        Run("click btn_play", "wait 1");
        Assert.NotNull(Go("Page1"));
        Assert.Equal(12, Go("Page1").transform.childCount);
        foreach (int level in new[] { 13, 14 })
        {
            Assert.Equal("level_unlocked", Sprite("Level" + level));
            Assert.True(Go("Level" + level).GetComponent<CircleCollider2D>().enabled);
        }
        Assert.Equal(new[] { "num1", "num3" }, new[] { "Level13/digit0", "Level13/digit1" }.Select(Sprite));
        // Only the saved level carries the bt_bound child, and its scale differs from one.
        Assert.NotNull(Go("Level14/bt_bound"));
        Assert.Null(Go("Level13/bt_bound"));
        Assert.NotEqual(Vector3.one, Go("Level14").transform.localScale);
        Assert.Equal("level_locked", Sprite("Level15"));
        Assert.False(Go("Level15").GetComponent<CircleCollider2D>().enabled);
        // A locked level shows no digits and cannot be clicked.
        Assert.Null(Go("Level15/digit0").GetComponent<SpriteRenderer>().sprite);

        Run("click btn_next", "wait 1.2");
        // Page2 holds 6 levels, making it the last page; the greyed next button has sorting order
        // -2, and a further next click stays on Page2.
        Assert.Equal(6, Go("Page2").transform.childCount);
        Assert.Equal(-2, Go("btn_next").GetComponent<SpriteRenderer>().sortingOrder);
        Run("click btn_next", "wait 1.2");
        Assert.NotNull(Go("Page2"));
        // Three back clicks from Page2 reach Page0, and the third has no effect.
        Run("click btn_pre", "wait 1.2", "click btn_pre", "wait 1.2", "click btn_pre", "wait 1.2");
        Assert.NotNull(Go("Page0"));
        Assert.Equal(-2, Go("btn_pre").GetComponent<SpriteRenderer>().sortingOrder);
        Assert.Equal(0, Go("btn_next").GetComponent<SpriteRenderer>().sortingOrder);

        Run("click btn_back", "wait 1");
        Assert.Equal(Global._scene_menu, Application.loadedLevelName);
    }

    [Fact]
    public void AnUnlockedLevelOpensGameplayAndAnotherThanTheSavedOneResetsTheCoins()
    {
        foreach (int chosen in new[] { 3, 2 })
        {
            Host.Start(RuntimePlatform.LinuxPlayer);
            // Saved values are set after each restart so both passes start from level 3 with 7
            // coins; locked Level4 is clicked first to show it stays on the select scene.
            PlayerPrefs.SetInt(Global._pf_current_level, 3);
            PlayerPrefs.SetInt(Global._pf_coin, 7);
            Run("click btn_play", "wait 1", "click Level4", "wait 1");
            Assert.Equal(Global._scene_select_level, Application.loadedLevelName);
            Run("click Level" + chosen, "wait 1");
            Assert.Equal(Global._scene_gameplay, Application.loadedLevelName);
            Assert.Equal(chosen, Find<cls_singleton_game>()._level);
            // Choosing the saved level keeps its 7 coins; choosing any other level resets them to
            // 0.
            Assert.Equal(chosen == 3 ? 7 : 0, Find<cls_singleton_game>()._coin);
        }
    }

    [Fact]
    public void GameplayStartsWithItsMessagesSpeedTargetAndCounters()
    {
        PlayerPrefs.SetInt(Global._pf_coin, 42);
        cls_singleton_game game = StartLevel(3);
        Assert.Equal("Start", Go("message").GetComponent<TextMesh>().text);
        // For level 3 the time scale is 1 + 2/30, about 1.0667, and the target is 175 km.
        Assert.Equal(1 + 2f / 30, Time.timeScale, 4);
        Assert.Equal(175, game._target);
        Run("wait 3");
        Assert.Equal("Target: 175km", Go("message").GetComponent<TextMesh>().text);
        Assert.Equal(Color.blue, Go("message").GetComponent<TextMesh>().color);
        // After 3 seconds the distance is between 8 and 12, and its first digit sets the first km
        // sprite.
        Assert.InRange(game._km, 8, 12);
        Assert.Equal("num" + game._km.ToString()[0], Sprite("km/digit0"));
        // The saved 42 coins show as the digits 4 and 2.
        Assert.Equal(new[] { "num4", "num2" }, new[] { "coin/digit0", "coin/digit1" }.Select(Sprite));
    }

    [Fact]
    public void PauseStopsTimeAndItsButtonsResumeReplayOrGoHome()
    {
        cls_singleton_game game = StartLevel(2);
        Run("click btn_pause", "wait 0.6");
        Assert.NotNull(Go("pause"));
        Assert.Equal(0, Time.timeScale);
        Run("click bt_play", "wait 0.6");
        Assert.Null(Go("pause"));
        Assert.Equal(game._time_scale, Time.timeScale);
        Run("click btn_pause", "wait 0.6");
        // Sending Nav_State with play resumes the same way as the resume button.
        game.SendMessage("Nav_State", State_Game.play, SendMessageOptions.DontRequireReceiver);
        Run("wait 0.1");
        Assert.Null(Go("pause"));
        Assert.Equal(game._time_scale, Time.timeScale);

        // Escape in gameplay opens the pause panel, but only after more than 0.3 seconds.
        Run("key Escape", "wait 0.3");
        Assert.Null(Go("pause"));
        Run("wait 0.3");
        Assert.NotNull(Go("pause"));
        Run("click bt_replay", "wait 0.6");
        // Replay loads a new game object for the same level.
        Assert.NotSame(game, Find<cls_singleton_game>());
        Assert.Equal(2, Find<cls_singleton_game>()._level);

        Run("click btn_pause", "wait 0.6", "click bt_home", "wait 0.6");
        Assert.Equal(Global._scene_menu, Application.loadedLevelName);

        StartLevel(2)._coin = 9;
        Run("click btn_pause", "wait 0.6", "key Escape");
        Assert.Equal(Global._scene_menu, Application.loadedLevelName);
        // Escape from the pause panel goes to the menu and saves the 9 coins as the best coin
        // total.
        Assert.Equal(9, PlayerPrefs.GetInt(Global._pf_max_coin));
    }
}
