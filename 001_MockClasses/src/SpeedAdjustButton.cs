/*
 * While held, changes the drive speed scale by one immediate step, then, after a delay, by a slide
 * that grows each frame until release.
 */
using UnityEngine;
using System.Collections;

public class SpeedAdjustButton : MonoBehaviour
{
    [SerializeField]
    float m_adjustmentAmount;

    [SerializeField]
    float m_delayBeforeSlide;

    [SerializeField]
    float m_slideSpeed;

    DriveControl m_driveControl;

    const string kAdjustCoroutine = "AdjustCoroutine";

    void Start()
    {
        SpheroApp app = SpheroApp.Instance;
        if (app == null)
        {
            return;
        }
        m_driveControl = app.DriveControl;
    }

    void OnPress(bool pressed)
    {
        if (pressed)
        {
            // Started by name so that StopCoroutine with the same name can stop it; Unity's string
            // overload stops only coroutines started by string.
            StartCoroutine(kAdjustCoroutine);
        }
        else
        {
            StopCoroutine(kAdjustCoroutine);
        }
    }

    IEnumerator AdjustCoroutine()
    {
        if (m_driveControl == null)
        {
            yield break;
        }

        float newSpeed = m_driveControl.SpeedScale + m_adjustmentAmount;
        m_driveControl.SpeedScale = Mathf.Clamp01(newSpeed);

        yield return new WaitForSeconds(m_delayBeforeSlide);

        float time = 0.0f;
        while (m_driveControl != null)
        {
            time += Time.deltaTime;
            // The per-frame step grows with the square of hold time: with a slide speed of 0.1,
            // one second in, each frame adds 0.1, clamped to 0..1.
            newSpeed = m_driveControl.SpeedScale + m_slideSpeed * time * time;
            m_driveControl.SpeedScale = Mathf.Clamp01(newSpeed);

            yield return null;
        }
        yield break;
    }
}
