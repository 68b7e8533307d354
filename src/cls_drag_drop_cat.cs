/*
 * Declares a component with no behaviour of its own.
 */
using UnityEngine;

 public class cls_drag_drop_cat : MonoBehaviour 
 {
 	
 }
