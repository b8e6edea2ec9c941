/*
 * On Start, adds its own AudioSource and loops the clip on it. When the duration is positive, a
 * coroutine stops the loop after that many seconds. Destroying the object stops the sound.
 */
using UnityEngine;

public class LoopSoundWhileActive : MonoBehaviour 
{
	[SerializeField]
	AudioClip m_music;
	
	[SerializeField]
	float m_volume = 1.0f;
	
	[SerializeField]
	float m_pitch = 1.0f;

    /// <summary>
    /// The default of -1, and any value that is not positive, leaves the loop running until Pause,
    /// stop or destroy.
    /// </summary>
    [SerializeField]
    float m_duration = -1f;

    [SerializeField]
    AudioSource AudioSource { get; set; }
	
	void Start()
	{
		if(m_music == null)
		{
			return;
		}

        AudioSource = gameObject.AddComponent<AudioSource>();

        AudioSource.pitch = m_pitch;
        AudioSource.volume = m_volume;
        AudioSource.loop = true;
        AudioSource.clip = m_music;						
        AudioSource.Play();
        
        if(m_duration > 0)
        {
            StartCoroutine(StopAfterDuration());
        }
	}

    public void Play()
    {
        AudioSource.Play();
    }

    public void Pause()
    {
        AudioSource.Pause();
    }

    /// <summary>
    /// After this Stop, a call to Play starts the clip again from its beginning.
    /// </summary>
    System.Collections.IEnumerator StopAfterDuration()
    {
        yield return new WaitForSeconds(m_duration);
        AudioSource.Stop();
    }

	void OnDestroy()
	{
        if (AudioSource != null)
        {
            AudioSource.Stop();
        }
	}
}
