/*
 * Unity component that holds a mission's icon, time and progress and raises a matching event when
 * one of them changes. Each setter does nothing if the new value equals the stored one, so setting
 * the same value twice raises only one event. Floats are compared exactly, so any tiny difference
 * counts as a change. Handlers are null-checked, so setting a value with no subscribers just
 * stores it.
 */
using System;
using UnityEngine;

public class EditorChallengeMonitor : MonoBehaviour, IMissionViewMonitor, IMissionViewUpdater
{
    float m_time;
    float m_progress;
    
    /// <summary>
    /// Starts as AutoDrive, so setting AutoDrive first raises no IconChanged.
    /// </summary>
    MissionIconId m_iconId = MissionIconId.AutoDrive;

    public event EventHandler<ChallengeIconChangedEventArgs> IconChanged;
    public event EventHandler<ChallengeTimeChangedEventArgs> TimeChanged;
    public event EventHandler<ChallengeProgressChangedEventArgs> ProgressChanged;

    public MissionIconId Icon
    {
        get { return m_iconId; }
        set
        {
            if (value == m_iconId)
            {
                return;
            }

            m_iconId = value;

            if (IconChanged != null)
            {
                IconChanged(this, new ChallengeIconChangedEventArgs(m_iconId));
            }
        }
    }

    public float Time
    {
        get { return m_time; }
        set
        {
            if (value == m_time)
            {
                return;
            }

            m_time = value;

            if (TimeChanged != null)
            {
                TimeChanged(this, new ChallengeTimeChangedEventArgs(m_time));
            }
        }

    }
    public float Progress
    {
        get { return m_progress; }
        set
        {
            if (m_progress == value)
            {
                return;
            }

            m_progress = value;

            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ChallengeProgressChangedEventArgs(m_progress));
            }
        }
    }

    void Start()
    {
    }
}
