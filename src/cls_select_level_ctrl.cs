/*
 * Drives the level-select screen. Start seeds the current-level and max-level prefs when they are
 * missing, then derives the page that holds the current level and the page count. Init_Page sets
 * the arrow buttons' sortingOrder for that page, destroys any existing pages and adds a new
 * cls_page. The stored current level is passed as the highest unlocked level. Change_level,
 * reached through SendMessage from the arrow buttons, shrinks the pages and rebuilds them after a
 * delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cls_select_level_ctrl : Singleton<cls_select_level_ctrl>
{
    public int _page;
    public int _max_level;
    public int _current_level;
    public int _max_page;
    public GameObject _go_btn_level;
    public Sprite[] _Numbers;
    public GameObject _go_bt_bound;
    // Use this for initialization
    void Start()
    {
        if (!PlayerPrefs.HasKey(Global._pf_current_level))
        {
            PlayerPrefs.SetInt(Global._pf_current_level, 1);
        }
        if (!PlayerPrefs.HasKey(Global._pf_max_level))
        {
            PlayerPrefs.SetInt(Global._pf_max_level, _max_level);
        }
        _current_level = PlayerPrefs.GetInt(Global._pf_current_level);

        print("Lv hien tai: " + _current_level);

        // Zero-based page holding the current level. For example, level 12 gives page 0 and level
        // 13 gives page 1.
        _page = (_current_level - 1)/12;
        // Page count, e.g. _max_level 30 gives 29/12+1 = 3 and 24 gives 2.
        _max_page = (_max_level - 1)/12 + 1;
        Init_Page();
    }

    void Init_Page()
    {
        SpriteRenderer pre = GameObject.Find("btn_pre").GetComponent<SpriteRenderer>();
        SpriteRenderer next = GameObject.Find("btn_next").GetComponent<SpriteRenderer>();
        // The first page drops btn_pre to sortingOrder -2 and the last page drops btn_next. When
        // there is only one page, only the first branch runs.
        if (_page == 0)
        {
            pre.sortingOrder = -2;
            next.sortingOrder = 0;
        }
        else if (_page == (_max_page-1))
        {
            pre.sortingOrder = 0;
            next.sortingOrder = -2;
        }
        else
        {
            pre.sortingOrder = 0;
            next.sortingOrder = 0;
        }
        
        Destroy_Page();
        GameObject _go_page = new GameObject();
        cls_page[] _cls_page = FindObjectsOfType<cls_page>();
        foreach (var item in _cls_page)
        {
            iTween.ScaleFrom(item.gameObject, Vector3.one, 0.5f);
        }
        _go_page.name = "Page" + _page;
        // Fields are assigned right after AddComponent, before cls_page's Start runs and reads
        // them.
        cls_page _cls = _go_page.AddComponent<cls_page>();
        _cls._go_btn_level = _go_btn_level;
        _cls._id = _page;
        _cls._max_complete = _current_level;
        _cls._max_level = _max_level;
    }

    void Destroy_Page()
    {
        cls_page[] _cls_page = FindObjectsOfType<cls_page>();
        foreach (var item in _cls_page)
        {
            Destroy(item.gameObject);
        }
    }

    void Change_level(int value)
    {
        StartCoroutine(change(value));
    }

    IEnumerator change(int value)
    {
        // Steps that would leave 0 to _max_page - 1 are ignored.
        if ((_page+value)>=0 && (_page + value)<_max_page)
        {
            _page += (value);
            cls_page[] _clsPages = FindObjectsOfType<cls_page>();
            foreach (var item in _clsPages)
            {
                iTween.ScaleTo(item.gameObject, Vector3.zero, 0.5f);
            }
            // The wait matches the 0.5-second shrink tween, so the rebuild starts after the old
            // pages have shrunk.
            yield return new WaitForSeconds(0.5f);
            Init_Page();
        }
    }
}
