/*
 * Base class for MonoBehaviours that keep the first instance to awaken in the static Instance
 * property.
 */
using UnityEngine;

public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
  public static T Instance { get; private set; }

  protected virtual void Awake()
  {
    if(Instance == null)
      Instance = (T)this;
  }
}
