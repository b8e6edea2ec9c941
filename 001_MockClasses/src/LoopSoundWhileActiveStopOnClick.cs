/*
 * Loops a clip on an AudioSource lent by the shared SoundPlayer at the set volume and pitch. It
 * starts in Start and again when a _resumeMusic message arrives. A click or destruction stops it.
 */
using UnityEngine;

public class LoopSoundWhileActiveStopOnclick : MonoBehaviour 
{
	[SerializeField]
	AudioClip m_music;
	
	[SerializeField]
	float m_volume = 1.0f;
	
	[SerializeField]
	float m_pitch = 1.0f;
	
    private SoundPlayer SoundPlayer { get; set; }
    AudioSource AudioSource { get; set; }

	void Start()
	{
        SoundPlayer = SpheroApp.Instance.SoundPlayer;
		PlayMusic();
	}
	
	void PlayMusic() {
		if(m_music != null)
		{
			// Each call asks for a new source and replaces the stored reference, so Stop only
			// reaches the latest one.
			AudioSource = this.SoundPlayer.GetAudioSource(m_volume, m_pitch);
			if (AudioSource != null)
			{
				AudioSource.loop = true;
				AudioSource.clip = m_music;						
				AudioSource.Play();
			}
		}
	}
	
	/// <summary>
	/// The message text is ignored, and playback simply restarts.
	/// </summary>
	void _resumeMusic(string message) {
		PlayMusic();
	}
	
	void OnDestroy()
	{
        if( AudioSource != null )
        {
            AudioSource.Stop();

        }
	}
	
	void OnClick() 
	{
        if( AudioSource != null )
        {
            AudioSource.Stop();
        }
	}
	void Update()
	{
	}
}
