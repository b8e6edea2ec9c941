/*
 * A generic singleton that must be created explicitly: Instance is null until Initialize
 * constructs T and calls Init. Destroy calls Cleanup and clears the slot.
 */
using System;

public class Singleton<T> where T : Singleton<T>, new() {
  private static T s_instance;

  public static T Instance {
    get { return s_instance; }
  }

  public static void Initialize() {
    if( s_instance != null ) {
      UnityEngine.Debug.LogError( "Double initializing singleton!!!" );
    }

    s_instance = new T();
    s_instance.Init();
  }

  public static void Destroy() {
    if( s_instance != null ) {
      s_instance.Cleanup();
      s_instance = null;
    }
  }

  protected virtual void Init() {
  }

  protected virtual void Cleanup() {
  }
}
