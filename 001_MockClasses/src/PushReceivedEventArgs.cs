/*
 * An EventArgs subclass with four settable auto-properties (a message string, two flags and a
 * dictionary payload) that start at default values until a sender sets them.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Push received event arguments.
/// </summary>
   public class PushReceivedEventArgs : EventArgs
   {
      public PushReceivedEventArgs()
      {
      }

      public String message
      {
         get;
         set;
      }

      public bool isLocal
      {
         get;
         set;
      }

      public bool onStartup
      {
         get;
         set;
      }

      /// <summary>
      /// Non-generic IDictionary, so keys and values come back as object and must be cast.
      /// </summary>
      public System.Collections.IDictionary payload
      {
         get;
         set;
      }
   }
