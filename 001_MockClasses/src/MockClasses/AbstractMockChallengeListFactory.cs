/*
 * Base class for test mission lists built from mock collaborators. The constructor builds one
 * reusable MockChallengeFactory and a fixed Boost tutorial factory, both with a Localizer that
 * returns text unchanged. Subclasses call SetupChallenge to reconfigure the shared factory and
 * hand it to AddMission.
 */
using UITest;

namespace MockClasses {
    using RennoVex;

    public abstract class AbstractMockChallengeListFactory : AbstractMissionListFactory {
        public AbstractMockChallengeListFactory( IExperienceAdder experienceAdder, ICoresUser coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder recorder ) {
            // The same factory instance is reused by every SetupChallenge call, so each call
            // overwrites the settings made by the previous call on this instance.
            m_factory = new MockChallengeFactory( experienceAdder, coreAdder, viewUpdater, recorder ) {
                Localizer = new Localizer {
                    Strategy = new MockLocalizerStrategy()
                }
            };

            // The tutorial uses id "tutorial", the same string as
            // MockChallengeCompletionRecorder.TutorialId, and rewards a locked 100-core Trick
            // built from a mock recorder, cores user and level monitor.
            m_tutorialFactory = new BoostMissionFactory( new MockBooster(), experienceAdder, coreAdder, viewUpdater, recorder ) {
                XpLevel = 0.0f,
                Id = "tutorial",
                Name = "Boost",
                CompletionLevel = 1,
                TechDescription = "Some tech description",
                StoryDescription = "Some story",
                CoresReward = 100,
                TimeLimit = 60000,
                XpReward = 0,
                AvailabilityEvaluator = new TutorialChallengeAvailabilityEvaluator(),
                Localizer = new Localizer {
                    Strategy = new MockLocalizerStrategy()
                },
                TrickReward = new Tricks.Trick( new MockTrickRecorder(), new MockCoresUser(), null, new MockLevelMonitor() ) {
                    Id = "dance",
                    Cost = 100,
                    Name = "Mock Dance",
                    UnlockedByDefault = false,
                }
            };
        }

        protected void SetupChallenge( float xp ) {
            // These shorthand overloads pass no id, completion level 0 and no trick reward.
            SetupChallenge( xp, null, 0 );
        }

        protected void SetupChallenge( float xp, string id, int level ) {
            SetupChallenge( xp, id, level, null );
        }

        protected void SetupChallenge( float xp, string id, int level, Tricks.Trick trickReward ) {
            // The cores and XP rewards are fixed at 100 whatever the arguments are, and a fresh
            // Localizer replaces the previous one on every call.
            m_factory.XpLevel = xp;
            m_factory.Id = id;
            m_factory.CompletionLevel = level;
            m_factory.CoresReward = 100;
            m_factory.XpReward = 100;
            m_factory.Localizer = new Localizer {
                Strategy = new MockLocalizerStrategy()
            };
            m_factory.TrickReward = trickReward;

            AddMission( m_factory );
        }

        protected BoostMissionFactory m_tutorialFactory;
        protected MockChallengeFactory m_factory;
    }
}
