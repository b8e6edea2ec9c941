/*
 * A component singleton whose first Instance read creates a GameObject named after T and adds T to
 * it. After the application quit message, Instance stops creating objects and may return null.
 */
using UnityEngine;

public class LazySingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
  private static T s_instance;
  private static bool s_applicationQuitting = false;

  public static T Instance {
    get {
      if( s_instance == null && !s_applicationQuitting ) {
        GameObject gameObject = new GameObject();
        gameObject.name = typeof( T ).ToString();
        s_instance = gameObject.AddComponent<T>();
      }

      return s_instance;
    }
  }

  protected static bool ApplicationQuitting {
    get { return s_applicationQuitting; }
  }

  public virtual void OnDestroy() {
    // Only the registered instance clears the slot, so destroying some other copy of T leaves it
    // in place.
    if( s_instance == this ) {
      s_instance = null;
    }
  }

  public virtual void OnApplicationQuit() {
    s_applicationQuitting = true;
  }
}
