/*
 * Supplies the shared constructor for mission factories and starts each build from a new plain
 * Mission.
 */
using UnityEngine;

public abstract class BaseMissionFactory : MissionFactory<Mission>
{

	public BaseMissionFactory(IExperienceAdder experienceAdder, ICoreAdder coreAdder, IMissionViewUpdater viewUpdater, IMissionCompletionRecorder completionRecorder) : base(experienceAdder, coreAdder, viewUpdater, completionRecorder)
	{
	}

	protected override Mission GetMissionInstance()
	{
		return new Mission();
	}
}
