/*
 * Downloads a text of per-trick modifiers and applies them: exchange visibility goes to the trick
 * index entry, and supply-drop hiding and cost go to the trick. Lines are separated by '$' and
 * fields by commas. If the download fails, the text saved in settings from the last parse is used
 * instead. Any text that yields at least one four-field line is saved as that fallback.
 */
using System;
using System.Collections;
using UnityEngine;

public class TrickModifierControl : MonoBehaviour {

	[SerializeField] private bool m_debugLogging;
	[SerializeField] private string m_modifiersURL = "https://content.example/modifiers.csv?123456";

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void LoadNewPrices()
	{
		StartCoroutine(BeginPriceLoad());
	}

	IEnumerator BeginPriceLoad()
	{
		if(m_debugLogging)
		{
			Debug.Log("Loading Modifiers JASON from web");
		}
		Debug.Log("TrickModifierControl+URL: " + m_modifiersURL ); 
		WWW www = new WWW (m_modifiersURL);

		yield return www;
		
		if (www.error == null) 
		{
			ParseModifiers(www.text);
		} 
		else 
		{
			Debug.Log("TrickModifiersControl: Unable to load JSON - " + www.error + " " + www.url);
			ParseModifiers(SpheroApp.Instance.SettingsControl.LastModifiersString);
		}
	}

	void ParseModifiers(string json)
	{
		if(m_debugLogging)
		{
			Debug.Log("Parsing Modifiers: " + json);
		}

		char[] dollarSplit = new char[]{'$'};
		char[] commaSplit = new char[]{','};
		// Split with a count of 100 returns at most 100 pieces, and everything after the 99th
		// separator stays in the last piece.
		string[] lineArray = json.Split(dollarSplit,100);

		if(m_debugLogging)
		{
			Debug.Log("Lines Count: " + lineArray.Length);
		}

		int ParsedCount = 0;

		foreach(string tricksModifiers in lineArray)
		{
			if(m_debugLogging)
			{
				Debug.Log("Processing line: " + tricksModifiers);
			}
			// Each line needs exactly four fields: id, exchange visibility, supply-drop flag and
			// cost. E.g. abc,0,1,300 hides the entry from the exchange, hides the trick in supply
			// drops and sets its cost to 300. A non-numeric field makes int.Parse throw, which
			// ends the parse.
			string[] modifierParams = tricksModifiers.Split(commaSplit);
			if(modifierParams.Length != 4)
			{
				continue;
			}

			TrickModifiers modifier = new TrickModifiers();
			modifier.id = modifierParams[0];
			modifier.exchangeVisible = int.Parse(modifierParams[1]);
			modifier.supplyDrop = int.Parse(modifierParams[2]);
			modifier.cost = int.Parse(modifierParams[3]);

			if(m_debugLogging)
			{
				Debug.Log("ProcessingTrickModifiers: " + modifier.ToString());
			}

			TrickIndex.Entry trickIndexEntry = GetTrickEntryForID(modifier.id); 
			if(trickIndexEntry != null)
			{
				// Any nonzero value shows the entry in the exchange.
				if(modifier.exchangeVisible == 0)
				{
					trickIndexEntry.ShowInCoreExchange = false; 
				}
				else
				{
					trickIndexEntry.ShowInCoreExchange = true;
				}
			}
			else
			{
				if(m_debugLogging)
				{
					Debug.Log("TrickModifierControl: Got null TrickIndexEntryForID " + modifier.id); 
				}
			}


			Tricks.Trick trick = SpheroApp.Instance.TrickManager.GetTrickById (modifier.id);
			if(trick != null)
			{
				trick.Cost = (uint) modifier.cost;
				// Only exactly 1 hides the trick in supply drops; 0, 2 or any other value shows
				// it.
				if(modifier.supplyDrop == 1)
				{
					trick.IsHiddenInSupplyDrop = true; 
				}
				else
				{
					trick.IsHiddenInSupplyDrop = false;
				}
			}

			// Counted even when neither an entry nor a trick matched the id.
			ParsedCount++;
		}

		// Text with no four-field line, such as an empty string, is not saved, so the earlier
		// fallback stays.
		if(ParsedCount > 0)
		{
			SpheroApp.Instance.SettingsControl.LastModifiersString = json;
		}

		return;
	}

	private TrickIndex.Entry GetTrickEntryForID(string id)
	{
		return LazySingletonBehaviour<TrickControl>.Instance.TrickIndexManager.GetEntryById(id);
	}


}

public class TrickModifiers
{
	public string id {get;set;}
	public int exchangeVisible {get;set;}
	public int supplyDrop{get;set;}
	public int cost{get;set;}

	/// <summary>
	/// Puts all four fields into one line for the debug log.
	/// </summary>
	public override string ToString ()
	{
		return	"TrickModifiers id:" + this.id + " exchangeVisible:" + this.exchangeVisible + " supplyDrop:" + this.supplyDrop + " cost:" + this.cost; 
	}

}
