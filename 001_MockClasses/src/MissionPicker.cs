/*
 * Tracks which missions the player's level has unlocked and announces them. Once Start has
 * subscribed, Check runs on each experience update and looks for missions that meet three tests:
 * XpLevel at or below Level + LevelProgress, available, and compatible with SpheroModelNumber. It
 * compares those against a list of missions already announced and raises NewChallengesAreAvailable
 * for the unseen ones. When nothing is unlocked, it instead raises
 * ProgressToNextChallengeHasUpdated with the fraction of the way from the latest reached mission
 * to the next. The mission list is filled from outside through Missions, and the announced list
 * only grows, so each mission is announced at most once per picker.
 */
using System;
using System.Collections.Generic;

public class MissionPicker : IMissionPicker
{
    private const int kDefaultSpheroModelNumber = 3;

    public MissionPicker(ILevelProgressMonitor levelProgressMonitor)
    {
        m_levelProgressMonitor = levelProgressMonitor;
        SpheroModelNumber = kDefaultSpheroModelNumber;
    }

    public event EventHandler<ChallengesAvailableEventArgs> NewChallengesAreAvailable;
    public event EventHandler<ProgressToNextChallengeUpdatedEventArgs> ProgressToNextChallengeHasUpdated;
    /// <summary>
    /// Returns the live backing list, not a copy, so anything added to it changes what the picker
    /// considers.
    /// </summary>
    public List<Mission> Missions { get { return m_challenges; } }

    public Mission TutorialMission { get; set; }
    public float ProgressToNextChallenge { get { return GetProgressToNextChallenge(); } }
    public int SpheroModelNumber { get; set; }

    /// <summary>
    /// Subscribes Check to experience updates and is paired with Stop; calling Start twice
    /// subscribes the handler twice.
    /// </summary>
    public void Start()
    {
        if(m_levelProgressMonitor != null) {
            m_levelProgressMonitor.ExperienceUpdatedEvent += HandleExperienceUpdatedEvent;
        }
    }

    /// <summary>
    /// Returns 1 whenever any mission is currently available. It returns 0 when there are no
    /// missions or the latest mission is the highest one, and otherwise returns the ratio from
    /// GetNextChallengeRatio.
    /// </summary>
    private float GetProgressToNextChallenge()
    {
        if(HasAvailableChallenges()) {
            return 1.0f;
        }

        Mission latestChallenge = GetLatestChallenge();
        if(latestChallenge == null) {
            return 0.0f;
        }

        Mission nextChallenge = GetNextChallenge(latestChallenge);
        if(nextChallenge == null) {
            return 0.0f;
        }

        return GetNextChallengeRatio(latestChallenge, nextChallenge);
    }

    /// <summary>
    /// Walks the missions in ascending XpLevel and keeps the last one reached. The first mission is
    /// always taken even if it is above the current level, so null comes only from an empty list.
    /// With levels 1, 3 and 5, a current level of 3.4 returns the level-3 mission and 0.5 returns
    /// the level-1 mission. Availability and model number are not checked here.
    /// </summary>
    public Mission GetLatestChallenge()
    {
        Mission latestChallenge = null;
        foreach(Mission mission in GetChallengesSortedByXp()) {
            if(latestChallenge != null && (mission.XpLevel > GetCurrentLevel())) {
                break;
            }
            latestChallenge = mission;
        }

        return latestChallenge;
    }

    private List<Mission> GetChallengesSortedByXp()
    {
        // Sorts a copy so the stored order of Missions is left untouched; List.Sort is not stable,
        // so missions with equal XpLevel may come out in any order.
        List<Mission> orderedChallenges = new List<Mission>(m_challenges);
        orderedChallenges.Sort((Mission x, Mission y) => {
            if(x.XpLevel > y.XpLevel) {
                return 1;
            } else if(x.XpLevel < y.XpLevel) {
                return -1;
            } else {
                return 0;
            }
        });
        return orderedChallenges;
    }

    private Mission GetNextChallenge(Mission latestChallenge)
    {
        List<Mission> orderedChallenges = GetChallengesSortedByXp();
        // Returning early for the last mission also keeps the index + 1 lookup below from running
        // past the end.
        if(IsLastChallenge(latestChallenge, orderedChallenges)) {
            return null;
        }

        int challengeIndex = orderedChallenges.IndexOf(latestChallenge);
        Mission nextChallenge = orderedChallenges[challengeIndex + 1];

        return nextChallenge;
    }

    private float GetNextChallengeRatio(Mission latestChallenge, Mission nextChallenge)
    {
        // The fallback of 1 applies only to a null latest mission, which
        // GetProgressToNextChallenge never passes.
        float latestChallengeXp = 1.0f;
        if(latestChallenge != null) {
            latestChallengeXp = latestChallenge.XpLevel;
        }

        float currentLevel = GetCurrentLevel();

        // With the latest mission at 3, the next at 5 and a current level of 4, the ratio is (4 -
        // 3) / (5 - 3) = 0.5.
        float xpBetweenChallenges = nextChallenge.XpLevel - latestChallengeXp;
        float progressToNextChallenge = currentLevel - latestChallengeXp;
        float ratio = progressToNextChallenge / xpBetweenChallenges;

        return ratio;
    }

    private static bool IsLastChallenge(Mission latestChallenge, List<Mission> challenges)
    {
        return latestChallenge == challenges[challenges.Count - 1];
    }

    private void HandleExperienceUpdatedEvent(object sender, LevelProgressEventArgs e)
    {
        Check();
    }

    /// <summary>
    /// Announces unseen unlocked missions if there are any. Otherwise it reports progress only when
    /// nothing at all is unlocked, so if unlocked missions exist but were all announced before,
    /// neither event fires.
    /// </summary>
    public void Check()
    {
        List<Mission> newlyAvailableChallenges = GetNewChallenges();
        if(newlyAvailableChallenges.Count > 0) {
            SendAvailableChallenges(newlyAvailableChallenges);
        } else if(!HasAvailableChallenges()){
            OnProgressToNextChallengeHasUpdated(new ProgressToNextChallengeUpdatedEventArgs {
               Progress = ProgressToNextChallenge
            });
        }
    }

    protected virtual void OnProgressToNextChallengeHasUpdated(ProgressToNextChallengeUpdatedEventArgs e)
    {
        // Copying the delegate to a local keeps the null check and the call on the same delegate
        // if a subscriber leaves in between.
        EventHandler<ProgressToNextChallengeUpdatedEventArgs> handler = ProgressToNextChallengeHasUpdated;
        if (handler != null)
        {
            handler(this, e);
        }
    }

    private List<Mission> GetNewChallenges()
    {
        float level = GetCurrentLevel();

        List<Mission> availableChallenges = GetAvailableChallengesForLevel(level);
        List<Mission> newlyAvailableChallenges = GetNewlyAvailableChallenges(availableChallenges);

        return newlyAvailableChallenges;
    }

    /// <summary>
    /// Adds the whole level and the fractional progress, so level 3 with progress 0.4 gives 3.4.
    /// The monitor must be non-null here, unlike in Start and Stop, which check it.
    /// </summary>
    private float GetCurrentLevel()
    {
        float level = m_levelProgressMonitor.Level;
        level += m_levelProgressMonitor.LevelProgress;
        return level;
    }

    private bool HasAvailableChallenges()
    {
        return GetAvailableChallengesForLevel(GetCurrentLevel()).Count > 0;
    }

    private List<Mission> GetAvailableChallengesForLevel(float level)
    {
        List<Mission> challengesForCurrentLevel = new List<Mission>();
        foreach(Mission challenge in m_challenges) {
            if(level >= challenge.XpLevel
               && challenge.IsAvailable
               && challenge.IsCompatibleWithModelNumber(SpheroModelNumber)) {
                challengesForCurrentLevel.Add(challenge);
            }
        }

        return challengesForCurrentLevel;
    }

    /// <summary>
    /// Marks each returned mission as picked as soon as it is found, whether or not anyone handles
    /// the event later, so it is never returned again.
    /// </summary>
    private List<Mission> GetNewlyAvailableChallenges(List<Mission> availableChallenges)
    {
        List<Mission> newlyAvailableChallenges = new List<Mission>();
        foreach(Mission challenge in availableChallenges) {
            if(!m_alreadyPickedChallenges.Contains(challenge)) {
                m_alreadyPickedChallenges.Add(challenge);
                newlyAvailableChallenges.Add(challenge);
            }
        }

        return newlyAvailableChallenges;
    }

    private void SendAvailableChallenges(List<Mission> availableChallenges)
    {
        if(availableChallenges.Count > 0) {
            ChallengesAvailableEventArgs e = new ChallengesAvailableEventArgs {
                AvailableChallenges = availableChallenges
            };

            OnNewChallengesAreAvailable(e);
        }
    }

    private void OnNewChallengesAreAvailable(ChallengesAvailableEventArgs e)
    {
        EventHandler<ChallengesAvailableEventArgs> handler = NewChallengesAreAvailable;
        if(handler != null) {
            handler(this, e);
        }
    }

    public void Stop()
    {
        if(m_levelProgressMonitor != null) {
            m_levelProgressMonitor.ExperienceUpdatedEvent -= HandleExperienceUpdatedEvent;
        }
    }

    private readonly ILevelProgressMonitor m_levelProgressMonitor;
    private readonly List<Mission> m_challenges = new List<Mission>();
    /// <summary>
    /// Only ever grows; it holds every mission this picker has announced.
    /// </summary>
    private readonly List<Mission> m_alreadyPickedChallenges = new List<Mission>();
    
    class NoAvailableChallengesButAlsoNoFinishedChallenges : Exception
    {
    }

    class CurrentLevelHigherThanNextChallengeXp : Exception
    {
    }
}
