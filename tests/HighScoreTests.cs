/*
 * Tests the high-score scene against the ScoreServer at Prefix: seeding scores over HTTP, opening
 * the board from the menu, paging, reloading after a failed fetch, leaving for the menu, the list
 * camera's viewport, and uploading a new best coin total from gameplay. The server answers only
 * inside its using block, so Seed and any board fetch must run there. OpenBoard stops on the frame
 * the scene loads, which lets a test see the "LOADING..." state before the fetch completes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HighScoreTests : Play
{
    /// <summary>Scores sent as other devices would send them: player pN scores 10 x N.</summary>
    static void Seed(int players)
    {
        // Player i scores i * 10, so with 35 players rank r belongs to p(36 - r): p35 with 350 is
        // first, p6 is 30th and p5 is 31st.
        for (int i = 1; i <= players; i++)
            Assert.Null(new WWW(cls_public.urlUpScore + "partner_id=1&game_id=" + cls_public.score_id + "&score=" + i * 10 + "&name=p" + i + "&mark=m" + i + "&email=").error);
    }

    /// <summary>Clicks the menu's score button and stops on the frame the board's scene is loaded.</summary>
    static void OpenBoard()
    {
        Run("click btn_score");
        // At most 30 frames of 0.033 s, about one second, and no more once the scene name matches.
        for (int frame = 0; frame < 30 && Application.loadedLevelName != Global._scene_highscore; frame++) Run("wait 0.033");
    }

    static string Label(string name) { return Go(name).GetComponent<UILabel>().text; }
    /// <summary>
    /// Rank labels are read in child order under the grid, so the array follows row order.
    /// </summary>
    static string[] Ranks() { return Go("grid").GetComponentsInChildren<UILabel>().Where(l => l.name == "rank").Select(l => l.text).ToArray(); }

    [Fact]
    public void TheBoardLoadsPageOneIntoTheGrid()
    {
        using (new ScoreServer(Prefix))
        {
            Seed(35);
            OpenBoard();
            Assert.Equal("LOADING...", Label("loading"));
            Run("wait 0.2");
            Assert.Equal("", Label("loading"));
            // Page one holds 30 rows, so of 35 seeded scores it shows ranks 1 to 30.
            Assert.Equal(Enumerable.Range(1, 30).Select(i => i.ToString()), Ranks());
            // Each row's labels come in the order rank, name, score.
            Assert.Equal(new[] { "1", "p35", "350" }, Go("item1").GetComponentsInChildren<UILabel>().Select(l => l.text));
            Assert.Equal("p6", Label("item30/name"));
            // Rows step down by one cellHeight each, so item30 sits 29 cells below item1, checked
            // to 3 decimal places.
            Assert.Equal(Go("item1").transform.localPosition.y - 29 * Go("grid").GetComponent<UIGrid>().cellHeight, Go("item30").transform.localPosition.y, 3);
        }
    }

    [Fact]
    public void DownAndUpMoveAPageWithinTheBoard()
    {
        using (new ScoreServer(Prefix))
        {
            Seed(35);
            OpenBoard();
            Run("wait 0.2");
            // With 35 scores there are only two pages, so the second down and the second up leave
            // the page unchanged.
            foreach (string button in new[] { "btn_down", "btn_down", "btn_up", "btn_up", "btn_down" })
            {
                Run("click " + button, "wait 0.2");
                Assert.Equal(button == "btn_down" ? new[] { "31", "32", "33", "34", "35" } : Enumerable.Range(1, 30).Select(i => i.ToString()).ToArray(), Ranks());
            }
            Assert.Equal("p5", Label("item31/name"));
        }
    }

    [Fact]
    public void WithTheServerDownReloadAppearsAndLoadsTheBoardOnceItIsUp()
    {
        // No server is running yet, so the fetch fails.
        OpenBoard();
            Run("wait 0.2");
        Assert.Equal("Internet connection problems! Please check again!", Label("loading"));
        // The reload button is shown by scale one and hidden by scale zero.
        Assert.Equal(Vector3.one, Go("btn_reload").transform.localScale);
        Assert.Empty(Ranks());
        using (new ScoreServer(Prefix))
        {
            Seed(3);
            Run("click btn_reload");
            Assert.Equal("LOADING...", Label("loading"));
            Run("wait 0.2");
            Assert.Equal(Vector3.zero, Go("btn_reload").transform.localScale);
            Assert.Equal(new[] { "1", "2", "3" }, Ranks());
        }
    }

    [Fact]
    public void EscapeBackAndTheNavigationButtonEachOpenTheMenu()
    {
        foreach (string back in new[] { "key Escape", "click btn_back", "click btn_home" })
        {
            Run("click btn_score", "wait 1");
            Assert.Equal(Global._scene_highscore, Application.loadedLevelName);
            Run(back, "wait 1");
            Assert.Equal(Global._scene_menu, Application.loadedLevelName);
        }
    }

    static float[] Viewport(Camera view)
    {
        // Rounding to 3 places lets the arrays be compared exactly.
        return new[] { view.rect.x, view.rect.y, view.rect.width, view.rect.height, view.orthographicSize }.Select(f => (float)System.Math.Round(f, 3)).ToArray();
    }

    [Fact]
    public void TheViewportCameraFollowsItsCornerMarkers()
    {
        OpenBoard();
        Run("wait 0.1");
        Camera view = Go("list_camera").GetComponent<Camera>();
        Assert.Equal(new[] { 0.2f, 0.1f, 0.6f, 0.733f, 2.2f }, Viewport(view));
        Go("top_left").transform.position = new Vector3(-5, 3);
        Run("wait 0.04");
        // Only the top-left marker moved, so the right edge stays at 0.2 + 0.6 = 0.8 and the
        // bottom at 0.1, while the top rises from 0.833 to 1.0; the orthographic size grows with
        // the height, 2.2 * 0.9 / 0.733 ≈ 2.7.
        Assert.Equal(new[] { 0, 0.1f, 0.8f, 0.9f, 2.7f }, Viewport(view));
    }

    [Fact]
    public void ANewBestCoinTotalIsSentAsPlayerFromThisDeviceAndShowsOnTheBoard()
    {
        using (new ScoreServer(Prefix))
        {
            Seed(2);
            StartLevel(1)._coin = 5;
            // Escape from the pause panel leaves gameplay and sends the coin total of 5.
            Run("click btn_pause", "wait 0.6", "key Escape");
            Assert.Contains("<score>5</score>", Board());

            cls_singleton_game game = StartLevel(1);
            game._coin = 8;
            // The distance is set one short of the level's target, so the level ends within the
            // wait and sends 8, replacing the earlier 5 for this device.
            Find<cls_bg_ctrl>().count_km = game._target - 1;
            Run("wait 0.5");
            Assert.DoesNotContain("<score>5</score>", Board());
            Assert.Contains("<mark>" + SystemInfo.deviceUniqueIdentifier + "</mark>", Board());
            // Carriage returns are dropped so the check does not depend on the server's line
            // endings.
            Assert.Contains("<name>Player</name>\n    <score>8</score>\n    <email></email>", Board().Replace("\r", ""));

            Run("click bt_home", "wait 0.6");
            OpenBoard();
            Run("wait 0.2");
            // With p1 at 10 and p2 at 20, the 8 coins rank third.
            Assert.Equal(new[] { "3", "Player", "8" }, Go("item3").GetComponentsInChildren<UILabel>().Select(l => l.text));
        }
    }
}
