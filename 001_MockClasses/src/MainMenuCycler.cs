using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The Main Menu Cycler holds references to four lists of featured app, promotion, stat, and email promotion
/// prefab objects
/// </summary>
public class MainMenuCycler : MonoBehaviour
{

	/// <summary>
	/// The tile currently animating in gets this stencil ref, and the outgoing tile gets
	/// kLastStencilRef, so the two can be masked separately while they overlap.
	/// </summary>
	private const int kCurrentStencilRef = 1;
	private const int kLastStencilRef = 2;

	/// <summary>
	/// The values from FeaturedApp to EmailPromotion run from 0 to 3 and set the cycle order. Count
	/// must stay last, because AdvanceCurrentPromoType wraps modulo it and ShowNextPromo uses it as
	/// its attempt limit.
	/// </summary>
	public enum PromoType
	{
		None = -1,
		FeaturedApp,
		Promotion,
		Stat,
		EmailPromotion,
		Count
	}

	[Serializable]
	public class MainMenuEntryCycler
	{
		[SerializeField]
		private List<MainMenuEntry> m_aEntries;
		private MainMenuEntryPool m_pool;
		private MainMenuEntry.Configuration m_config;
		private bool m_registeredWithPool;

		private bool m_isEnabled = true;
		public bool IsEnabled
		{
			get
			{
				return m_isEnabled;
			}
			set
			{
				// Registering happens only on a false-to-true change. Disabling never unregisters
				// from the pool; it only stops GetRandomEntry from being called for this list.
				if(m_isEnabled != value)
				{
					m_isEnabled = value;
					if(m_isEnabled)
					{
						RegisterWithPool();
					}
				}
			}
		}

		/// <summary>
		/// This stays -1 until the first pick, so the first draw can land on any entry.
		/// </summary>
		private int m_lastIndex = -1;		

		/// <summary>
		/// Gets a random entry in the list. Attempts to not get the same one in a row, and
		/// returns null if there are no entries.
		/// </summary>
		/// <returns>The random entry.</returns>
		public MainMenuEntry GetRandomEntry()
		{
			if (m_aEntries == null || !m_aEntries.Any())
			{
				return null;
			}

			int index = GetNextRandomIndex();
			m_lastIndex = index;
			return m_aEntries[index];
		}

		/// <summary>
		/// Gets the next random index, avoiding the last index if it's the only other one available
		/// </summary>
		/// <returns>The next random index.</returns>
		private int GetNextRandomIndex()
		{
			int newRandom;
			// With Count 4 and m_lastIndex 2, Range(0, 3) gives 0 to 2, and values of 2 or more
			// shift up by one. That gives 0, 1 or 3 with equal odds and never repeats 2. A single
			// entry is always picked again.
			if (m_lastIndex >= 0 && m_aEntries.Count > 1)
			{
				newRandom = UnityEngine.Random.Range(0, m_aEntries.Count() - 1);
				if (newRandom >= m_lastIndex)
				{
					newRandom++;
				}
			}
			else
			{
				newRandom = UnityEngine.Random.Range(0, m_aEntries.Count());
			}
			return newRandom;
		}

		/// <summary>
		/// Sets up the list of entries with a pool
		/// </summary>
		/// <param name="objectPool">Object pool.</param>
		/// <param name="config">Config passed down to the entries</param>
		public void InitWithPool(MainMenuEntryPool objectPool, MainMenuEntry.Configuration config)
		{
			m_pool = objectPool;
			m_config = config;
			// Reinitialising clears the flag, so the entries are offered to the new pool. The pool
			// itself ignores names it already holds.
			m_registeredWithPool = false;
			if(IsEnabled)
			{
				// A disabled list does not register here. Its instances are created later, when
				// IsEnabled turns true.
				RegisterWithPool();
			}
		}

		private void RegisterWithPool()
		{
			if (m_pool != null && !m_registeredWithPool)
			{
				foreach (var entry in m_aEntries)
				{
					m_pool.RegisterInstance(entry, m_config);
				}
				m_registeredWithPool = true;
			}
		}

		public void AddEntry(MainMenuEntry entry)
		{
			m_aEntries.Add(entry);
			// Before InitWithPool, the entry is only listed. RegisterWithPool picks it up later
			// through the foreach.
			if(m_pool != null)
			{
				m_pool.RegisterInstance(entry, m_config);
			}
		}
	}

	public delegate void CurrentPromoChangedDelegate(PromoType currentPromo);
	public event CurrentPromoChangedDelegate OnCurrentPromoChanged;

	public delegate void PromoOverrideChangedDelegate(PromoType newOverride);
	public event PromoOverrideChangedDelegate OnPromoOverrideChanged;

	public PromoType CurrentPromoType { get { return m_currentPromoType; } }
	public PromoType OverridePromo { get; private set; }

	[SerializeField]
	private MainMenuEntryCycler m_featuredAppEntries;

	[SerializeField]
	private MainMenuEntryCycler m_promotionEntries;

	[SerializeField]
	private MainMenuEntryCycler m_statEntries;

	[SerializeField]
	private MainMenuEntryCycler m_emailEntries;

	[SerializeField]
	private string m_cinematicLevel;

	[SerializeField]
	private string m_driveScene;

	[SerializeField]
	private MainMenuEntryPool m_objectPool;

	[SerializeField]
	private MainMenuAnimation m_animation;

	private MainMenuEntry m_lastPromo;
	private MainMenuEntry m_currentPromo;
	private ColorSchemeConfigurator m_colorScheme;
	private SettingsControl m_settingsControl;

	[SerializeField]
	private GameObject m_statsMenuPrefab;

	private PromoType m_currentPromoType = PromoType.None;

	[SerializeField]
	private PromoType m_startPromoType = PromoType.EmailPromotion;

	private void Awake()
	{
		// The override starts cleared, so the first ShowNextPromo follows m_startPromoType.
		OverridePromo = PromoType.None;
	}

	private void Start()
	{
		SpheroApp app = SpheroApp.Instance;
		if (app != null)
		{
			m_settingsControl = app.SettingsControl;
		}

		m_colorScheme = ColorSchemeConfigurator.Instance;
		// Without SettingsControl, the email tiles keep their serialized enabled state and never
		// react to mailing-list changes.
		if (m_settingsControl)
		{
			m_emailEntries.IsEnabled = !m_settingsControl.JoinedMailingList;
			m_settingsControl.JoinedMailingListChanged += HandleJoinedMailingListChanged;
		}

		// The pool must hold instances before ShowNextPromo asks it for one.
		ConfigureObjectPool();
		ShowNextPromo();
	}

	private void OnDestroy()
	{
		DestroyPromo(m_lastPromo);
		m_lastPromo = null;
		DestroyPromo(m_currentPromo);
		m_currentPromo = null;
	}

	/// <summary>
	/// Overrides the current promotion from running off the promotion timer, start its transition immediately.
	/// </summary>
	/// <param name="promo"></param>
	public void OverrideCurrentPromotion(PromoType promo)
	{
		OverridePromo = promo;

		// Cycling happens only when the override names a different type than the one on screen.
		// Setting None just lets the normal rotation resume on the next advance.
		if (OverridePromo != PromoType.None && m_currentPromoType != OverridePromo)
		{
			// The current tile becomes the last one, which drops the previous last tile straight
			// away. The new tile then replaces the current one without waiting for its overlap
			// frame.
			ShowNextPromo();
		}

		if (OnPromoOverrideChanged != null)
		{
			OnPromoOverrideChanged(OverridePromo);
		}
	}

	public void PromoButtonClicked()
	{
		if (m_currentPromo != null)
		{
			m_currentPromo.PromoButtonClicked();
		}
	}

	/// <summary>
	/// Configures the object pool with the appropriate prefabs
	/// </summary>
	private void ConfigureObjectPool()
	{
		var config = new MainMenuEntry.Configuration()
						{
							CinematicLevel = m_cinematicLevel,
							DriveScene = m_driveScene,
							Root = transform,
							StatsMenuPrefab = m_statsMenuPrefab,
							MainMenuCycler = this,
						};
		m_featuredAppEntries.InitWithPool(m_objectPool, config);
		m_promotionEntries.InitWithPool(m_objectPool, config);
		m_statEntries.InitWithPool(m_objectPool, config);
		m_emailEntries.InitWithPool(m_objectPool, config);
	}

	/// <summary>
	/// Master method for displaying the next promotion, pop last to current, and current to last, and gets
	/// the next entry randomly selected from the next PromoType in the list.
	/// </summary>
	private void ShowNextPromo()
	{
		MainMenuEntry entry = null;
		int attempt = 0;
		// Every type gets at most one try per call: 4 attempts for 4 types. While an override is
		// set, all attempts stay on the same type.
		do
		{
			AdvanceCurrentPromoType();
			var cycler = GetCyclerForType(m_currentPromoType);
			//If it can't be enabled, the cycler list is null or empty, so get another cycler
			//If the attempts run out, just fail and leave the current promo up rather than show a blank title
			if (cycler != null && cycler.IsEnabled)
			{
				entry = cycler.GetRandomEntry();	
			}
			else
			{
				entry = null;
			}
			attempt++;
		} while (entry == null && attempt < (int)PromoType.Count);
		//There are only 4 PromoTypes, so we have tried all of them without any entries. Don't change the current promo.
		if(entry == null)
		{
			return;
		}

		CycleCurrentAndLastPromos();
		// ShowInstance returns null when the entry's name was never registered. The subscriptions
		// below assume registration has already happened.
		m_currentPromo = m_objectPool.ShowInstance(entry);
		m_currentPromo.OnAnimationComplete += HandlePromoAnimationComplete;
		m_currentPromo.OnOverlapFrameReached += HandleOverlapFrameReached;
		// The stencil is set after SetActive inside ShowInstance. If MainMenuStencilControl.Start
		// has not run yet, it applies the stored ref when it collects its materials.
		SetStencilRef(m_currentPromo.gameObject, kCurrentStencilRef);

		if (m_currentPromo.ColorSchemeOverride != null) {
			m_colorScheme.SwitchColorScheme(m_currentPromo.ColorSchemeOverride);
		} else {
			m_colorScheme.LoadDefaultColorScheme();
		}

		if(m_animation != null)
		{
			m_animation.SetDesiredAnimation(m_currentPromo.AnimationOverride);
		}
	}

	private void CycleCurrentAndLastPromos()
	{
		// Only two tiles are live at any time. The older one goes back to the pool before the
		// current tile takes its place.
		if (m_lastPromo != null)
		{
			DestroyPromo(m_lastPromo);
		}
		m_lastPromo = m_currentPromo;

		if(m_lastPromo != null)
		{
			SetStencilRef(m_lastPromo.gameObject, kLastStencilRef);
		}
		m_currentPromo = null;
	}

	private void SetStencilRef(GameObject stencilObject, int stencilRef)
	{
		var stencilControl = stencilObject.GetComponent<MainMenuStencilControl>();

		if(stencilControl != null)
		{
			stencilControl.StencilRef = stencilRef;
		}
	}

	private void DestroyPromo(MainMenuEntry promo)
	{
		if (promo != null)
		{
			// Unsubscribing before the instance goes back to the pool keeps a reused instance from
			// firing these handlers twice.
			promo.OnAnimationComplete -= HandlePromoAnimationComplete;
			promo.OnOverlapFrameReached -= HandleOverlapFrameReached;
			m_objectPool.FreeInstance(promo);
		}
	}

	/// <summary>
	/// Returns the cycler in this class corresponding to the passed in PromoType
	/// </summary>
	/// <returns>The cycler for type.</returns>
	/// <param name="promoType">The desired promo type</param>
	public MainMenuEntryCycler GetCyclerForType(PromoType promoType)
	{
		switch (promoType)
		{
			case PromoType.FeaturedApp:
				return m_featuredAppEntries;
			case PromoType.Promotion:
				return m_promotionEntries;
			case PromoType.Stat:
				return m_statEntries;
			case PromoType.EmailPromotion:
				return m_emailEntries;
			default:
				return null;
		}
	}

	/// <summary>
	/// Moves to the next PromoType. If an override was specified, it goes to that type.
	/// </summary>
	private void AdvanceCurrentPromoType()
	{
		if (OverridePromo != PromoType.None)
		{
			m_currentPromoType = OverridePromo;
		}
		else
		{
			if (m_currentPromoType == PromoType.None)
			{
				m_currentPromoType = m_startPromoType;
			}
			else
			{
				// The type advances by one and wraps, so Stat (2) becomes EmailPromotion (3), and
				// EmailPromotion becomes FeaturedApp (0).
				int type = (int)m_currentPromoType;
				type++;
				type %= (int)PromoType.Count;
				m_currentPromoType = (PromoType)type;
			}
		}
	}

	private void HandleOverlapFrameReached(MainMenuEntry sender)
	{
		// An outgoing tile can still reach its overlap frame. Only the current tile starts the
		// next transition.
		if (sender == m_currentPromo)
		{
			ShowNextPromo();
		}
	}

	/// <summary>
	/// When animation completes, destroy the promotion, clean up the reference, and
	/// put necessary things in motion that we can't trust the timer to do, because screens
	/// can stay up for MUCH longer times and shouldn't be bound to a strict cycle.
	/// </summary>
	/// <param name="sender"></param>
	private void HandlePromoAnimationComplete(MainMenuEntry sender)
	{
		//this kind of situation is why we can't trust a timer...
		//in the rare event that the promo dies before the transition completes in
		//HandleOverlapFrameReached
		if (sender == m_lastPromo)
		{
			// If the old tile finishes first, its reference is cleared, so
			// CycleCurrentAndLastPromos does not free it a second time.
			m_lastPromo = null;
		}

		// A tile with no overlap frame starts the next promo only when its animation ends.
		if (sender == m_currentPromo)
		{
			m_currentPromo = null;
			ShowNextPromo();
		}

		DestroyPromo(sender);
	}

	private void HandleJoinedMailingListChanged(object sender, SettingsControl.JoinedMailingListChangedEventArgs e)
	{
		// Joining the list hides future email tiles. Leaving it enables them again and registers
		// them with the pool if that has not happened yet.
		m_emailEntries.IsEnabled = !e.JoinedMailingList;
	}

}
