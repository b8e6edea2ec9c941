/*
 * Plays one clip on every collision event from SpheroApp's StreamingControl unless it is muted.
 * PlayShakingSounds toggles DisableSounds through its turn-on and turn-off methods.
 */
using UnityEngine;

/// <summary>
/// Plays a sound when collision
/// </summary>
public class PlayCollisionSounds : MonoBehaviour
{
    [SerializeField] private AudioClip m_collisionSound;
    public bool DisableSounds { get; set; }

	[SerializeField] private float m_volume = 1f;
	[SerializeField] private float m_pitch = 1f;
	
    private ICollisionMonitor CollisionMonitor { get; set; }
    private SoundPlayer SoundPlayer { get; set; }
    
	private void Start()
	{
        var app = SingletonBehaviour<SpheroApp>.Instance;
	    if (app == null)
	    {
	        return;
	    }
        CollisionMonitor = app.StreamingControl;
        SoundPlayer = app.SoundPlayer;
        CollisionMonitor.CollisionEvent += HandleCollisionEvent;

    }

	private void HandleCollisionEvent(object sender, CollisionEventArgs e)
	{
		// All three conditions must hold: sounds are not disabled here, a clip is assigned, and
		// the static flag on TrickActivateButton is set. If any one fails, the event is skipped
		// silently.
		if (!DisableSounds && m_collisionSound != null && TrickActivateButton.ShouldPlayCollisionSound)
		{
			SoundPlayer.PlaySound(m_collisionSound, m_volume, m_pitch);
		}
	}

    private void OnDestroy()
    {
	    if (CollisionMonitor != null)
	    {
		    CollisionMonitor.CollisionEvent -= HandleCollisionEvent;
	    }
    }
}
