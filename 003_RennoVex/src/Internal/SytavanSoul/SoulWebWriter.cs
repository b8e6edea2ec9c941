/*
 * A Unity component that uploads a robot's soul to a web service. Create builds a named
 * GameObject, adds the component and then attaches the robot, so Awake runs before _sytavan is set
 * and does not use it. Awake keeps the object across scene loads and subscribes to the bridge's
 * background event, so a write starts each time the application goes to the background. WriteSoul
 * runs a coroutine that increments the commit count, base64-encodes the soul, posts it
 * form-encoded with a token header, and undoes the increment on error.
 */
using RennoVex.Internal.Bridge;
using RennoVex.Utils;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RennoVex.Internal.SytavanSoul
{
    public class SoulWebWriter : MonoBehaviour
    {
        Coroutine _soulWriteCoroutine;
        SytavanBridgeBehaviour _sytavanBridge;
        Sytavan _sytavan;

        void Awake()
        {
            DontDestroyOnLoad(this.gameObject);
            _sytavanBridge = LazySingletonBehaviour<SytavanBridgeBehaviour>.Instance;
            _sytavanBridge.ApplicationBackgroundStateChanged += HandleApplicationBackgroundStateChanged;
        }

        public static SoulWebWriter Create(Sytavan sytavan)
        {
            var go = new GameObject("SoulWebWriter:" + sytavan.Name);
            var writer = go.AddComponent<SoulWebWriter>();
            writer._sytavan = sytavan;
            return writer;
        }

        void HandleApplicationBackgroundStateChanged(bool backgrounded)
        {
            if (backgrounded)
            {
                WriteSoul();
            }
        }

        public void WriteSoul()
        {
            // Each call starts a new coroutine and overwrites the stored handle, so OnDestroy
            // stops only the most recent one.
            _soulWriteCoroutine = StartCoroutine(WriteSoulWWW());
        }

        void OnDestroy()
        {
            if (_soulWriteCoroutine != null)
            {
                StopCoroutine(_soulWriteCoroutine);
            }
        }

        IEnumerator WriteSoulWWW()
        {
            Soul soul = ((SoulManager)_sytavan.SoulManager).Soul;
            string address = _sytavan.Identifier;
            // Incremented before encoding, so the uploaded bytes carry the new count; it is
            // decremented again if the request fails.
            soul.NumberOfCommits++;
            string soulAsString = System.Convert.ToBase64String(soul.ToByteArray());

            string url = "https://developer.example/api/v1/spheros/" + address + "/update_soul";

            string payload = "soul=" + WWW.EscapeURL(soulAsString);
            // The header value is the identifier, a colon, and the MD5Helper.StringMD5 hash of the
            // identifier joined with a fixed string.
            string secret = MD5Helper.StringMD5(address + "SOUL_API_SECRET_PLACEHOLDER");

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("X-GO-SYTAVAN-SDK-TOKEN", address + ":" + secret);

            DLog.Info("SytavanVerse Saving Soul: " + url);
            DLog.Info("SytavanVerse Payload: " + payload);
            DLog.Info("SytavanVerse Retrieve TOKEN: X-GO-SYTAVAN-SDK-TOKEN: " + address + ":<hidden>");
            WWW www = new WWW(url, System.Text.Encoding.UTF8.GetBytes(payload), headers);
            // Suspends the coroutine until the request has finished, after which error and text
            // can be read.
            yield return www;

            if (www.error != null)
            {
                DLog.Error("Error saving soul to SytavanVerse - " + www.error);
                soul.NumberOfCommits--;
            }
            else
            {
                DLog.Error("Soul saved to SytavanVerse - " + www.text);
            }
        }
    }
}
