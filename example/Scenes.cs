/*
 * Builds every scene in code. Register gives Runner one builder per scene name from Global, then
 * turns off 2D collision between every layer pair except four. Each builder starts with a main
 * camera, then creates objects through the helpers at the end of the class and wires them into the
 * scripts' public fields. Make does the naming, parenting, placing, tagging and layering, and
 * Sprite, Button, Bar and the others build on it. Objects that scripts copy later are built under
 * the inactive root from Prefabs.
 */
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The four scenes, built in code with the objects, names, tags, components and fields that the
/// scripts look up; prefabs wait under an inactive root. Art and sound are
/// named blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Unity's built-in UI layer is 5, and user layers start at 8, so the game's own layers take 8
    /// to 13.
    /// </summary>
    public const int UI = 5, Player = 8, PlayerBullet = 9, Enemy = 10, EnemyBullet = 11, Drag = 12, Slot = 13;

    public static void Register()
    {
        Runner.AddScene(Global._scene_menu, Menu);
        Runner.AddScene(Global._scene_select_level, SelectLevel);
        Runner.AddScene(Global._scene_highscore, HighScore);
        Runner.AddScene(Global._scene_gameplay, Gameplay);
        // The sides meet only where a hit means something; everything else passes through.
        int[][] meet = { new[] { Player, Enemy }, new[] { Player, EnemyBullet }, new[] { PlayerBullet, Enemy }, new[] { Drag, Slot } };
        // Every one of the 32 by 32 pairs is set, and the check looks both ways, so Enemy with
        // Player collides just as Player with Enemy does. Player with PlayerBullet, and layer 0
        // with anything (0 with 0 too), are ignored.
        for (int a = 0; a < 32; a++)
            for (int b = 0; b < 32; b++)
                Physics2D.IgnoreLayerCollision(a, b, !meet.Any(m => (m[0] == a && m[1] == b) || (m[0] == b && m[1] == a)));
    }

    static void Menu()
    {
        MainCamera();
        Button("btn_play", null, 0, 0.8f, typeof(cls_btn_ctrl), typeof(cls_mnu_btn_ctrl));
        Button("btn_score", null, 0, -0.4f, typeof(cls_btn_ctrl), typeof(cls_mnu_btn_ctrl));
        // The two sprites are handed over in the order off, then on.
        Button("btn_sound", null, 0, -1.6f, typeof(cls_btn_ctrl), typeof(cls_mnu_btn_ctrl), typeof(btn_sound))
            .GetComponent<btn_sound>()._Sprites = Art("sound_off", "sound_on");
    }

    static void SelectLevel()
    {
        MainCamera();
        Transform prefabs = Prefabs();
        // The level button is a template under the inactive root, with two digit children at x
        // -0.12 and 0.12. cls_select_level_ctrl receives it together with a 30-level maximum and
        // the ten digit sprites.
        GameObject level = Button("btn_level", prefabs, 0, 0, typeof(cls_btn_ctrl), typeof(cls_btn_next_level));
        level.GetComponent<cls_btn_next_level>()._sprites = Art("level_locked", "level_unlocked");
        Sprite(Make("digit0", level.transform, -0.12f, 0), null);
        Sprite(Make("digit1", level.transform, 0.12f, 0), null);

        cls_select_level_ctrl select = Make("select_level", null, 0, 0).AddComponent<cls_select_level_ctrl>();
        select._max_level = 30;
        select._Numbers = Digits();
        select._go_btn_level = level;
        select._go_bt_bound = Sprite(Make("bt_bound", prefabs, 0, 0), "bound").gameObject;
        // The ternaries place btn_pre at (-3.5, -2.3), btn_next at (3.5, -2.3) and btn_back at
        // (-4.3, 2.5).
        foreach (string name in new[] { "btn_pre", "btn_next", "btn_back" })
            Button(name, null, name == "btn_pre" ? -3.5f : name == "btn_next" ? 3.5f : -4.3f, name == "btn_back" ? 2.5f : -2.3f, typeof(cls_btn_ctrl), typeof(cls_btn_next_ctrl));
    }

    static void HighScore()
    {
        // This is the only scene whose camera gets a UICamera, which raycasts the mouse against 2D
        // colliders and sends OnClick.
        MainCamera().AddComponent<UICamera>();
        // A second camera whose UIViewport is bounded by two marker objects at (-3, 2) and (3,
        // -2.4).
        GameObject view = Make("list_camera", null, 0, 0);
        view.AddComponent<Camera>();
        UIViewport viewport = view.AddComponent<UIViewport>();
        viewport.topLeft = Make("top_left", null, -3, 2).transform;
        viewport.bottomRight = Make("bottom_right", null, 3, -2.4f).transform;
        viewport.fullSize = 3;

        GameObject loading = Make("loading", null, 0, 0.5f);
        loading.AddComponent<UILabel>().text = "LOADING...";
        cls_bg_box_ctrl box = Make("box", null, 0, 0).AddComponent<cls_bg_box_ctrl>();
        box._go_loading = loading;
        // The reload button is handed to the box along with the LOADING label.
        box._go_btn_reload = Button("btn_reload", null, 0, -0.5f, typeof(cls_btn_highscore_ctrl));
        Button("btn_up", null, 4.3f, 1, typeof(cls_btn_highscore_ctrl));
        Button("btn_down", null, 4.3f, -1, typeof(cls_btn_highscore_ctrl));
        Button("btn_back", null, -4.3f, 2.5f, typeof(cls_btn_back));
        Button("btn_home", null, -4.3f, 1.5f, typeof(cls_btn_ctrl), typeof(cls_btn_nav_ctrl)).GetComponent<cls_btn_nav_ctrl>()._str_name = Global._scene_menu;

        // The row template holds rank, name and score labels at x -2, 0 and 2.
        GameObject row = Make("row", Prefabs(), 0, 0);
        foreach (string name in new[] { "rank", "name", "score" })
            Make(name, row.transform, name == "rank" ? -2 : name == "name" ? 0 : 2, 0).AddComponent<UILabel>();
        cls_hight_score scores = Make("score_list", null, 0, 0).AddComponent<cls_hight_score>();
        scores._go_item = row;
        scores._go_root_grid = Make("grid", null, 0, 1.8f);
        // With UIGrid as shown, child i sits at local y -0.14 times i, so the tenth row is 1.26
        // below the grid at y 1.8.
        scores._go_root_grid.AddComponent<UIGrid>().cellHeight = 0.14f;
    }

    static void Gameplay()
    {
        MainCamera();
        Transform prefabs = Prefabs();
        cls_singleton_game game = Make("singleton", null, 0, 0).AddComponent<cls_singleton_game>();
        game._go_black = Sprite(Make("black", null, 0, 0), "black").gameObject;
        // At zero scale the black sprite has no size until something scales it up.
        game._go_black.transform.localScale = Vector3.zero;
        // effect_no gets a 0.5 s clip that calls Destroy at its end. The other three get
        // cls_destroy_ctrl with their times.
        game._go_effect_no = Effect("effect_no", prefabs, 0.5f, true);
        game._go_effect_2 = Effect("effect_2", prefabs, 0.3f, false);
        game._go_effect_smoke = Effect("effect_smoke", prefabs, 0.9f, false);
        game._go_effect_coin = Effect("effect_coin", prefabs, 1, false);
        // A null state means pause gets no cls_mnu_gameplay_ctrl and no text fields, only its
        // three buttons.
        game._go_pause = Panel("pause", prefabs, null, "bt_play", "bt_replay", "bt_home");
        game._go_next_level = Panel("next_level", prefabs, State_Game.nextlevel, "bt_next", "bt_home");
        game._go_gameover = Panel("game_over", prefabs, State_Game.gameover, "bt_replay", "bt_home");

        GameObject health = Make("health", null, -3.8f, 2.6f);
        health.AddComponent<TextMesh>();
        game._go_health = Bar(health.transform);
        game._go_km = Numbers("km", -0.5f);
        game._go_coin = Numbers("coin", 2);
        game._go_lbl_msg = Make("message", null, 0, 1);
        game._go_lbl_msg.AddComponent<Animator>();
        game._go_lbl_msg.AddComponent<TextMesh>();

        game._sprites_cat = Art("cat1", "cat2", "cat3", "cat4");
        game._list_cat = Enum.GetNames(typeof(cats)).Select(name => Cat(name, prefabs)).ToList();
        // The cat button is on the Drag layer, which meets only Slot. Its trigger box and
        // rigidbody are what let it register over the three ship slots below.
        game._go_cat_btn = Sprite(Make("cat_btn", prefabs, 0, 0, "Untagged", Drag), "btn_cat").gameObject;
        game._go_cat_btn.AddComponent<cls_cat_btn_ctrl>()._sprite = Art("btn_cat1", "btn_cat2", "btn_cat3", "btn_cat4");
        game._go_cat_btn.AddComponent<cls_drag_drop_item>();
        Box(game._go_cat_btn, 0.5f, 0.5f).isTrigger = true;
        game._go_cat_btn.AddComponent<Rigidbody2D>();
        Sound(game._go_cat_btn, "throw");
        GameObject loading = Sprite(Make("loading_btn", prefabs, 0, 0), "loading").gameObject;
        GameObject percent = Make("percent", loading.transform, 0, 0);
        percent.AddComponent<TextMesh>();
        loading.AddComponent<cls_loading_btn_ctrl>()._go_lbl_percent = percent;
        // No duration is set, so it uses the default of 1 s and style Once. When it finishes, the
        // tween sets the final angle, disables itself and sends Instance_Cat to the loading object
        // itself.
        TweenRotation spin = loading.AddComponent<TweenRotation>();
        spin.to = new Vector3(0, 0, -360);
        spin.eventReceiver = loading;
        spin.callWhenFinished = "Instance_Cat";
        game._go_loading_btn = loading;

        cls_bg_ctrl bg = Make("bg", null, 0, 0).AddComponent<cls_bg_ctrl>();
        bg._sprites = Art("bg1", "bg2", "bg3");
        // from stays at zero, so bg slides from x 0 to -10 over 10 s in scaled time and then wraps
        // back to 0. It freezes when the time scale is 0.
        TweenPosition scroll = bg.gameObject.AddComponent<TweenPosition>();
        scroll.to = new Vector3(-10, 0);
        scroll.duration = 10;
        scroll.style = UITweener.Style.Loop;
        scroll.ignoreTimeScale = false;
        // The two backgrounds sit 10 apart, the same distance the scroll covers, so bg_b reaches x
        // 0 as the loop wraps. Sorting order -10 keeps them behind sprites at the default 0.
        Sprite(Make("bg_a", bg.transform, 0, 0), null).sortingOrder = -10;
        Sprite(Make("bg_b", bg.transform, 10, 0), null).sortingOrder = -10;

        cls_list_boss_trl bosses = Make("list_boss", null, 0, 0).AddComponent<cls_list_boss_trl>();
        bosses._list_boss = Enum.GetNames(typeof(boss)).Select(name => Boss(name, prefabs)).ToList();
        bosses._go_bezier = Swarm(prefabs);

        // The ship group sits at (-3, 0). The gun point, the shield and the slots are siblings of
        // the ship under ship_body, so they move with it.
        Transform body = Make("ship_body", Make("ship_group", null, -3, 0).transform, 0, 0).transform;
        GameObject ship = Sprite(Make("ship", body, 0, 0, "ship", Player), "ship").gameObject;
        ship.AddComponent<cls_ship_ctrl>();
        Sound(ship, "explosion");
        // The ship has a two-point polygon collider plus a 0.2 box, both on the Player layer with
        // tag "ship".
        ship.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.8f, -0.5f), new Vector2(0.8f, 0.5f) };
        Box(ship, 0.2f, 0.2f);
        Make("pos_gun", body, 0.9f, 0);
        // The shield also sits on the Player layer but is tagged "safe". Its radius is 1.5 and it
        // starts at zero scale.
        GameObject shield = Sprite(Make("shield", body, 0, 0, "safe", Player), "shield").gameObject;
        shield.AddComponent<CircleCollider2D>().radius = 1.5f;
        shield.transform.localScale = Vector3.zero;
        for (int i = 0; i < 3; i++)
        {
            // The slots' local x is -0.8, 0 and 0.8, which puts them at world x -3.8, -3 and -2.2
            // and y 0.8. They are trigger boxes on the Slot layer.
            Box(Sprite(Make("slot" + (i + 1), body, -0.8f + 0.8f * i, 0.8f, "pos_ship", Slot), "slot").gameObject, 0.5f, 0.5f).isTrigger = true;
            // The holders are bare tagged markers at the root, at x -1.5, 0 and 1.5 along y -2.4.
            Make("holder" + (i + 1), null, -1.5f + 1.5f * i, -2.4f, "cat_btn");
        }

        // The power-up icons sit at x 4.3 and 3.2 on the bottom row. The combo button also gets
        // the ship's bullet template and a particle effect template.
        cls_btn_combo combo = Icon<cls_btn_combo>("btn_combo", 4.3f);
        combo._bullet_ship = Bullet("bullet_ship", prefabs, bullet_player.bullet_ship);
        combo._effect = Make("combo_effect", prefabs, 0, 0);
        combo._effect.AddComponent<ParticleAnimator>();
        Icon<cls_btn_safe>("btn_safe", 3.2f);
        Button("btn_pause", null, 4.5f, 2.6f, typeof(cls_btn_ctrl), typeof(cls_btn_pause));
    }

    // --- pieces ---

    static GameObject MainCamera()
    {
        // The MainCamera tag is what Camera.main looks for. z -10 puts the camera in front of
        // objects at z 0, and orthographic size 3 shows a view 6 units tall.
        GameObject go = Make("Main Camera", null, 0, 0, "MainCamera");
        go.transform.localPosition = new Vector3(0, 0, -10);
        go.AddComponent<Camera>().orthographicSize = 3;
        go.AddComponent<AudioSource>();
        cls_system system = go.AddComponent<cls_system>();
        system._Numbers = Digits();
        // The music clips go in this order: gameplay, then menu.
        system._audio_clips = new[] { new AudioClip { name = "music_gameplay" }, new AudioClip { name = "music_menu" } };
        return go;
    }

    static Transform Prefabs()
    {
        // Children of an inactive root are inactive in the hierarchy. GameObject.Find,
        // FindObjectsOfType and their own updates skip them until a script copies them out.
        GameObject root = Make("prefabs", null, 0, 0);
        root.SetActive(false);
        return root.transform;
    }

    static GameObject Make(string name, Transform parent, float x, float y, string tag = "Untagged", int layer = 0)
    {
        GameObject go = new GameObject(name) { tag = tag, layer = layer };
        // The parent is set before localPosition, so x and y are relative to the parent and z is
        // always 0.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static Sprite[] Art(params string[] names) { return names.Select(n => new Sprite { name = n }).ToArray(); }
    /// <summary>
    /// The ten sprites num0 to num9 sit at indexes equal to their digits.
    /// </summary>
    static Sprite[] Digits() { return Art(Enumerable.Range(0, 10).Select(i => "num" + i).ToArray()); }

    static SpriteRenderer Sprite(GameObject go, string art)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        // A null name gives a renderer with no sprite, as the digit slots and backgrounds use.
        renderer.sprite = art == null ? null : new Sprite { name = art };
        return renderer;
    }

    static BoxCollider2D Box(GameObject go, float width, float height)
    {
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static void Sound(GameObject go, string clip) { go.AddComponent<AudioSource>().clip = new AudioClip { name = clip }; }

    static GameObject Button(string name, Transform parent, float x, float y, params Type[] scripts)
    {
        // Buttons are named after their sprite, sit on the UI layer with a 0.4 circle collider,
        // and get their scripts added in the order given.
        GameObject go = Sprite(Make(name, parent, x, y, "Untagged", UI), name).gameObject;
        go.AddComponent<CircleCollider2D>().radius = 0.4f;
        foreach (Type script in scripts) go.AddComponent(script);
        return go;
    }

    // A power-up button: the collider on the object, the sprite on its first child.
    static T Icon<T>(string name, float x) where T : Component
    {
        GameObject go = Make(name, null, x, -2.4f, "Untagged", UI);
        go.AddComponent<CircleCollider2D>().radius = 0.4f;
        Sprite(Make("sprite", go.transform, 0, 0), name);
        return go.AddComponent<T>();
    }

    static AnimationClip Clip(string name, float length, string function = null, float time = 0)
    {
        AnimationClip clip = new AnimationClip { name = name, length = length };
        if (function != null) clip.AddEvent(new AnimationEvent { functionName = function, time = time });
        return clip;
    }

    static void Animate(GameObject go, params AnimationClip[] clips)
    {
        go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = clips };
    }

    static GameObject Bar(Transform parent)
    {
        GameObject bar = Sprite(Make("bar", parent, 0, 0.6f), "bar").gameObject;
        bar.AddComponent<cls_state_ctrl>();
        return bar;
    }

    static GameObject Numbers(string name, float x)
    {
        GameObject go = Make(name, null, x, 2.6f);
        go.AddComponent<cls_numbers_ctrl>();
        // The four digit slots sit at x 0, 0.25, 0.5 and 0.75 from the counter's origin.
        for (int i = 0; i < 4; i++) Sprite(Make("digit" + i, go.transform, 0.25f * i, 0), null);
        return go;
    }

    // The explosion clip removes its object at its end; the others time themselves out.
    static GameObject Effect(string name, Transform prefabs, float time, bool clip)
    {
        GameObject go = Sprite(Make(name, prefabs, 0, 0), name).gameObject;
        if (clip)
        {
            Animate(go, Clip("explode", time, "Destroy", time));
            go.AddComponent<cls_destroy_effect>();
        }
        else go.AddComponent<cls_destroy_ctrl>().time = time;
        return go;
    }

    static GameObject Panel(string name, Transform prefabs, State_Game? state, params string[] buttons)
    {
        GameObject panel = Sprite(Make(name, prefabs, 0, 0), "panel_" + name).gameObject;
        if (state != null)
        {
            cls_mnu_gameplay_ctrl menu = panel.AddComponent<cls_mnu_gameplay_ctrl>();
            menu._state = state.Value;
            menu._go_txt_level = Make("txt_level", panel.transform, 0, 1.2f);
            menu._go_txt_coin = Make("txt_coin", panel.transform, 0, 0.9f);
            menu._go_txt_km = Make("txt_km", panel.transform, 0, 0.6f);
            foreach (GameObject text in new[] { menu._go_txt_level, menu._go_txt_coin, menu._go_txt_km }) text.AddComponent<TextMesh>();
        }
        // Buttons stack 0.9 apart from the panel centre: for pause, bt_play is at 0, bt_replay at
        // -0.9 and bt_home at -1.8.
        for (int i = 0; i < buttons.Length; i++)
            Button(buttons[i], panel.transform, 0, -0.9f * i, typeof(cls_btn_ctrl), typeof(cls_btn_mnu_gameplay_ctrl));
        return panel;
    }

    static GameObject Cat(string name, Transform prefabs)
    {
        // Each cat is tagged with its own name. Its attack clip fires Shoot halfway through its
        // 0.7 s.
        GameObject cat = Sprite(Make(name, prefabs, 0, 0, name), name).gameObject;
        Bar(cat.transform);
        Animate(cat, Clip("idle", 1), Clip("attack", 0.7f, "Shoot", 0.35f));
        // cat4 is the only cat with no gun: it gets a repair controller with 30 full health and 20
        // repair, plus a repair sound.
        if (name == "cat4")
        {
            cls_cat_repair_ctrl repair = cat.AddComponent<cls_cat_repair_ctrl>();
            repair._full_health = 30;
            repair._repair = 20;
            Sound(cat, "repair");
            return cat;
        }
        cls_cat_ctrl ctrl = cat.AddComponent<cls_cat_ctrl>();
        ctrl._cats = (cats)Enum.Parse(typeof(cats), name);
        ctrl._full_health = 30;
        // The bullet name uses the cat's enum value plus one. Its kind is the bullet_player with
        // the same number, so the two enums have to match in order.
        ctrl._go_bullet = Bullet("bullet" + ((int)ctrl._cats + 1), prefabs, (bullet_player)ctrl._cats);
        // Only cat3 gets a child at (0.3, 0) named taysung.
        if (ctrl._cats == cats.cat3) Make("taysung", cat.transform, 0.3f, 0);
        return cat;
    }

    static GameObject Bullet(string name, Transform prefabs, bullet_player kind)
    {
        // Player bullets sit on PlayerBullet, which meets only Enemy.
        GameObject bullet = Make(name, prefabs, 0, 0, "bullet_player", PlayerBullet);
        bullet.AddComponent<cls_bullet_player>()._bullet = kind;
        bullet.AddComponent<CircleCollider2D>().radius = 0.1f;
        bullet.AddComponent<Rigidbody2D>();
        Sprite(Make("sprite", bullet.transform, 0, 0), name);
        return bullet;
    }

    static GameObject Boss(string name, Transform prefabs)
    {
        boss kind = (boss)Enum.Parse(typeof(boss), name);
        // Enum order decides which bosses count as super: boss_super1 and every later value are
        // tagged superboss and get 100 health instead of 50.
        bool super = kind >= boss.boss_super1;
        GameObject go = Sprite(Make(name, prefabs, 0, 0, super ? "superboss" : "boss", Enemy), name).gameObject;
        cls_boss_ctrl ctrl = go.AddComponent<cls_boss_ctrl>();
        ctrl._boss = kind;
        ctrl.health = super ? 100 : 50;
        go.AddComponent<PolygonCollider2D>();
        Bar(go.transform);
        // The shot is the boss value capped at bullet_super3's value, so any boss past that number
        // shares its bullet. Each boss still gets its own copy, on the EnemyBullet layer, which
        // meets only Player.
        bullet_boss shot = (bullet_boss)Math.Min((int)kind, (int)bullet_boss.bullet_super3);
        ctrl._go_bullet = Make("boss_" + shot, prefabs, 0, 0, "bullet_boss", EnemyBullet);
        ctrl._go_bullet.AddComponent<cls_bullet_boss>()._bullet = shot;
        ctrl._go_bullet.AddComponent<CircleCollider2D>().radius = 0.1f;
        ctrl._go_bullet.AddComponent<Rigidbody2D>();
        Sprite(ctrl._go_bullet, "boss_" + shot);
        return go;
    }

    // A group holding the path (four waypoints, each with a left and a right handle) and the enemy that rides it.
    static GameObject Swarm(Transform prefabs)
    {
        GameObject group = Make("boss_fast", prefabs, 0, 0);
        GameObject path = Make("path", group.transform, 0, 0);
        path.AddComponent<BezierCurveManager>();
        for (int i = 0; i < 4; i++)
        {
            // The waypoints run leftward at x 0, -2.7, -5.4 and -8.1, with y alternating 0, 1, 0,
            // 1. Each has handles 0.8 to either side.
            GameObject point = Make("point" + i, path.transform, -2.7f * i, i % 2 == 0 ? 0 : 1);
            point.AddComponent<BezierWaypoint>();
            Make("left", point.transform, -0.8f, 0).AddComponent<BezierControlPoint>().side = BezierControlPointSide.Left;
            Make("right", point.transform, 0.8f, 0).AddComponent<BezierControlPoint>().side = BezierControlPointSide.Right;
        }
        // The rider is on the Enemy layer and untagged. Its path is the sibling built above, and
        // it deals 20 damage.
        GameObject enemy = Sprite(Make("enemy", group.transform, 0, 0, "Untagged", Enemy), "boss_fast").gameObject;
        cls_boss_fast fast = enemy.AddComponent<cls_boss_fast>();
        fast._go_bezier = path;
        fast._damage = 20;
        enemy.AddComponent<CircleCollider2D>().radius = 0.2f;
        enemy.AddComponent<Rigidbody2D>();
        return group;
    }
}
