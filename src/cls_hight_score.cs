/*
 * Requests leaderboard XML from cls_public.urlTopPlayer with the page number appended and parses
 * each row into _dir. A frame later it instantiates NGUI row items under _go_root_grid. Awake
 * finds the "loading" label and starts the first request through Load. LoadMore moves the page
 * forward or back within _total, then reloads. The coroutine and Update share only _dir and
 * _loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Shows the online leaderboard one page of 30 rows at a time. GetScores fills _dir and raises
/// _loaded, and Update builds the rows on the next frame.
/// </summary>
public class cls_hight_score : MonoBehaviour
{

    /*************************************************************/
    public GameObject _go_root_grid;
    public GameObject _go_item;
    /// <summary>
    /// Total row count as text, taken from the response's count attribute. An empty value is
    /// treated as "1".
    /// </summary>
    public string _str_total;
    bool _loaded;
    GameObject _go_loading;
    public Dictionary<int, TopPlayerData> _dir = new Dictionary<int, TopPlayerData>{
    };
    /// <summary>
    /// Current page, 1-based. It is appended to the request URL and used to offset rank numbers.
    /// </summary>
    public int _stt_load = 1;
    public int _total = 1;

    /*************************************************************/
    IEnumerator GetScores(string _url)
    {
        if (string.IsNullOrEmpty(_str_total)) {
            _str_total = "1";
        }
        // A page number above the known total sends no request.
        if (_stt_load <= (int.Parse(_str_total))) {
            cls_bg_box_ctrl _cls_bg_box = FindObjectOfType<cls_bg_box_ctrl>();
            WWW hs_get = new WWW(_url);
            yield return hs_get;

            // On a failed request, the error text goes on the cls_bg_box loading label and the
            // reload button is shown by scaling it to one. A successful request scales it back to
            // zero.
            if (hs_get.error != null)
            {
                _cls_bg_box._go_loading.GetComponent<UILabel>().text = "Internet connection problems! Please check again!";
                _cls_bg_box._go_btn_reload.transform.localScale = Vector3.one;
            }
            else
            {
                _go_loading.GetComponent<UILabel>().text = string.Empty;
                _cls_bg_box._go_btn_reload.transform.localScale = Vector3.zero;
                _str_total = hs_get.text;
                // Takes the text after the first "count=" and splits it on double quotes. Element
                // 1 is the quoted value, so count="95" yields "95".
                _str_total = hs_get.text.Substring(hs_get.text.IndexOf("count=")).Split('"')[1];
                XmlDocument _doc = new XmlDocument();
                // With a null resolver the document loads without fetching any external resources.
                _doc.XmlResolver = null;
                _doc.LoadXml(hs_get.text);
                // TopPlayerData is a struct, so each Add stores a copy and reusing one variable
                // does not make rows share data.
                TopPlayerData _data = new TopPlayerData();

                // Rows are the children of the document's last node. Each row's six fields are
                // read by position 0 to 5, not by tag name.
                XmlNodeList _list = _doc.LastChild.ChildNodes;
                for (int i = 0; i < _list.Count; i++)
                {
                    XmlNode dataNode = _list[i];
                    _data._id = dataNode.ChildNodes[0].InnerText;
                    _data._name = dataNode.ChildNodes[1].InnerText;
                    _data._score = dataNode.ChildNodes[2].InnerText;
                    _data._email = dataNode.ChildNodes[3].InnerText;
                    _data._mark = dataNode.ChildNodes[4].InnerText;
                    _data._pos = dataNode.ChildNodes[5].InnerText;
                    // Keys run from 0, so _dir must be empty before a load, or Add throws on the
                    // duplicate key. LoadList clears it.
                    _dir.Add(i, _data);
                }
                // Update sees this flag on its next frame and builds the rows.
                _loaded = true;
            }
        }
    }

    void Awake()
    {
        _go_loading = GameObject.Find("loading");
        Load();
    }

    void LoadMore(bool _next = true)
    {
        if (!string.IsNullOrEmpty(_str_total))
        {
            // 30 rows per page, e.g. 95 rows gives 94/30+1 = 4 pages and 60 rows gives 2.
            _total = ((int.Parse(_str_total) - 1) / 30) + 1;
        }
        
        // Paging stops at both ends: it never goes above _total or below 1.
        if (_next && _stt_load < _total)
        {
            _stt_load++;
        }
        if (!_next && _stt_load > 1)
        {
            _stt_load--;
        }
        // Destroy is deferred to the end of the frame, so childCount and the GetChild indices stay
        // stable during this loop.
        if (_go_root_grid.transform.childCount > 0)
        {
            for (int i = 0; i < _go_root_grid.transform.childCount; i++)
            {
                if (_go_root_grid.transform.GetChild(i).gameObject){
                    Destroy(_go_root_grid.transform.GetChild(i).gameObject);
                }
                
            }
        }
        StartCoroutine(GetScores(cls_public.urlTopPlayer + _stt_load));

    }

    void Load()
    {
        if (_go_root_grid.transform.childCount > 0)
        {
            for (int i = 0; i < _go_root_grid.transform.childCount; i++)
            {
                if (_go_root_grid.transform.GetChild(i).gameObject)
                {
                    Destroy(_go_root_grid.transform.GetChild(i).gameObject);
                }
                
            }
        }
        StartCoroutine(GetScores(cls_public.urlTopPlayer + _stt_load));
    }

    void LoadList()
    {
        for (int i = 0; i < _dir.Count; i++)
        {
            GameObject _go_rank = NGUITools.AddChild(_go_root_grid, _go_item);
            // Names and ranks use the overall position, not the position on the page. For example,
            // the first row of page 2 gets 1 + 30 = 31.
            _go_rank.name = "item" + (i + 1 + ((_stt_load - 1) * 30));
            if (_stt_load == 1)
            {
                _go_rank.GetComponentsInChildren<UILabel>()[0].text = (i + 1).ToString();
            }
            else
            {
                _go_rank.GetComponentsInChildren<UILabel>()[0].text = (i + 1 + ((_stt_load - 1) * 30)).ToString();
            }
            // Labels are addressed by their order in GetComponentsInChildren: index 0 holds the
            // rank, 1 the name and 2 the score.
            _go_rank.GetComponentsInChildren<UILabel>()[2].text = _dir[i]._score;
            _go_rank.GetComponentsInChildren<UILabel>()[1].text = _dir[i]._name;
        }
        // Clearing _dir and _loaded prevents the rows from being rebuilt on the next frame and
        // readies _dir for the next page.
        _dir.Clear();
        _loaded = false;
        // The grid lays out the new rows. The SpringPanel is then re-enabled, or added if it is
        // absent.
        _go_root_grid.GetComponent<UIGrid>().Reposition();
        if (GetComponent<SpringPanel>())
        {
            GetComponent<SpringPanel>().enabled = true;
        }
        else
        {
            gameObject.AddComponent<SpringPanel>();
        }
    }

    void Update()
    {
        // Escape loads build index 0, and it does so on every frame the key is held.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.LoadLevel(0);
        }
        if (_loaded)
        {
            LoadList();
        }
    
    }

    /*************************************************************/
    public struct TopPlayerData
    {
        /// <summary>
        /// All fields are kept as the raw XML text. The score is shown without being parsed.
        /// </summary>
        public string _id;
        public string _name;
        public string _score;
        public string _email;
        public string _mark;
        public string _pos;

    }

}
