/*
 * Builds one page of level buttons, a grid of 3 rows by 4 columns. cls_select_level_ctrl adds this
 * component and sets its fields before Start runs. Level numbers past _max_level are skipped, so
 * the last page can be partly filled. Levels up to _max_complete are enabled. The one equal to it
 * pulses in scale and gets a rotating bound overlay, while higher levels are locked and rotate
 * themselves. Each button then receives its state through SetState.
 */
using UnityEngine;
using System.Collections;

public class cls_page : MonoBehaviour
{
    public int _id;
    public int _max_level;
    public int _max_complete;
    public GameObject _go_btn_level;
	// Use this for initialization
	void Start ()
	{
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                // Twelve levels per page. For example, page 1, row 2, column 3 gives 12 + 8 + 3 +
                // 1 = 24.
                int _level = ((_id*12) + (i*4 + j + 1));
                if (_level <= _max_level)
                {
                    GameObject _go_level = NGUITools.AddChild(gameObject, _go_btn_level);
                    _go_level.name = "Level" + _level;
                    cls_btn_next_level _cls = _go_level.GetComponent<cls_btn_next_level>();
                    _cls._level = _level;
                    bool _enable;
                    if (_level <= _max_complete)
                    {
                        if (_level == _max_complete)
                        {
                            Hashtable _scale = new Hashtable();
                            _scale.Add("scale", Vector3.one*1.1f);
                            _scale.Add("looptype", iTween.LoopType.pingPong);
                            _scale.Add("time", 0.8f);
                            iTween.ScaleTo(_go_level, _scale);
                            // The overlay prefab comes from cls_select_level_ctrl. It is given
                            // sortingOrder 5 to draw above the button sprite.
                            GameObject go_bound = NGUITools.AddChild(_go_level, FindObjectOfType<cls_select_level_ctrl>()._go_bt_bound);
                            go_bound.name = "bt_bound";
                            go_bound.GetComponent<SpriteRenderer>().sortingOrder = 5;
                            iTween.RotateTo(go_bound, iTween.Hash(
                                "z", -180,
                                "time", 5,
                                "easetype", iTween.EaseType.linear,
                                "looptype", iTween.LoopType.pingPong));                           
                        }
                        _enable = true;

                    }
                    else
                    {
                        _enable = false;
                        iTween.RotateTo(_go_level, iTween.Hash(
                                "z", -180,
                                "time", 5,
                                "easetype", iTween.EaseType.linear,
                                "looptype", iTween.LoopType.pingPong));
                    }
                    // World positions centre the grid: x runs from -1.5 to 1.5 across the columns,
                    // and y runs from 1 down to -1 across the rows.
                    _go_level.transform.position = new Vector3(j - 1.5f, 1 - i);
                    _cls.SendMessage("SetState", _enable, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
	}
}
