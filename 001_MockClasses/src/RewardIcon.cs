/*
 * Displays the icon for one side, left or right, of a RewardOptionUI on the attached UISprite,
 * looking the icon up in a RewardOptionContentList. Option changes normally apply at once. After
 * any option is selected, changes are held as a pending option and applied only when the idle
 * listener reports that idle began, after which immediate updates resume. Subscriptions made in
 * Start are mirrored in OnDestroy.
 */
using UnityEngine;
using System;

/// <summary>
/// RewardIcon.cs
/// RewardIcon
/// </summary>

[RequireComponent(typeof(UISprite))]
public class RewardIcon : MonoBehaviour
{
	#region Private Members

	//Internals
	private UISprite m_sprite;

	//State
	private LevelProgressControl.RewardOption m_pendingOption;
	/// <summary>
	/// Set by any selection, on either side, and cleared only after a pending option is applied at
	/// idle.
	/// </summary>
	private Boolean m_delayIconChanges;

	//Exposed Inspector
	[SerializeField]
	private RewardOptionContentList m_contentList;

	[SerializeField]
	private RewardOptionUI m_rewardOptionUI;

	[SerializeField]
	private Boolean m_isLeftReward;

	[SerializeField]
	private RewardOptionUIAnimationEventListener m_idleListener;

	#endregion

	#region Unity Lifecycle

	private void Awake()
	{
		m_sprite = GetComponent<UISprite>();
	}

	private void Start()
	{
		if(m_idleListener != null)
		{
			m_idleListener.OnIdleBegan += HandleIdleBegan;
		}

		if(m_rewardOptionUI != null)
		{
			if(m_isLeftReward)
			{
				m_rewardOptionUI.OnLeftOptionChanged += HandleRewardChanged;

				SetReward(m_rewardOptionUI.LeftOption);
			}
			else
			{
				m_rewardOptionUI.OnRightOptionChanged += HandleRewardChanged;

				SetReward(m_rewardOptionUI.RightOption);
			}

			m_rewardOptionUI.OnOptionSelected += HandleOptionSelected;
		}
	}

	private void OnDestroy()
	{
		if(m_idleListener != null)
		{
			m_idleListener.OnIdleBegan -= HandleIdleBegan;
		}

		if(m_rewardOptionUI != null)
		{
			if(m_isLeftReward)
			{
				m_rewardOptionUI.OnLeftOptionChanged -= HandleRewardChanged;
			}
			else
			{
				m_rewardOptionUI.OnRightOptionChanged -= HandleRewardChanged;
			}

			m_rewardOptionUI.OnOptionSelected -= HandleOptionSelected;
		}
	}

	#endregion

	#region Private Methods

	private void HandleOptionSelected(LevelProgressControl.RewardOption option, Boolean isleft)
	{
		m_delayIconChanges = true;
	}

	private void HandleIdleBegan()
	{
		// If idle begins with no pending option, the delay flag stays set and later changes keep
		// queuing.
		if(m_delayIconChanges && m_pendingOption != null)
		{
			ApplyPendingReward();
		}
	}

	private void HandleRewardChanged(LevelProgressControl.RewardOption reward)
	{
		SetReward(reward);
	}

	private void SetReward(LevelProgressControl.RewardOption rewardOption)
	{
		if(m_delayIconChanges)
		{
			// Only the latest option is kept, and earlier pending ones are overwritten.
			m_pendingOption = rewardOption;
		}
		else
		{
			ApplyRewardOption(rewardOption);
		}
	}

	private void ApplyPendingReward()
	{
		ApplyRewardOption(m_pendingOption);

		m_pendingOption = null;
		m_delayIconChanges = false;
	}

	private void ApplyRewardOption(LevelProgressControl.RewardOption rewardOption)
	{
		IconData drdIconData = m_contentList.GetIconForReward(rewardOption);
		// Passed by ref, so ApplyToSprite can reassign m_sprite itself.
		drdIconData.ApplyToSprite(ref m_sprite);
	}

	#endregion
}
