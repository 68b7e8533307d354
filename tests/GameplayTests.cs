/*
 * Plays level 1 through the stub frame loop with Play's Run commands and checks waves, super
 * bosses, boss attacks, the fast swarm, cat helpers, combo and shield, game over and level
 * completion. xUnit builds a new instance per test, so the constructor starts a fresh level for
 * each and caches the game, ship and wave controller. Tests reach states fast by writing public
 * fields such as health, _target, count_km and timers. They then poll with Until or Seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class GameplayTests : Play
{
    readonly cls_singleton_game game;
    readonly cls_ship_ctrl ship;
    readonly cls_list_boss_trl waves;

    public GameplayTests()
    {
        game = StartLevel(1);
        ship = Find<cls_ship_ctrl>();
        waves = Find<cls_list_boss_trl>();
    }

    /// <summary>
    /// Checks done before each 0.1 s step, so a condition already true costs no frame. The float
    /// sum reaches the limit after about seconds×10 steps, 40 for a limit of 4, and then the
    /// assertion fails the test.
    /// </summary>
    static void Until(Func<bool> done, float seconds = 60)
    {
        for (float t = 0; !done(); t += 0.1f)
        {
            Assert.True(t < seconds, "timed out");
            Run("wait 0.1");
        }
    }

    static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
    static string Text(string name) { return Go(name).GetComponent<TextMesh>().text; }
    static void Clear(string tag) { foreach (GameObject g in GameObject.FindGameObjectsWithTag(tag)) Object.Destroy(g); }

    /// <summary>The new objects of that name seen frame by frame for the given time, from the command on.</summary>
    static HashSet<GameObject> Seen(string name, float seconds, string command = "wait 0")
    {
        HashSet<GameObject> seen = new HashSet<GameObject>(), before = new HashSet<GameObject>(Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject));
        Run(command);
        // Steps seconds×30 frames of 0.033 s, so 2.1 s gives 63 frames, about 2.08 s. Objects
        // destroyed meanwhile stay in the set, which is why the combo test skips nulls.
        for (int frame = 0; frame < seconds * 30; frame++)
        {
            seen.UnionWith(Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject));
            Run("wait 0.033");
        }
        seen.ExceptWith(before);
        return seen;
    }

    /// <summary>Waits for the holder's cat button, makes it that kind and drags it to the target.</summary>
    static GameObject Place(int holder, cats kind, string target)
    {
        // Place waits for this clone under the holder, then sets _cat so the drop makes that kind
        // of cat.
        string button = "holder" + holder + "/cat_btn(Clone)";
        Until(() => Go(button) != null);
        Run("wait 0.1");
        Go(button).GetComponent<cls_cat_btn_ctrl>()._cat = kind;
        Run("drag " + button + " " + target);
        // For a slot, the first child is the placed cat; it gives null when the target is missing
        // or has no children.
        return Go(target) != null && Go(target).transform.childCount > 0 ? Go(target).transform.GetChild(0).gameObject : null;
    }

    [Fact]
    public void WavesRunTenBossesTheSwarmFifteenBossesAndASuperBossThenStartOver()
    {
        Find<cls_bg_ctrl>().enabled = false;
        ship.health = 1e6f;
        game._target = game._km + 3;
        Run("wait 6");
        Assert.Equal(0, Count("boss1(Clone)"));

        game._target = 100000;
        Until(() => waves._stage_boss == 1);
        Assert.Equal(10, Count("boss1(Clone)"));
        Assert.Equal("Warning", Text("message"));
        Run("wait 8");
        Assert.Equal(15, Count("boss_fast(Clone)"));
        // Each wave waits till the enemies of the last one are gone.
        Assert.Equal(10, Count("boss1(Clone)"));
        // Stage 2 waits for the boss-tagged enemies to go, so clearing them lets it start, with
        // fifteen boss1.
        Clear("boss");
        Until(() => waves._stage_boss == 2);
        Assert.Equal(15, Count("boss1(Clone)"));
        Clear("boss");
        // The super boss stage stops the background (_move false), and stage 3 spawns no boss1.
        Until(() => Count("boss_super2(Clone)") == 1);
        Assert.False(Find<cls_bg_ctrl>()._move);
        Run("wait 3");
        Assert.Equal(3, waves._stage_boss);
        Assert.Equal(0, Count("boss1(Clone)"));

        // Removing the super boss ends the round: _count_round becomes 1, the stage returns to 0
        // and boss1 waves begin again.
        Clear("superboss");
        Until(() => waves._count_round == 1);
        Assert.Equal(0, waves._stage_boss);
        Until(() => Count("boss1(Clone)") == 1);
    }

    [Fact]
    public void SuperBossesComeAtTheirShareOfTheTargetAndHoldTheDistanceTillGone()
    {
        cls_bg_ctrl distance = Find<cls_bg_ctrl>();
        waves.CancelInvoke("Instance_Boss");
        ship.health = 1e6f;
        // Each entry holds the percentage of _target at which a warning comes and the boss names
        // allowed there; at 50 the boss is boss_super2 or boss_super3.
        var shares = new[] { Tuple.Create(20, "boss_super1"), Tuple.Create(50, "boss_super2 boss_super3"), Tuple.Create(75, "boss_super4 boss_super5"), Tuple.Create(94, "boss_super6") };
        foreach (var share in shares)
        {
            // Starts one percent short of the share. If _target is 125, share 20 starts at 23.75
            // km, and the warning must come between 24.375 and 25.625 km, the ±0.5 percent window
            // checked below.
            distance.count_km = game._target * (share.Item1 - 1) / 100f;
            Until(() => Text("message") == "Warning");
            Assert.InRange(distance.count_km * 100 / game._target, share.Item1 - 0.5f, share.Item1 + 0.5f);
            Until(() => GameObject.FindWithTag("superboss") != null, 4);
            GameObject boss = GameObject.FindWithTag("superboss");
            Assert.Contains(boss.name.Replace("(Clone)", ""), share.Item2.Split(' '));
            // While the super boss lives, the distance is frozen and its TweenPosition is
            // disabled; destroying the boss restarts both within half a second.
            float stopped = distance.count_km;
            Run("wait 1");
            Assert.Equal(stopped, distance.count_km);
            Assert.False(distance.GetComponent<TweenPosition>().enabled);
            Object.Destroy(boss);
            Run("wait 0.5");
            Assert.True(distance.count_km > stopped);
            Assert.True(distance.GetComponent<TweenPosition>().enabled);
            // Blanking the message makes the next share's wait see a fresh Warning instead of the
            // old text.
            Go("message").GetComponent<TextMesh>().text = "";
        }
    }

    [Fact]
    public void BossesFlyInBobJoinTheTargetsAndShootTheShip()
    {
        Until(() => Find<cls_boss_ctrl>() != null);
        cls_boss_ctrl boss = Find<cls_boss_ctrl>();
        // A boss enters from the right under TweenPosition and joins _list_boss_enable shortly
        // after passing x 4. It sits at x 3 once the iTween bob starts.
        Assert.True(boss.transform.position.x > 5);
        Assert.True(boss.GetComponent<TweenPosition>().enabled);
        Until(() => boss.transform.position.x < 4);
        Run("wait 0.04");
        Assert.Contains(boss.gameObject, waves._list_boss_enable);
        Until(() => boss.GetComponent<iTween>() != null, 10);
        Assert.Equal(3, boss.transform.position.x, 2);

        float full = ship.full_health;
        Until(() => ship.health < full);
        Assert.Equal(full - 10, ship.health);
        Assert.NotEqual(Color.white, ship.GetComponent<SpriteRenderer>().color);
        Assert.NotEmpty(Object.FindObjectsOfType<cls_bullet_boss>());

        // After the pause click boss colliders are off, yet the health bar still follows health:
        // its scale x is the fraction, yellow at 50% and red at 20%, and the text shows the
        // percent.
        Run("click btn_pause", "wait 0.6");
        Assert.False(boss.GetComponent<PolygonCollider2D>().enabled);
        Transform bar = game._go_health.transform;
        foreach (var health in new[] { Tuple.Create(0.5f, Color.yellow, "50%"), Tuple.Create(0.2f, Color.red, "20%") })
        {
            ship.health = full * health.Item1;
            Run("wait 0.1");
            Assert.Equal(health.Item1, bar.localScale.x, 3);
            Assert.Equal(health.Item2, bar.GetComponent<SpriteRenderer>().color);
            Assert.Equal(health.Item3, Text("health"));
        }
    }

    [Fact]
    public void TheFastSwarmRidesJitteredPathsIntoTheShipOrBurstsOnTheShield()
    {
        waves._count_boss = 10;
        Until(() => waves._stage_boss == 1);
        waves.CancelInvoke("Instance_Boss");
        // Far past the roughly eight seconds the combo test shows the shield needs, so btn_safe
        // works at once.
        game._time_safe = 100;
        Run("wait 0.1", "click btn_safe");
        Until(() => Object.FindObjectsOfType<cls_boss_fast>().Length >= 2);
        cls_boss_fast[] fast = Object.FindObjectsOfType<cls_boss_fast>();
        Assert.True(fast[1].transform.position.x > 4);
        Transform[] paths = fast.Select(f => f._go_bezier.transform).ToArray();
        // Each member's path loops in that member's own life time, and the differing second
        // children show that the paths are jittered per member.
        Assert.All(paths, p => Assert.Equal(fast[0]._time_life, p.GetComponent<BezierCurveManager>().SecondsForFullLoop));
        Assert.NotEqual(paths[0].GetChild(1).position - paths[0].position, paths[1].GetChild(1).position - paths[1].position);
        foreach (Transform path in paths)
            Assert.InRange(path.GetChild(3).position.y - ship.transform.position.y, -0.1f, 0.5f);

        float health = ship.health;
        bool burst = false;
        for (int frame = 0; frame < 240; frame++)
        {
            Run("wait 0.033");
            // While the shield is at full scale no hit may land. An effect_no at scale 0.3 is
            // taken as a swarm member bursting on the shield.
            if (GameObject.FindWithTag("safe").transform.localScale == Vector3.one)
                Assert.Equal(health, ship.health);
            burst |= Object.FindObjectsOfType<Transform>().Any(t => t.name == "effect_no(Clone)" && t.localScale.x == 0.3f);
        }
        Assert.True(burst);
        // Each swarm hit costs exactly 20, so the loss is a whole multiple of 20, from one hit up
        // to fifteen, the swarm's size.
        Assert.InRange(health - ship.health, 20, 15 * 20);
        Assert.Equal(0, (health - ship.health) % 20);
        Assert.DoesNotContain(waves._list_boss_enable, g => g != null && g.GetComponent<cls_boss_fast>() != null);

        // One that misses the moved ship times out and leaves the target list too.
        waves.SendMessage("InstanceBossFast", SendMessageOptions.RequireReceiver);
        Run("wait 0.1");
        cls_boss_fast miss = Find<cls_boss_fast>();
        Go("ship_group").transform.position += Vector3.up * 10;
        Until(() => waves._list_boss_enable.Contains(miss.gameObject), 2);
        Until(() => miss == null, 2);
        Assert.DoesNotContain(waves._list_boss_enable, g => g == null);
    }

    [Fact]
    public void HelpersArePlacedThrownAwaySnappedBackOrSwappedAndThreeOfAKindTurnSuper()
    {
        GameObject cat = Place(1, cats.cat2, "slot1");
        Assert.Equal("cat2(Clone)", cat.name);
        Assert.Contains(cat, game._list_cat_enable);
        // The holder shows a loading button that has turned half way by 0.5 s and is replaced by a
        // new cat button within 1.1 s.
        Run("wait 0.5");
        Assert.Equal(-180, Go("holder1/loading_btn(Clone)").transform.localRotation.eulerAngles.z, 0);
        Run("wait 0.6");
        Assert.Null(Go("holder1/loading_btn(Clone)"));
        Assert.NotNull(Go("holder1/cat_btn(Clone)"));

        Place(2, cats.cat1, "holder2");
        Assert.Equal(Go("holder2").transform.position, Go("holder2/cat_btn(Clone)").transform.position);
        // Dropping a button on km throws it away for 1 coin: it leaves its holder, rises at 3
        // units per second and is gone within 0.5 s.
        Run("drag holder2/cat_btn(Clone) km");
        Assert.Equal(1, game._coin);
        Assert.Null(Go("holder2/cat_btn(Clone)"));
        GameObject thrown = Object.FindObjectsOfType<cls_cat_btn_ctrl>().Single(c => c.transform.parent == null).gameObject;
        Assert.Equal(3, thrown.rigidbody2D.velocity.y);
        Run("wait 0.5");
        Assert.True(thrown == null);

        // Placing on an occupied slot replaces the old cat, which is destroyed, and coins go from
        // 1 to 3.
        Assert.Equal("cat1(Clone)", Place(2, cats.cat1, "slot1").name);
        Assert.Equal(3, game._coin);
        Assert.True(cat == null);
        Place(1, cats.cat2, "slot2");
        Place(3, cats.cat3, "slot3");
        Assert.All(game._list_cat_enable, c => Assert.Equal(1, c.transform.localScale.x));

        // Two more cat3 make three of a kind: all turn super, grow to scale 1.2 and hold health
        // between 29 and 30.
        Place(2, cats.cat3, "slot1");
        Place(1, cats.cat3, "slot2");
        Assert.All(game._list_cat_enable, c => Assert.True(c.GetComponent<cls_cat_ctrl>()._super));
        Assert.All(game._list_cat_enable, c => Assert.Equal(1.2f, c.transform.localScale.x));
        Assert.All(game._list_cat_enable, c => Assert.InRange(c.GetComponent<cls_cat_ctrl>()._health, 29, 30));
    }

    [Fact]
    public void CatsShootListedEnemiesAndKillBossesForCoins()
    {
        ship.health = 1e6f;
        GameObject cat1 = Place(1, cats.cat1, "slot1");
        Place(2, cats.cat3, "slot2");
        Assert.Empty(Object.FindObjectsOfType<cls_bullet_player>());
        float health = cat1.GetComponent<cls_cat_ctrl>()._health;
        Run("wait 1");
        // Before any target the cat only drains, about 1 health per second.
        Assert.Equal(health - 1, cat1.GetComponent<cls_cat_ctrl>()._health, 1);

        Until(() => waves._list_boss_enable.Count > 0);
        Run("wait 0.5");
        health = cat1.GetComponent<cls_cat_ctrl>()._health;
        // Against a target cat1 fires three bullet1 in 2.1 s, each costing 0.5 health on top of
        // the drain: health − 2.1 − 1.5.
        Assert.Equal(3, Seen("bullet1(Clone)", 2.1f).Count);
        Assert.Equal(health - 2.1f - 3 * 0.5f, cat1.GetComponent<cls_cat_ctrl>()._health, 0);
        Assert.InRange(Seen("bullet3(Clone)", 2).Count, 4, 5);

        cls_boss_ctrl boss = waves._list_boss_enable[0].GetComponent<cls_boss_ctrl>();
        Until(() => boss.health < 50);
        // The child bar's scale is health over 50, so at 40 health it reads 0.8.
        Assert.Equal(boss.health / 50, boss.GetComponentInChildren<cls_state_ctrl>().transform.localScale.x, 3);
        boss.health = 0;
        int coins = game._coin;
        // coins is read before each step. Once the boss is gone it holds the count from just
        // before the kill frame, so the bounty must be exactly 5. The 150 frames cap the wait at
        // about 5 s.
        for (int frame = 0; boss != null && frame < 150; frame++)
        {
            coins = game._coin;
            Run("wait 0.033");
        }
        Assert.Equal(coins + 5, game._coin);
        Assert.NotEqual(0, Count("effect_coin(Clone)"));
        Assert.DoesNotContain(boss.gameObject, waves._list_boss_enable);

        // A shot whose enemies are all gone before it sets off flies right.
        Until(() => Object.FindObjectsOfType<cls_bullet_player>().Any(b => b._bullet == bullet_player.bullet1 && b.rigidbody2D.velocity.x == 0), 5);
        cls_bullet_player late = Object.FindObjectsOfType<cls_bullet_player>().First(b => b._bullet == bullet_player.bullet1 && b.rigidbody2D.velocity.x == 0);
        waves._list_boss_enable.Clear();
        Run("wait 0.3");
        Assert.Equal(6, late.rigidbody2D.velocity.x, 3);
        Assert.Equal(0, late.rigidbody2D.velocity.y);
    }

    [Fact]
    public void CatsDrainFasterWhenSuperAndLeaveAtNoHealthEndingSuperModeForTheOthers()
    {
        waves.CancelInvoke("Instance_Boss");
        GameObject[] cats3 = { Place(1, cats.cat2, "slot1"), Place(2, cats.cat2, "slot2"), Place(3, cats.cat2, "slot3") };
        cls_cat_ctrl first = cats3[0].GetComponent<cls_cat_ctrl>();
        Assert.True(first._super);
        float health = first._health;
        Run("wait 1");
        // Super mode drains 1.5 per second, against the 1 per second of the single cat1 in the
        // shooting test.
        Assert.Equal(health - 1.5f, first._health, 1);

        // A nearly empty cat leaves within 0.1 s. With two left, super mode ends and the last cat
        // shrinks back to scale 1.
        cats3[1].GetComponent<cls_cat_ctrl>()._health = 0.01f;
        Run("wait 0.1");
        Assert.True(cats3[1] == null);
        Assert.Equal(2, game._list_cat_enable.Count);
        Assert.False(first._super);
        Assert.Equal(1, cats3[2].transform.localScale.x);
    }

    [Fact]
    public void TheRepairCatHealsTheShipWhenItIsHitButNotPastFull()
    {
        Place(1, cats.cat4, "slot1");
        float full = ship.full_health;
        // Each hit is healed by 10 but never past full: full−15 becomes full−5, and full−5 becomes
        // full rather than full+5.
        foreach (var step in new[] { Tuple.Create(full - 15, full - 5), Tuple.Create(full - 5, full) })
        {
            ship.health = step.Item1;
            Until(() => ship.health != step.Item1);
            Assert.Equal(step.Item2, ship.health);
        }
        // Three of a kind: each repairs half again, 30.
        Place(2, cats.cat4, "slot2");
        Place(3, cats.cat4, "slot3");
        ship.health = full - 100;
        Until(() => ship.health != full - 100);
        Assert.Equal(full - 20, ship.health);

        // One that runs out leaves and ends super mode for the others.
        GameObject[] repair = game._list_cat_enable.ToArray();
        repair[0].GetComponent<cls_cat_repair_ctrl>()._health = 0.01f;
        Run("wait 0.1");
        Assert.True(repair[0] == null);
        Assert.Equal(2, game._list_cat_enable.Count);
        Assert.All(game._list_cat_enable, c => Assert.False(c.GetComponent<cls_cat_repair_ctrl>()._super));
    }

    [Fact]
    public void ComboArmsEveryTwentySecondsForSixteenShotsAndTheShieldHoldsFiveSeconds()
    {
        ship.health = 1e6f;
        // With both timers at 0 the shield is not ready at 7.9 s but is by 8.1 s, and clicking
        // sets its scale to 1.
        game._time_safe = game._time_combo = 0;
        Run("wait 7.9");
        Assert.False(game._safe);
        Run("wait 0.2", "click btn_safe");
        Transform shield = GameObject.FindWithTag("safe").transform;
        Assert.Equal(Vector3.one, shield.localScale);
        Run("wait 0.1");
        float health = ship.health;
        bool burst = false;
        // 140 frames of 0.033 s is 4.62 s without damage. Adding the 0.1 s before and the 0.5 s
        // after, the shield is gone by about 5.2 s after the click.
        for (int frame = 0; frame < 140; frame++)
        {
            Run("wait 0.033");
            Assert.Equal(health, ship.health);
            burst |= Object.FindObjectsOfType<Transform>().Any(t => t.name == "effect_no(Clone)" && t.localScale.x == 0.4f);
        }
        Assert.True(burst);
        Run("wait 0.5");
        Assert.Equal(Vector3.zero, shield.localScale);

        game._time_combo = 0;
        Run("wait 19.8");
        Assert.False(game._combo);
        Run("wait 0.4");
        Assert.True(game._combo);
        Assert.NotNull(Go("btn_combo/combo_effect(Clone)"));
        HashSet<GameObject> shots = Seen("bullet_ship(Clone)", 5, "click btn_combo");
        Assert.Equal(16, shots.Count);
        // Seen keeps destroyed shots, so only live ones are checked for pos_gun as their parent.
        Assert.All(shots.Where(b => b != null), b => Assert.Equal(Go("pos_gun"), b.GetComponent<cls_bullet_player>()._parent));
        Assert.Null(Go("btn_combo/combo_effect(Clone)"));
    }

    [Fact]
    public void AtNoHealthTheShipSinksThenGameOverShowsTheRunAndSendsANewBest()
    {
        using (new ScoreServer(Prefix))
        {
            game._coin = 12;
            ship.health = 0;
            // At no health the ship sinks to between −1 and −2 within 1 s. The game-over panel
            // follows only after about 2.1 s, with time stopped.
            Run("wait 1");
            Assert.InRange(Go("ship_group").transform.position.y, -2, -1);
            Assert.Null(Go("game_over"));
            Run("wait 1.1");
            Assert.Equal(0, Time.timeScale);
            // The panel shows level 1, the 12 coins and the distance over the level's 125. The 12
            // becomes the saved best and reaches the score server under the name Player.
            Assert.Equal(new[] { "1", "12", game._km + "/125" }, new[] { "txt_level", "txt_coin", "txt_km" }.Select(t => Text("game_over/" + t)));
            Assert.Equal(12, PlayerPrefs.GetInt(Global._pf_max_coin));
            Assert.Contains("<name>Player</name>", Board());
            Assert.Contains("<score>12</score>", Board());
        }
    }

    [Fact]
    public void ReachingTheTargetSavesTheNextLevelCarriesTheCoinsAndNextStartsIt()
    {
        // A saved best of 9 above the run's 7 coins must stay 9, while the 7 are saved as the
        // coins to carry.
        PlayerPrefs.SetInt(Global._pf_max_coin, 9);
        game._coin = 7;
        // One km short of the target, half a second reaches it: time stops, level 2 is saved and
        // the panel shows level 2 and its 150 km.
        Find<cls_bg_ctrl>().count_km = game._target - 1;
        Run("wait 0.5");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, PlayerPrefs.GetInt(Global._pf_current_level));
        Assert.Equal(new[] { "2", "150" }, new[] { "txt_level", "txt_km" }.Select(t => Text("next_level/" + t)));
        Assert.Equal(7, PlayerPrefs.GetInt(Global._pf_coin));
        Assert.Equal(9, PlayerPrefs.GetInt(Global._pf_max_coin));

        // bt_next starts level 2 with the carried 7 coins and target 150; finishing it and
        // pressing bt_home returns to the menu scene.
        Run("click bt_next", "wait 0.6");
        cls_singleton_game next = Find<cls_singleton_game>();
        Assert.Equal(new[] { 2, 7, 150 }, new[] { next._level, next._coin, next._target });
        Find<cls_bg_ctrl>().count_km = next._target - 1;
        Run("wait 0.5", "click bt_home", "wait 0.6");
        Assert.Equal(Global._scene_menu, Application.loadedLevelName);
    }
}
