using UnityEngine;

/// <summary>
/// Draws a mission's pause-screen parameters (its live progress) into the parameter view beside it.
/// </summary>
[RequireComponent(typeof(ChallengeParameterViewBehaviour))]
public class ShowPauseScreenChallengeParameters : MonoBehaviour
{
    public void ShowChallenge(Mission challenge)
    {
        var view = GetComponent<ChallengeParameterViewBehaviour>();
        view.Reposition();
        view.Clear();

        challenge.DrawToPauseParameterView(view);
    }
}
