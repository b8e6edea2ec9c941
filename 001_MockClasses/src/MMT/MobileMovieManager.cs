/*
 * Keeps a static handle to the live component and, while it is enabled, runs a coroutine that
 * sends native plugin event 7 at the end of every frame.
 */
using System.Collections;
using UnityEngine;

namespace MMT
{
    public class MobileMovieManager : MonoBehaviour
    {
        public static MobileMovieManager Instance;

        #region Messages

        void Awake()
        {
            // The most recently awakened instance wins, and OnDestroy clears it.
            Instance = this;
        }

        void OnDestroy()
        {
            Instance = null;
        }

        void OnEnable()
        {
            // The coroutine is started by name so that OnDisable can stop it by the same name.
            StartCoroutine("DecodeCoroutine");
        }

        void OnDisable()
        {
            StopCoroutine("DecodeCoroutine");
        }

        #endregion

        IEnumerator DecodeCoroutine()
        {
            while( true ) {
                yield return new WaitForEndOfFrame();

                GL.IssuePluginEvent( 7 );
            }
        }

    }
}
