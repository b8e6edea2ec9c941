/*
 * Persistent singleton that fronts the trick system. It holds the trick manager, index manager and
 * cycler, re-raises the manager's purchase, gift and use events, and logs them to analytics.
 * Setting TrickManager subscribes to its events, and OnDestroy stops the manager and unsubscribes.
 * AddTrickIndex takes entries loaded later, records them in the index manager, builds a trick for
 * each and attaches a tutorial made from the entry's data. The last used trick is remembered so
 * AbortLastTrick can stop it.
 */
using System.Collections.Generic;
using Tricks;
using UnityEngine;

public class TrickControl : LazySingletonBehaviour<TrickControl>
{
	private TrickManager m_trickManager;

	public Trick LastTrick { get; set; }

	/// <summary>
	/// Clearing LastTrick after the abort makes a second call do nothing; the shared button audio
	/// is stopped only when there was a trick to abort.
	/// </summary>
	public void AbortLastTrick()
	{
		if (LastTrick != null)
		{
			LastTrick.Abort();
			LastTrick = null;

			if(TrickActivateButton.AudioSource != null)
			{
				TrickActivateButton.AudioSource.Stop();
			}
		}
	}
	
	public TrickManager TrickManager
	{
		// Subscribes on every non-null assignment; the getter is private, so outside code can only
		// hand a manager in.
		set
		{
			m_trickManager = value;
			if (m_trickManager != null)
			{
				RegisterEvents();
			}
		}
		
		private get
		{
			return m_trickManager;
		}
	}
	
	public TrickIndexManager TrickIndexManager { get; set; }
	
	public TrickCycler TrickCycler { get; set; }
	
	public List<Trick> Tricks
	{
		get
		{
			// TrickManager.Tricks already returns a copy, and with no manager an empty list is
			// returned, so callers never get null.
			return TrickManager != null ? TrickManager.Tricks : new List<Trick>();
		}
	}

	/// <summary>
	/// Needs TrickIndexManager and TrickManager to be set; a null index is ignored. Entries go into
	/// the index manager first, which fires its list-changed event, and then each one gets a built
	/// trick and a tutorial.
	/// </summary>
	public void AddTrickIndex(TrickIndex index)
	{
		if (index == null)
		{
			return;
		}

		TrickIndexManager.AddTrickIndexEntries(index.GetEntries());

		foreach(var entry in index.GetEntries())
		{
			TrickManager.AddTrick(entry);

			entry.TrickTutorial = GetNewTrickTutorial(entry);

			RegisterTutorialWithController(entry);
		}
	}

	/// <summary>
	/// Keeps one tutorial per id in the controller: a new id registers the entry's tutorial, and an
	/// id already there replaces the entry's tutorial with the registered one.
	/// </summary>
	private void RegisterTutorialWithController(TrickIndex.Entry entry)
	{
		var tutorialController = TutorialController.Instance;
		if(tutorialController.GetTutorial(entry.TrickTutorial.Id) == null)
		{
			tutorialController.AddTutorial(entry.TrickTutorial);
		}
		else
		{
			entry.TrickTutorial = tutorialController.GetTutorial(entry.TrickTutorial.Id);
		}
	}
	
	public event Tricks.Trick.TrickPurchasedDelegate TrickPurchased;
	public event Tricks.Trick.TrickGiftedDelegate TrickGifted;
	public event Tricks.Trick.TrickUsedDelegate TrickUsed;
	
	public Trick GetTrickById(string trickId)
	{
		return TrickManager == null ? null : TrickManager.GetTrickById(trickId);
	}
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	/// <summary>
	/// Stops the manager and removes this object's handlers, so the manager no longer calls into
	/// the destroyed component.
	/// </summary>
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		if (TrickManager != null)
		{
			TrickManager.Stop();
			UnregisterEvents();
		}
	}
	
	void RegisterEvents()
	{
		TrickManager.TrickPurchased += HandleTrickPurchased;
		TrickManager.TrickGifted += HandleTrickGifted;
		TrickManager.TrickUsed += HandleTrickUsed;
	}

	void UnregisterEvents()
	{
		TrickManager.TrickPurchased -= HandleTrickPurchased;
		TrickManager.TrickGifted -= HandleTrickGifted;
		TrickManager.TrickUsed -= HandleTrickUsed;
	}
	
	/// <summary>
	/// Subscribers run before LastTrick is updated, so during the event LastTrick still holds the
	/// previous trick.
	/// </summary>
	private void HandleTrickUsed(Trick trick)
	{
		if (TrickUsed != null)
		{
			TrickUsed(trick);
		}
		
		LastTrick = trick;
		
		RecordTrickUsed(trick);
	}

	/// <summary>
	/// Logs two analytics events, a shared one and one named with the trick id appended; e.g. id
	/// abc gives TrickUsed-abc. Both carry the trick id and the current level.
	/// </summary>
	private static void RecordTrickUsed(Trick trick)
	{
		if (trick != null)
		{
			var parameters = new Dictionary<string,string>() 
				{
					{ "Name", trick.Id },
					{ "Level", SpheroApp.Instance.LevelControl.Level.ToString() },
				};
			
			var app = SpheroApp.Instance;
			if (app != null)
			{
				app.AnalyticsControl.Log("TrickUsed", parameters, false);
				app.AnalyticsControl.Log("TrickUsed-" + trick.Id, parameters, false);
			}
		}
	}
	
	/// <summary>
	/// Gifts and purchases are both logged as an unlock before the event is re-raised.
	/// </summary>
	private void HandleTrickGifted(Trick trick)
	{
		RecordTrickUnlocked(trick);
		
		if (TrickGifted != null)
		{
			TrickGifted(trick);
		}
	}

	private void HandleTrickPurchased(Trick trick)
	{
		RecordTrickUnlocked(trick);
		
		if (TrickPurchased != null)
		{
			TrickPurchased(trick);
		}
	}

	private static void RecordTrickUnlocked(Trick trick)
	{
		if (trick != null)
		{
			var parameters = new Dictionary<string,string>() 
				{
					{ "Name", trick.Id },
					{ "Level", SpheroApp.Instance.LevelControl.Level.ToString() },
				};

			var app = SpheroApp.Instance;
			if (app != null)
			{
				app.AnalyticsControl.Log("TrickUnlocked", parameters, false);
				app.AnalyticsControl.Log("TrickUnlocked-" + trick.Id, parameters, false);
			}
		}
	}

	/// <summary>
	/// Builds the tutorial on a new object kept across scene loads, copying the id, title key and
	/// completion flag from the entry's tutorial info.
	/// </summary>
	private Tutorial GetNewTrickTutorial(TrickIndex.Entry entry)
	{
		GameObject tutorialGameObject = new GameObject();
		DontDestroyOnLoad(tutorialGameObject);

		var trickTutorial = tutorialGameObject.AddComponent<Tutorial>();
		trickTutorial = tutorialGameObject.AddComponent<Tutorial>();

		trickTutorial.Id = entry.TutorialInfo.Id;
		trickTutorial.TitleKey = entry.TutorialInfo.TitleKey;
		trickTutorial.DontMarkAsComplete = entry.TutorialInfo.DontMarkAsComplete;

		InitializeTutorialPageData(tutorialGameObject,trickTutorial,entry);

		return trickTutorial;
	}

	/// <summary>
	/// Adds one TutorialPage component per page data item to the same object, in list order, and
	/// adds each page to the tutorial.
	/// </summary>
	private void InitializeTutorialPageData(GameObject tutorialGameObject, Tutorial trickTutorial, TrickIndex.Entry entry)
	{
		foreach(var tutorialPageData in entry.TutorialInfo.PageDataList)
		{
			var page = tutorialGameObject.AddComponent<TutorialPage>();
			
			page.ShowDismissButton = tutorialPageData.ShowDismissButton;
			page.DontBlockTouches = tutorialPageData.DontBlockTouches;
			page.TextKeyArray = tutorialPageData.TextKeyArray;
			page.AudioClipArray = tutorialPageData.AudioClipArray;
			page.DismissDelay = tutorialPageData.DismissDelay;

			trickTutorial.AddPage(page);
		}
	}
}
