/*
 * Sets up each scene's camera aspect, volume and music, and handles Escape. In gameplay, Escape
 * starts Pause, guarded by _press. In the menu, it opens the Android exit dialog or quits the
 * application, and in any other scene it loads build index 0. Pause waits half a second, then
 * sends Nav_State with State_Game.pause to cls_singleton_game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class cls_system : MonoBehaviour
{
    public Sprite[] _Numbers;
    public AudioClip[] _audio_clips;
    public bool _press;

    void Awake()
    {
        // Fixes the camera aspect at about 5:3 regardless of the screen.
        Camera.main.aspect = 1.6666666f;
        AudioListener.volume = PlayerPrefs.GetInt(Global._pf_sound);
    }

	 void Start()
	 {
        switch (Application.loadedLevelName)
        {
            case "gameplay":
                // Clip 0 plays in the gameplay scene at volume 0.8. Any other scene plays clip 1
                // at the source's existing volume.
                audio.clip = _audio_clips[0];
                audio.volume = 0.8f;
                break;
            default:
                audio.clip = _audio_clips[1];
                break;
        }
        audio.Play();
	 }

     void Update()
     {
         // GetKey stays true while the key is held, so _press stops gameplay from starting Pause
         // again on every frame.
         if (Input.GetKey(KeyCode.Escape))
         {
             switch (Application.loadedLevelName)
             {
                 case "gameplay":
                     if (!_press)
                     {
                         StartCoroutine(Pause());
                     }
                     break;
                 case "menu":
                     if (Application.platform == RuntimePlatform.Android)
                     {
                         cls_public.ExitGame();
                     }
                     else
                     {
                         Application.Quit();
                     }
                     
                     break;
                 default:
                     Application.LoadLevel(0);
                     break;
             }
         }
    }

    IEnumerator Pause()
    {
        // The flag is set before the wait, so presses during the delay are ignored.
        _press = true;
        yield return new WaitForSeconds(0.5f);
        FindObjectOfType<cls_singleton_game>().SendMessage("Nav_State", State_Game.pause, SendMessageOptions.DontRequireReceiver);
    }
}
