/*
 * Counts collisions reported by a collision monitor as mission progress. The private constructor
 * means instances come only from the nested Factory, which throws NoCollisionMonitor when no
 * monitor is set. A started part subscribes to the monitor's event, and stopping unsubscribes it.
 */
using System;

public class CollisionChallengePart : MissionPart
{
	private CollisionChallengePart()
	{
		DisplayNameKey = "MISSION_DISPLAY_NAME_COLLISION";
		CompletionMessageKey = "MISSION_FAILED_COLLISIONS";
		Icon = MissionIconId.CollisionPart;
	}

	private ICollisionMonitor CollisionMonitor { get; set; }

	protected override void OnStart()
	{
		if (CollisionMonitor != null)
		{
			CollisionMonitor.CollisionEvent += HandleCollisionEvent;
		}
	}

	protected override void OnStop()
	{
		if (CollisionMonitor != null)
		{
			CollisionMonitor.CollisionEvent -= HandleCollisionEvent;
		}
	}
	
	private void HandleCollisionEvent(object sender, CollisionEventArgs e)
	{
		if (!IsStarted || IsPaused)
		{
			return;
		}
		// Collisions that arrive before start or during a pause are dropped rather than queued;
		// each counted collision adds one before CheckProgress runs.
		CurrentProgress++;
		CheckProgress();
	}

	public override void Update(float deltaTime)
	{
	}
	
	public override void DrawToParameterView(IChallengePartParameterView view)
	{
	}
	
	public class Factory
	{
		public Factory()
		{
		}
	
		public ICollisionMonitor CollisionMonitor { get; set; }
		
		/// <summary>
		/// Goal is not set here, so the caller assigns it after Build, as AutoDriveMissionFactory
		/// does.
		/// </summary>
		public CollisionChallengePart Build()
		{
			if (CollisionMonitor == null)
			{
				throw new NoCollisionMonitor();
			}
			return new CollisionChallengePart()
			{
				CollisionMonitor = CollisionMonitor
			};
		}
		
		public class NoCollisionMonitor : Exception
		{
			public NoCollisionMonitor()
			{
			}
		}
	
	}
}
