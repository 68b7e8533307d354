/*
 * Turns a mouse click on this object into a delayed toggle of the public _state flag, with a scale
 * animation. Outside the gameplay scene the toggle follows a coroutine wait; inside it, Update
 * counts frames.
 */
using UnityEngine;
using System.Collections;


public class cls_btn_ctrl : MonoBehaviour {

    public bool _state = false;

    bool _click = false;
    float _time = 0;


    public void OnMouseUpAsButton()
    {
        if (Application.loadedLevelName != Global._scene_gameplay) {

            // Scaled time is reset to 1 so that the WaitForSeconds in finish can elapse even if
            // time was paused.
            Time.timeScale = 1;
            iTween.PunchScale(this.gameObject, new Vector3(0.5f, 0.5f), 0.8f);
            StartCoroutine (finish ());
        }else 
        {
            this._click = true;
            TweenScale _ts = this.gameObject.AddComponent<TweenScale>();
            _ts.from = Vector3.one;
            _ts.to = Vector3.one * 1.2f;
            _ts.duration = 0.15f;


            TweenScale _ts_end = this.gameObject.AddComponent<TweenScale>();
            _ts_end.delay = 0.15f;
            _ts_end.to = Vector3.one;
            _ts_end.from = Vector3.one* 1.2f;
            _ts_end.duration = 0.15f;

        }
    }

    IEnumerator finish() {
        yield return new WaitForSeconds (0.5f);
        _state = !_state;
    }

    void Update()
    {
        if (_click)
        {
            // A fixed 0.02 is added per frame, not real elapsed time, so _state flips after about
            // 15 frames at any frame rate.
            _time += 0.02f;
            if (_time >= 0.3f)
            {
                _time = 0;
                _click = !_click;
                _state = !_state;
            }
        }
    }
}
