using UnityEngine;

/// <summary>
/// Controls a promotional element on the main menu. These can come down from SPC
/// or ask colleagues from the Partnerships team to pass the information as needed.
/// OLLIE uses some combination of buttons for the fields, and clicking anywhere 
/// on the element goes to the configured link.
/// </summary>
[RequireComponent(typeof(AfterEffectAnimation))]
public class MainMenuEntry : MonoBehaviour
{
	public delegate void PromotionClickedDelegate();
	public event PromotionClickedDelegate OnPromotionClicked;

	public delegate void OverlapFrameReachedDelegate(MainMenuEntry sender);
	public event OverlapFrameReachedDelegate OnOverlapFrameReached;

	public delegate void AnimationCompleteDelegate(MainMenuEntry sender);
	public event AnimationCompleteDelegate OnAnimationComplete;

	[SerializeField]
	private PaletteButton m_mainMenuButton;
	[SerializeField]
	private PaletteButton m_moreAppsButton;
	[SerializeField]
	private PaletteButton m_statsButton;

	public struct Configuration
	{
		public Transform Root;
		public string CinematicLevel;
		public string DriveScene;
		public GameObject StatsMenuPrefab;
		public MainMenuCycler MainMenuCycler;
	}

	[SerializeField]
	private ColorScheme m_colorSchemeOverride;
	public ColorScheme ColorSchemeOverride { get { return m_colorSchemeOverride; } }

	[SerializeField]
	private GameObject[] m_promoActivationButtons;

	private AfterEffectAnimation m_animation;

	/// <summary>
	/// -1 means no overlap frame. In that case the cycler advances only on OnAnimationComplete.
	/// </summary>
	[SerializeField]
	private int m_overlapFrame = -1;

	[SerializeField]
	private MainMenuAnimation.Animation m_animationOverride = MainMenuAnimation.Animation.None;
	public MainMenuAnimation.Animation AnimationOverride { get { return m_animationOverride; } }

	public bool HasOverlapFrame
	{
		get
		{
			return m_overlapFrame >= 0;
		}
	}

	private void Awake()
	{
		m_animation = GetComponent<AfterEffectAnimation>();
	}

	private void Start()
	{
		if (m_animation != null)
		{
			m_animation.AnimationEnded += HandleAnimationEnded;
			// This must match the check in OnDestroy. m_overlapFrame is serialized and is not
			// changed at runtime.
			if(HasOverlapFrame)
			{
				m_animation.FrameReached += HandleFrameReached;
			}
		}

		if(m_promoActivationButtons != null)
		{
			foreach(var button in m_promoActivationButtons)
			{
				if(button != null)
				{
					UIEventListener.Get(button).onClick += HandlePromoButtonClicked;
				}
			}
		}
	}

	private void OnDestroy()
	{
		if (m_animation != null)
		{
			m_animation.AnimationEnded -= HandleAnimationEnded;
			if (HasOverlapFrame)
			{
				m_animation.FrameReached -= HandleFrameReached;
			}
		}

		if (m_promoActivationButtons != null)
		{
			foreach (var button in m_promoActivationButtons)
			{
				if (button != null)
				{
					UIEventListener listener = UIEventListener.Get(button);
					// The shared onClick is cleared only when this handler is its sole subscriber.
					// Other delegate combinations are left untouched.
					if (listener.onClick == new UIEventListener.VoidDelegate(HandlePromoButtonClicked))
					{
						listener.onClick = null;
					}
				}
			}
		}
	}

	/// <summary>
	/// Spawns a new promotion. Call this to add instances to the object pool without instantiating anything.
	/// </summary>
	/// <param name="config">Configuration contains data like scene to load for the drive scene</param>
	public MainMenuEntry Spawn(Configuration config)
	{
		var instance = GameUtils.Instantiate(config.Root, this);
		instance.Configure(config);
		return instance;
	}

	public void RestartAnimation()
	{
		// Restarting from frame 0 lets a pooled instance play again from the beginning when it is
		// reused.
		m_animation.GoToAndPlay(0);
	}

	public void StopAnimation()
	{
		m_animation.Stop();
	}

	/// <summary>
	/// Public method to mimic a full-screen button for the main menu click. Useful for calling from GUI elements.
	/// </summary>
	public void PromoButtonClicked()
	{
		if (OnPromotionClicked != null)
		{
			OnPromotionClicked();
		}
	}

	private void RecursivelySetLayer(GameObject o, int layer)
	{
		o.layer = layer;
		
		foreach(Transform trans in o.transform)
		{
			RecursivelySetLayer(trans.gameObject, layer);
		}
	}

	/// <summary>
	/// Configures the button components to have the correct scene or url link for the main menu
	/// and sets the layer so that the correct camera renders it.
	/// </summary>
	/// <param name="config">Configuration.</param>
	private void Configure(Configuration config)
	{
		// The clone takes the layer of the cycler root, so the same camera renders it.
		RecursivelySetLayer(gameObject, config.Root.gameObject.layer);

		if(m_mainMenuButton != null)
		{
			// Components are added on every Spawn. Each pooled instance is spawned once, so each
			// one gets exactly one copy.
			LoadLevelForCinematicShown loadLevel = m_mainMenuButton.gameObject.AddComponent<LoadLevelForCinematicShown>();
			loadLevel.LevelForCinematicShown = config.DriveScene;
			loadLevel.LevelForCinematicNotShown = config.CinematicLevel;
		}
		
		if(m_statsButton != null)
		{
			InstantiatePrefabsOnClick i = m_statsButton.gameObject.AddComponent<InstantiatePrefabsOnClick>();
			i.Prefabs.Add(config.StatsMenuPrefab);
		}
	}

	/// <summary>
	/// UIEventListener wrapper for the OnPromotionClicked delegate
	/// </summary>
	/// <param name="go"></param>
	private void HandlePromoButtonClicked(GameObject go)
	{
		PromoButtonClicked();
	}

	/// <summary>
	/// When the animation ends, tell any interested listeners
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void HandleAnimationEnded(object sender, AnimationEventArgs e)
	{
		if(OnAnimationComplete != null)
		{
			OnAnimationComplete(this);
		}
	}

	private void HandleFrameReached(object sender, FrameEventArgs cEvent)
	{
		// The overlap event fires only on the exact frame index. A frame that gets skipped never
		// raises it.
		if(cEvent.FrameIndex == m_overlapFrame && OnOverlapFrameReached != null)
		{
			OnOverlapFrameReached(this);
		}
	}
}
