/*
 * Shows the title of one side's reward option from a RewardOptionUI in the attached
 * StringReplaceLabel, taking titles from a RewardOptionContentList. It sets the text at Start and
 * on every change event for the chosen side, with no delay around selection, and unsubscribes the
 * same side in OnDestroy.
 */
using UnityEngine;
using System;

/// <summary>
/// RewardLabel.cs
/// RewardLabel
/// </summary>

[RequireComponent(typeof(StringReplaceLabel))]
public class RewardLabel : MonoBehaviour
{
	#region Private Members

	//Exposed to Inspector
	[SerializeField]
	private RewardOptionUI m_rewardUI;

	[SerializeField]
	private Boolean m_isLeftReward;

	[SerializeField]
	private RewardOptionContentList m_contentList;

	//Internals
	private StringReplaceLabel m_label;

	#endregion

	#region Unity Lifecycle

	private void Awake()
	{
		m_label = GetComponent<StringReplaceLabel>();
	}

	private void Start()
	{
		// Without a RewardOptionUI assigned, nothing is subscribed and the label keeps its
		// existing text.
		if(m_rewardUI != null)
		{
			if(m_isLeftReward)
			{
				m_rewardUI.OnLeftOptionChanged += HandleRewardChanged;
				
				SetReward(m_rewardUI.LeftOption);
			}
			else
			{
				m_rewardUI.OnRightOptionChanged += HandleRewardChanged;
				
				SetReward(m_rewardUI.RightOption);
			}
		}
	}

	private void OnDestroy()
	{
		if(m_rewardUI != null)
		{
			if(m_isLeftReward)
			{
				m_rewardUI.OnLeftOptionChanged -= HandleRewardChanged;
			}
			else
			{
				m_rewardUI.OnRightOptionChanged -= HandleRewardChanged;
			}
		}
	}

	#endregion

	#region Private Methods

	private void HandleRewardChanged(LevelProgressControl.RewardOption reward)
	{
		SetReward(reward);
	}
	
	private void SetReward(LevelProgressControl.RewardOption rewardOption)
	{
		m_label.SetValue(m_contentList.GetRewardTitle(rewardOption));
	}

	#endregion
}
