/*
 * Test component that acts as both mission availability monitor and next-challenge progress source
 * for a NextChallengeProgressBar. Awake registers it with the bar. AddMockChallenge and
 * ClearChallenges change the in-memory challenge list and then the progress, which raises the
 * events the bar listens to. Progress reads as full whenever any challenge is available.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace UITest
{
    public class NextChallengeProgressBarTester : MonoBehaviour, IMissionAvailabilityMonitor, INextChallengeProgressMonitor
    {
        [SerializeField]
        private NextChallengeProgressBar m_progressBar;

        public event EventHandler<ProgressToNextChallengeUpdatedEventArgs> ProgressToNextMissionHasUpdated;
        public event EventHandler<ChallengeReadyEventArgs> MissionsAreReady;

        private float m_progress;
        private readonly List<Mission> m_availableChallenges = new List<Mission>();

        #region IMissionAvailabilityMonitor implementation

        public List<Mission> AvailableChallenges { get { return m_availableChallenges; } }
        public bool HasAvailableChallenges { get { return AvailableChallenges.Count > 0; } }
        /// <summary>
        /// Always true, so the tutorial is treated as completed.
        /// </summary>
        public bool HasTutorialSavedAsCompleted { get { return true; } }


        #endregion
        #region INextChallengeProgressMonitor implementation

        public float ProgressToNextChallenge
        {
            get
            {
                // While the list is non-empty, the getter writes 1 into m_progress, so any lower
                // value set during that time is replaced on the next read.
                if ( HasAvailableChallenges )
                {
                    m_progress = 1f;
                }

                return m_progress;
            }
            set
            {
                var oldValue = m_progress;
                m_progress = value;
                m_progress = Mathf.Clamp( m_progress, 0f, 1f );

                // Compares the old field value with the clamped value as read back. Setting 1.5
                // when progress is 0.4 stores 1 and raises an event with 1.
                if ( oldValue != ProgressToNextChallenge )
                {
                    OnProgressToNextChallengeHasUpdated( new ProgressToNextChallengeUpdatedEventArgs
                        {
                            Progress = ProgressToNextChallenge
                        } );
                }
            }
        }

        #endregion

        void Awake()
        {
            if (m_progressBar != null)
            {
                m_progressBar.ChallengeAvailabilityMonitor = this;
            }
        }

        public void AddMockChallenge()
        {
            var challenge = new Mission();
            AvailableChallenges.Add(challenge);
            // Subscribers receive the live list rather than a copy, and they run before progress
            // changes.
            OnChallengesAreReady(new ChallengeReadyEventArgs { AvailableChallenges = AvailableChallenges });
            ProgressToNextChallenge = 1f;
        }

        public void ClearChallenges()
        {
            // The list must be emptied before progress is set to 0; otherwise the getter would
            // force progress back to 1.
            AvailableChallenges.Clear();
            ProgressToNextChallenge = 0f;
        }

        private void OnProgressToNextChallengeHasUpdated( ProgressToNextChallengeUpdatedEventArgs e )
        {
            if ( ProgressToNextMissionHasUpdated != null )
            {
                ProgressToNextMissionHasUpdated( this, e );
            }
        }

        private void OnChallengesAreReady( ChallengeReadyEventArgs e )
        {
            if ( MissionsAreReady != null )
            {
                MissionsAreReady( this, e );
            }
        }

    }
}
