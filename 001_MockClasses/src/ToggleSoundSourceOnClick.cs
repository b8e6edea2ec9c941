/*
 * Switches playback between two AudioSources on each OnClick call, stopping one before starting
 * the other, and Awake can start the first. If Awake did not start source one, the first click
 * starts it, and later clicks alternate.
 */
using UnityEngine;

public class ToggleSoundSourceOnClick : MonoBehaviour
{
	[SerializeField]
	private AudioSource _sourceOne;

	[SerializeField]
	private AudioSource _sourceTwo;

	private bool _playingSourceOne = false;

	[SerializeField]
	private bool _playSourceOneOnAwake = true;

	private void Awake()
	{
		if (_sourceOne != null && _playSourceOneOnAwake)
		{
			_sourceOne.Play();
			_playingSourceOne = true;
		}
	}

	private void OnClick()
	{
		if (_playingSourceOne)
		{
			PlaySourceTwo();
			_playingSourceOne = false;
		}
		else
		{
			PlaySourceOne();
			_playingSourceOne = true;
		}
	}
	
	private void PlaySourceOne()
	{
		_sourceTwo.Stop();
		_sourceOne.Play();
	}
	
	private void PlaySourceTwo()
	{
		_sourceOne.Stop();
		_sourceTwo.Play();
	}
}
