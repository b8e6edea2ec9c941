using System;
using UnityEngine;

/// <summary>
/// The button that dismisses the challenge-failed panel.
/// </summary>
public class FailedDismissButton : MonoBehaviour
{
    public event Action DismissEvent;

    private void OnClick()
    {
        if (DismissEvent != null)
        {
            DismissEvent();
        }
    }
}
