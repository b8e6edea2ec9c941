/*
 * Stores the icon, time and progress a mission pushes, so tests can inspect them.
 */
namespace MockClasses
{
    public class MockMissionViewUpdater : IMissionViewUpdater
    {
        public MissionIconId Icon { get; set; }

        public float Time { get; set; }

        public float Progress { get; set; }
    }
}
