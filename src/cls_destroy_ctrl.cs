using UnityEngine;

public class cls_destroy_ctrl : MonoBehaviour {

    public float time;

	// Use this for initialization
	void Start () {
        // Destroys after time seconds. 0 removes the object at the end of the frame.
        Destroy(gameObject, time);
	}
}
