/*
 * Persistent singleton that plays sound effects by name from an inspector-filled clip list,
 * honouring the "Sound" preference. The colour-specific methods build clip names from the colour,
 * with Green using "Purple" names. The picked and rolling sounds add a random suffix from 1 to 4.
 * Effects go through PlayOneShot, while the rolling sound occupies the AudioSource's own clip
 * until StopRollingLoop clears it.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {

	AudioSource _audioSource;
	bool soundsEnabled;
	public List<AudioClip> clips = new List<AudioClip>();
	public static SoundManager instance = null;

	/// <summary>
	/// Registration happens in Start, not Awake, so instance is null for any caller running before
	/// this object's Start.
	/// </summary>
	void Start () 
	{
		if(!instance)
		{
			instance = this;
		}
		else
		{
			DestroyImmediate(gameObject);
		    return;
		}
		
		DontDestroyOnLoad(gameObject);
		
		Initialize();
	}
	
	void Initialize()
	{
		_audioSource = GetComponent<AudioSource>();
		if(P31Prefs.getInt( "Sound" ) == 0)
		{
			soundsEnabled = false;
		}
		else
		{
			soundsEnabled = true;
		}
	}

	/// <summary>
	/// Used when the player turns off all sounds or if they change to general mute from
	/// the Settings page.
	/// </summary>
	/// <param name="play">If set to <c>true</c> play.</param>
	public void SetSoundsOn(bool play)
	{
		soundsEnabled = play;
	}
	
	/// <summary>
	/// Plays the one shot. Played by objects as needed.
	/// </summary>
	/// <param name="clip">Clip.</param>
	public void PlayOneShot(string clip)
	{
		if(!soundsEnabled)
			return;
		
		// Names must match exactly. The first clip with that name wins, and a missing name only
		// logs a warning.
		AudioClip soundToPlay = clips.Find(c => c.name == clip);
		
		if(soundToPlay != null)
		{
			_audioSource.PlayOneShot(soundToPlay);
		}
		else
		{
			Debug.Log("Warning: Unable to play audio clip " + clip + ".");
		}
	}
	
	/// <summary>
	/// Each colour maps to one clip name. Colours other than these four play nothing.
	/// </summary>
	public void PlayEatCorrectSFX(GameColours colour)
	{
		if(colour == GameColours.Red)
		{
			PlayOneShot("Move_EatCorrect_Red");
		}
		if(colour == GameColours.Blue)
		{
			PlayOneShot("Move_EatCorrect_Blue");
		}
		if(colour == GameColours.Yellow)
		{
			PlayOneShot("Move_EatCorrect_Yellow");
		}
		if(colour == GameColours.Green)
		{
			PlayOneShot("Move_EatCorrect_Purple");
		}
	}
	
	public void PlayEatWrongSFX(GameColours colour)
	{
		if(colour == GameColours.Red)
		{
			PlayOneShot("Move_EatWrong_Red");
		}
		if(colour == GameColours.Blue)
		{
			PlayOneShot("Move_EatWrong_Blue");
		}
		if(colour == GameColours.Yellow)
		{
			PlayOneShot("Move_EatWrong_Yellow");
		}
		if(colour == GameColours.Green)
		{
			PlayOneShot("Move_EatWrong_Purple");
		}
	}
	
	public void PlayStunSFX(GameColours colour)
	{
		if(colour == GameColours.Red)
		{
			PlayOneShot("Move_Collision_Red");
		}
		if(colour == GameColours.Blue)
		{
			PlayOneShot("Move_Collision_Blue");
		}
		if(colour == GameColours.Yellow)
		{
			PlayOneShot("Move_Collision_Yellow");
		}
		if(colour == GameColours.Green)
		{
			PlayOneShot("Move_Collision_Purple");
		}
	}
	
	/// <summary>
	/// Plays a short 'gruntish' sound effect when the player has picked a ball to play with
	/// </summary>
	/// <param name="colour"></param>
	public void PlayPickedSFX(GameColours colour)
	{
		// The integer overload excludes the upper bound, so randomSfx is 1 to 4, giving names such
		// as "Move_CharSelect_Red3".
		int randomSfx = UnityEngine.Random.Range(1,5);

		if(colour == GameColours.Red)
		{
			PlayOneShot("Move_CharSelect_Red" + randomSfx);
		}
		if(colour == GameColours.Blue)
		{
			PlayOneShot("Move_CharSelect_Blue" + randomSfx);
		}
		if(colour == GameColours.Yellow)
		{
			PlayOneShot("Move_CharSelect_Yellow" + randomSfx);
		}
		if(colour == GameColours.Green)
		{
			PlayOneShot("Move_CharSelect_Purple" + randomSfx);
		}
	}
	
	/// <summary>
	/// Checks soundsEnabled itself because it bypasses PlayOneShot. It replaces the source's clip
	/// and starts it with Play.
	/// </summary>
	public void PlayRollingLoop(GameColours colour)
	{
		if(!soundsEnabled)
			return;
		
		int randomSfx = UnityEngine.Random.Range(1,5);
		
		string nameOfClip = null;
		if(colour == GameColours.Red)
		{
			nameOfClip = "Move_Roll_Red" + randomSfx;
		}
		if(colour == GameColours.Blue)
		{
			nameOfClip = "Move_Roll_Blue" + randomSfx;
		}
		if(colour == GameColours.Yellow)
		{
			nameOfClip = "Move_Roll_Yellow" + randomSfx;
		}
		if(colour == GameColours.Green)
		{
			nameOfClip = "Move_Roll_Purple" + randomSfx;
		}
		
		if(nameOfClip != null)
		{
			AudioClip soundToPlay = clips.Find(c => c.name == nameOfClip);
        
			_audioSource.clip = soundToPlay;
			_audioSource.Play();
		}
	}
	
	/// <summary>
	/// Clearing the clip leaves the source empty until the next rolling sound is set.
	/// </summary>
	public void StopRollingLoop()
	{
		_audioSource.Stop();
		_audioSource.clip = null;
	}
}
