/*
 * Plays a clip through the app's shared SoundPlayer when an NGUI hover, press or click message
 * matches the chosen trigger. When s1Active is false and the connected robot's model number is
 * below 3, every handler returns early and stays silent. The SoundPlayer is fetched once in Start
 * and stays null when no app instance existed then.
 */
using System;
using UnityEngine;
using RennoVex;

public class ButtonSoundWithSettings : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease
	}

	public Trigger trigger = Trigger.OnClick;
    private SoundPlayer SoundPlayer{ get; set;}
	public AudioClip audioClip = null;
	public float volume = 1f;
	public float pitch = 1f;
	public bool s1Active = true;

	private void Start()
	{
    
		SpheroApp spheroApp = SpheroApp.Instance;
        
        if( spheroApp != null )
        {
            SoundPlayer = SpheroApp.Instance.SoundPlayer;
        }

	}

	private void OnHover (bool isOver)
	{
		// Only this handler also checks that an app instance exists before reading the robot's
		// model number.
		if (!s1Active && SpheroApp.Instance && SpheroApp.Instance.Sphero.ConfigurationControl.Version.ModelNumber<3)
		{
			return;
		}
        
		if (enabled)
		{
			// One trigger value matches one direction. For example, isOver true plays only for
			// OnMouseOver, and isOver false plays only for OnMouseOut.
			if (isOver && trigger == Trigger.OnMouseOver ||
				!isOver && trigger == Trigger.OnMouseOut)
            {
                SoundPlayer.PlaySound(audioClip, volume, pitch);
			}
		}
	}

	private void OnPress(bool isPressed)
	{
		if (!s1Active && SpheroApp.Instance.Sphero.ConfigurationControl.Version.ModelNumber<3)
		{
			return;
		}

		if (enabled)
		{
			if (isPressed && trigger == Trigger.OnPress ||
				!isPressed && trigger == Trigger.OnRelease)
            {
                SoundPlayer.PlaySound(audioClip, volume, pitch);
			}
		}
	}

	private void OnClick ()
	{
		if (!s1Active && SpheroApp.Instance.Sphero.ConfigurationControl.Version.ModelNumber<3)
		{
			return;
		}
		if (enabled && trigger == Trigger.OnClick)
		{
            // The player is null when Start found no app, and then the click makes no sound.
            if( SoundPlayer != null )
            {
                SoundPlayer.PlaySound(audioClip, volume, pitch);
            }
		}
	}
}
