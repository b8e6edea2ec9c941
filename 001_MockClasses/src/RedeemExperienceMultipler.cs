using UnityEngine;
using RennoVex;
using Tricks;
using System.Linq;

/// <summary>
/// RedeemExperince is used as a reward in LevelProgressControl. The m_progressControl variable should have a reference to the
/// current scenes LevelProgressControl.
/// </summary>
[RequireComponent (typeof (LevelProgressControl))]
public class RedeemExperienceMultipler : MonoBehaviour {
	private LevelProgressControl _progressControl;
	
	private Sytavan _sphero;
	
	private TrickIndexManager m_trickIndex;
	private TrickControl m_trickControl;
	
	[SerializeField]
	private string m_xpMultiplierFlagName = "XpMultiplierFlag";
	
    private void Awake() 
    {
		_progressControl = GetComponent<LevelProgressControl>();	
	}
	
	private void Start () 
    {
		// This subscribes with += while OnDestroy clears only when the handler equals this
		// delegate alone, so another subscriber on the same handler keeps this one attached.
		_progressControl.RedeemExperienceMultiplierHandler += RedeemExperienceMultiplerDelegate;
		SpheroApp app = SpheroApp.Instance;
		if(app != null)
		{
			_sphero = app.Sphero;
			
			m_trickIndex = app.TrickIndexManager;
			
			m_trickControl = app.TrickControl;
			
			// The flag trick marks that the level-based multiplier was already applied; without
			// this check each start would reset the multiplier and drop redeemed bonuses.
			if(!HasXpMultiplierFlag())
			{
				RewardPreviousMultipliersForLevel();
				GiftXpMultiplierTrick();
			}
		}
	}
	
	private bool HasXpMultiplierFlag()
	{
		if(m_trickIndex == null)
		{
			return false;
		}
		
		var allEntries = m_trickIndex.GetEntries();
		// An entry counts only if it is a special trick of the flag type and is already unlocked.
		var entries = allEntries.Where((t)=> t.IsSpecialTrick && t.Type == m_xpMultiplierFlagName && t.GetTrick(m_trickControl).IsUnlocked);
		return entries.Count() > 0;
	}
	
	private void RewardPreviousMultipliersForLevel()
	{
		// Level 5 and below fall to the final branch and get 1.0, for example level 11 gives 1.25
		// while level 12 gives 1.5.
		if(_sphero.SoulControl.CurrentLevel > 5 && 
           _sphero.SoulControl.CurrentLevel <= 11)
		{
			_sphero.SoulControl.XpMultiplier = 1.25f;
		}
		else if(_sphero.SoulControl.CurrentLevel > 11 &&
           _sphero.SoulControl.CurrentLevel <= 17)
		{
			_sphero.SoulControl.XpMultiplier = 1.50f;
		}
		else if(_sphero.SoulControl.CurrentLevel > 17)
		{
			_sphero.SoulControl.XpMultiplier = 1.75f;
		}
        else
        {
            _sphero.SoulControl.XpMultiplier = 1.0f;
        }
	}
	
	private void GiftXpMultiplierTrick()
	{
		Trick trick = m_trickControl.GetTrickById(m_xpMultiplierFlagName);
		
		if(trick != null)
		{
			trick.Gift();
		}
	}

#region Redeem 
	/// <summary>
	/// Redeems the experince multipler.
	/// </summary>
	/// <returns><c>true</c>, if experince multipler was redeemed, <c>false</c> otherwise.</returns>
	private bool RedeemExperienceMultiplerDelegate()
  {
		if(_sphero != null)
    {
      //Bump experience multiplyer by 25%
      float adjustBy = 0.25f;
      // Each redeem adds 0.25 with no upper limit, so 1.0 becomes 1.25, then 1.5.
      _sphero.SoulControl.XpMultiplier = _sphero.SoulControl.XpMultiplier + adjustBy;
			return true;
		}
		
		return false;
	}
	
	private void OnDestroy()
    {
		if(_progressControl.RedeemExperienceMultiplierHandler == RedeemExperienceMultiplerDelegate)
        {
			_progressControl.RedeemExperienceMultiplierHandler = null;
		}
	}
	#endregion
}
