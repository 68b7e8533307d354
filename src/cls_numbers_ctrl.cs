/*
 * Treats each child as a digit slot and redraws a number every frame through ShowText, using
 * cls_system's digit sprites.
 */
using UnityEngine;

public class cls_numbers_ctrl : MonoBehaviour
{
    public int _value;
    GameObject[] _go_display;
    cls_singleton_game _singleton;
    void Start()
    {
        _singleton = FindObjectOfType<cls_singleton_game>();
        // The slot count is fixed in Start, so children added later are not used.
        _go_display = new GameObject[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            _go_display[i] = transform.GetChild(i).gameObject;
        }
    }
    void Update()
    {
        // The object's name chooses the source: "km" and "coin" copy live values from
        // cls_singleton_game, and any other name shows _value as set in the inspector.
        switch (name)
        {
            case "km":
                _value = _singleton._km;
                ShowText.SetScore(_value, _go_display, FindObjectOfType<cls_system>()._Numbers);
                break;
            case "coin":
                _value = _singleton._coin;
                ShowText.SetScore(_value, _go_display, FindObjectOfType<cls_system>()._Numbers);
                break;
            default:
                ShowText.SetScore(_value, _go_display, FindObjectOfType<cls_system>()._Numbers);
                break;
        }
    }
}
