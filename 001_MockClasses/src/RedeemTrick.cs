using UnityEngine;
using Tricks;
using System.Collections.Generic;

/// <summary>
/// RedeemTrick is used as a reward in LevelProgressControl. The m_progressControl variable should have a reference to the
/// current scenes LevelProgressControl.
/// </summary>
[RequireComponent (typeof (LevelProgressControl))]
public class RedeemTrick : MonoBehaviour {
	private LevelProgressControl m_progressControl;
	
	private TrickManager m_trickManager;
	
	private SettingsControl m_settingsControl;
	
	private AnalyticsControl m_analyticsControl;
	
    private void Awake() 
    {
		m_progressControl = GetComponent<LevelProgressControl>();	
	}
	
	private void Start () 
    {
		m_progressControl.RedeemTrickHandler = RedeemTrickDelegate;
		SpheroApp app = SpheroApp.Instance;
		if(app != null)
		{
			m_trickManager = app.TrickManager;
			
			m_analyticsControl = app.AnalyticsControl;
			
			m_settingsControl = app.SettingsControl;
		}
	}

	/// <summary>
	/// Gifts the trick with the given id
	/// </summary>
	/// <returns><c>true</c>, if trick was gifted, <c>false</c> otherwise.</returns>
	/// <param name="trickId">Trick identifier.</param>
	private bool RedeemTrickDelegate(string trickId)
    {
		if(m_trickManager != null)
		{
			Trick trick = m_trickManager.GetTrickById(trickId);
			if (trick != null)
            {
				if (m_analyticsControl != null) 
				{
					// This reads the level count through the singleton directly, so it assumes the
					// app instance and its robot exist whenever analytics is available.
					int rewardUnlocked = SpheroApp.Instance.Sphero.SoulControl.LevelRewardsUnlocked;
                    Dictionary<string, string> analyticsDictionary = new Dictionary<string, string>();
                    analyticsDictionary.Add("Trick", trick.Id);
                    
                    // The event name carries the reward count, for example a count of 3 logs as
                    // LevelReward3.
                    m_analyticsControl.Log(
                        "LevelReward" + rewardUnlocked, 
                        analyticsDictionary,
                        false
                    );    
				}
				
                // Logging happens before the gift, so a missing analytics control skips only the
                // log, not the reward.
                trick.Gift();
				SetCurrentSelectedTrick(trick);
                return true;
			}
		}
		return false;
	}
	
	private void SetCurrentSelectedTrick(Trick trick)
	{	
		// The selected-trick setting is written whenever a gift succeeds, so a null settings
		// control here throws after the trick is already gifted.
		m_settingsControl.SelectedTrickId = trick.Id;
	}
	
	private void OnDestroy()
    {
		if(m_progressControl.RedeemTrickHandler == RedeemTrickDelegate)
        {
			m_progressControl.RedeemTrickHandler = null;
		}
	}
}
