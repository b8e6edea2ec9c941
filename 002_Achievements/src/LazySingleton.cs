/*
 * A generic singleton for plain classes: the first read of Instance constructs T and calls its
 * Init hook, and Destroy calls Cleanup before clearing the slot.
 */
using System;
using UnityEngine;

public class LazySingleton<T> where T : LazySingleton<T>, new() {
  private static T s_instance;

  public static T Instance {
    get {
      if( s_instance == null ) {
        Initialize();
      }

      return s_instance;
    }
  }

  public static void Initialize() {
    if( s_instance != null ) {
      Debug.LogError( "Double initializing singleton!!!" );
    }

    // If an instance already exists, this only logs an error and then replaces it without calling
    // the old instance's Cleanup.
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
