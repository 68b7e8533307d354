/*
 * Holds the PlayerPrefs key strings and scene names that other scripts share, plus a helper that
 * detaches a GameObject from its parent.
 */
using UnityEngine;

public class Global {

    public static string _pf_current_level = "current_level";
    public static string _pf_max_level = "max_level";
    public static string _pf_sound = "sound";
    public static string _pf_coin = "coin";
    public static string _pf_max_coin = "max_coin";

    public static string _scene_highscore = "high_score";
    public static string _scene_select_level = "select_level";
    public static string _scene_menu = "menu";
    public static string _scene_gameplay = "gameplay";

    public static void RemoveChild(GameObject _go)
    {
        // Setting the parent to null moves the object to the scene root.
        _go.transform.parent = null;
    }

}
