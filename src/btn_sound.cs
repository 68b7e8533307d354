/*
 * Seeds the sound pref to 1 if it is missing, applies it as the global volume, and mirrors it on
 * the button's sprite.
 */
using UnityEngine;

public class btn_sound : MonoBehaviour
{
    public Sprite[] _Sprites;
    void Awake()
    {
        if (!PlayerPrefs.HasKey(Global._pf_sound))
        {
            PlayerPrefs.SetInt(Global._pf_sound, 1);
        }
        AudioListener.volume = PlayerPrefs.GetInt(Global._pf_sound);

    }

    void Update()
    {
        // The pref value, 0 or 1, indexes _Sprites directly and is read again each frame.
        GetComponent<SpriteRenderer>().sprite = _Sprites[PlayerPrefs.GetInt(Global._pf_sound)];
    }
}
