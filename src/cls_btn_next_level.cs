/*
 * A level button on the select screen. cls_page creates it, sets _level and calls SetState before
 * this Start runs, so _enable already reflects the lock state here. Start makes sure the coin
 * prefs exist and writes the level number into the first two children as digit sprites. For a
 * locked button it clears those children. A press stores the chosen level as the current one and
 * loads the gameplay scene. The coin pref is reset to 0 only when the level differs from the
 * stored current level.
 */
using UnityEngine;

public class cls_btn_next_level : MonoBehaviour {
    [Header("Sprites Lock and UnLock")]
    public Sprite[] _sprites;
    [Space(10)]
    public int _level;
    public bool _enable;
    GameObject[] _go_display;

    void Start()
    {
        if (!PlayerPrefs.HasKey(Global._pf_max_coin))
        {
            PlayerPrefs.SetInt(Global._pf_max_coin, 0);
        }
        if (!PlayerPrefs.HasKey(Global._pf_coin))
        {
            PlayerPrefs.SetInt(Global._pf_coin, 0);
        }

        _go_display = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            _go_display[i] = transform.GetChild(i).gameObject;
        }
        if (_enable)
        {
            ShowText.SetScore(_level, _go_display, FindObjectOfType<cls_select_level_ctrl>()._Numbers);
            // A one-digit level fills only child 0, so that child is moved to the local origin to
            // centre the number.
            if (_level < 10)
            {
                _go_display[0].transform.localPosition = Vector3.zero;
            }
        }
        else
        {
            foreach (var item in _go_display)
            {
                item.GetComponent<SpriteRenderer>().sprite = null;
            }
        }
        
    }

    void SetState(bool _pr_enable)
    {
        _enable = _pr_enable;
        // bool.GetHashCode gives 1 for true and 0 for false, so _sprites[0] is the locked image
        // and _sprites[1] the unlocked one. The collider is enabled only when unlocked, so locked
        // buttons receive no clicks.
        GetComponent<SpriteRenderer>().sprite = _sprites[_enable.GetHashCode()];
        GetComponent<CircleCollider2D>().enabled = _enable;
    }

    void Update()
    {
        if (GetComponent<cls_btn_ctrl>()._state)
        {
            GetComponent<cls_btn_ctrl>()._state = false;
            if (_level != PlayerPrefs.GetInt(Global._pf_current_level))
            {
                PlayerPrefs.SetInt(Global._pf_coin, 0);
                PlayerPrefs.SetInt(Global._pf_current_level, _level);
            }
            Application.LoadLevel(Global._scene_gameplay);
        }
    }
    
}
