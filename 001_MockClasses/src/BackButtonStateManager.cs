/*
 * Enables only the IBackOutable components on this object whose State matches the current
 * BackButtonState and disables the rest. It starts in LoadLevel and switches to CancelChallenge
 * when a supply drop game starts, or in Start if a challenge or supply drop is already running.
 */
using UnityEngine;

public class BackButtonStateManager : MonoBehaviour
{
	private IBackOutable[] m_states;
	
	private void Awake()
	{
		m_states = gameObject.GetInterfaces<IBackOutable>();
		SetState(BackButtonState.LoadLevel);
		
		SupplyDrop.Instance.OnGameStarted += HandleOnGameStarted;
	}

	private void OnDestroy()
	{
		if (SupplyDrop.Instance != null)
			SupplyDrop.Instance.OnGameStarted -= HandleOnGameStarted;
	}
	
	void HandleOnGameStarted ()
	{
		SetState(BackButtonState.CancelChallenge);
	}

    void Start()
    {
        if (LazySingletonBehaviour<MissionControl>.Instance.HasStartedChallenge ||
             SupplyDrop.Instance.IsRunning)
        {
            SetState(BackButtonState.CancelChallenge);
        }
    }

	public void SetState(BackButtonState newState)
	{
		foreach (var state in m_states) {
			state.SetEnabled(state.State == newState);
		}
	}
}
