/*
 * Gives outside callers a public method that destroys this component's GameObject.
 */
using UnityEngine;

public class cls_destroy_effect : MonoBehaviour {


    public void Destroy()
    {
        Destroy(gameObject);
    }
}
