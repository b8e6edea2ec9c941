/*
 * Fetches a robot's soul from a web service on a Unity coroutine and reports the result through
 * the SoulFetchedFromWeb event. Create makes a persistent GameObject per robot and attaches the
 * reader, and ReadSoul starts the request. The coroutine base64-decodes the reply, checks that it
 * is 1024 bytes, builds a Soul, adjusts it for older models and raises the event. Each failure
 * path raises the event with a null soul, so listeners must handle null.
 */
using RennoVex;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace RennoVex.Internal.SytavanSoul {
	public class SoulWebReader : MonoBehaviour {

		private SoulFetchedFromWebDelegate _soulFetchedFromWebInvoker;

		private Sytavan _sytavan;
		private Coroutine _soulReadCoroutine;


		public event SoulFetchedFromWebDelegate SoulFetchedFromWeb
		{
			add { _soulFetchedFromWebInvoker += value; }
			remove { _soulFetchedFromWebInvoker -= value; }
		}

		public static SoulWebReader Create(Sytavan sytavan)
		{

			// The robot name in the GameObject name tells readers for different robots apart.
			GameObject webReaderGameObject = new GameObject("SoulWebReader:" + sytavan.Name);

			SoulWebReader newWebReader = webReaderGameObject.AddComponent<SoulWebReader>();

			newWebReader._sytavan = sytavan;

			return newWebReader;
		}

		void Awake()
		{
			// Keeps the reader alive across scene loads, so a fetch in progress is not cut off.
			DontDestroyOnLoad(this.gameObject);
		}

		public void ReadSoul()
		{
			// Only the latest coroutine handle is kept; OnDestroy uses it to stop the coroutine.
			_soulReadCoroutine = StartCoroutine(ReadSoulWWW());
		}

		void SendSoulResponse(Soul soul)
		{
			_soulFetchedFromWebInvoker(_sytavan, soul);
		}

		void OnDestroy()
		{
			if (_soulReadCoroutine != null)
			{
				StopCoroutine(_soulReadCoroutine);
			}
		}

	    IEnumerator ReadSoulWWW() 
		{
		    
			string _robotAddress = _sytavan.Identifier;
			
			string url = "https://api.example/api/v1/robots/" + _robotAddress + "/soul";
			string secret = MD5Helper.StringMD5( _robotAddress + "YOUR_API_SECRET");
			
			Dictionary<string, string> headers = new Dictionary<string, string>( );
			// The header value is the robot identifier, a colon, and a hash computed from that
			// identifier.
			headers.Add("X-GO-SYTAVAN-SDK-TOKEN", _robotAddress + ":" + secret);
			
			DLog.Info("SytavanVerse Retrieving Soul: " + url);
			DLog.Info("SytavanVerse Retrieve TOKEN: X-GO-SYTAVAN-SDK-TOKEN: " + _robotAddress);
			
	        // Passing a body makes WWW send a POST with the custom header attached.
	        WWW www = new WWW(url, Encoding.UTF8.GetBytes("data=SYTAVAN"), headers);
			
	        // Yielding the WWW suspends the coroutine until the request completes or fails.
	        yield return www;
			
			if (www.error != null)
	        {
				DLog.Error("Error getting soul from SytavanVerse - " + www.error);
				SendSoulResponse(null);
	        }
	        else
	        {		
				if(www.text == null)
				{
					DLog.Error("www.text from SytavanVerse is null");
					SendSoulResponse(null);
					yield break;
				}
				
				byte[] soulBytes = new byte[0];
				
				DLog.Verbose("Got soul from SytavanVerse - " + www.text);

				try
				{
					soulBytes =  Convert.FromBase64String(www.text);
				}
				catch(FormatException)
				{
					DLog.Error("Soul from SytavanVerse format is garbage.");
					SendSoulResponse(null);
					yield break;
				}
				
				// The decoded payload must be exactly 1024 bytes before it reaches the Soul
				// constructor; any other length reports null.
				if(soulBytes.Length != 1024)
				{
					DLog.Error("Soul from SytavanVerse is not " + 1024 + " bytes");
					SendSoulResponse(null);
				}
				else
				{
					//break up the bytes sent from web service into an actual soul object
					Soul soul = new Soul(soulBytes);
					
					DLog.Verbose("Created soul with bytes: " + BitConverter.ToString(soulBytes));
					
					//Special dummy code to get B3s into starting with more untuned attributes after the attributes update
					UpdateSoulWithNewValues(soul);
					
					SendSoulResponse(soul);
				}
	        }
	    }
		

		void UpdateSoulWithNewValues(Soul soul){
			// For model numbers below 3, brightness and speed are set to skill level 5, the top
			// level, before listeners receive the soul.
			if(_sytavan.ConfigurationControl.Version.ModelNumber < 3) {
				soul.ModifierValues._brightness.SkillLevel = 5;
				soul.ModifierValues._speed.SkillLevel = 5;
			}
		}

	}
}
