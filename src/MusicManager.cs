/*
 * Persistent singleton that plays background music when the "Music" preference is non-zero. In the
 * "Sliders" scene it cycles the game playlist, and elsewhere the menu playlist. Each track fades
 * in, plays, fades out shortly before its end, and after a pause the next track follows, wrapping
 * to the first. Entering "Sliders" from another scene restarts playback with the game list.
 * StopMusic halts everything until StartMusic or the next qualifying scene change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour {

	AudioSource _audioSource;
	bool musicEnabled;
	string scene;
    public List<AudioClip> menuMusic = new List<AudioClip>();
    public List<AudioClip> gameMusic = new List<AudioClip>();

    private const float fadeTimeOutOnSceneChange = 2f;
    private const float fadeTimeIn = 4f;
    private const float fadeTimeOut = 6f;
    private const float trackSwapDelay = 4f;
    private const float sceneSwapDelay = 1f;
    private const float maxVolume = 0.085f;
	
	public static MusicManager instance = null;
	void Awake () 
	{
		// The first instance becomes the singleton. Later copies are destroyed before they can
		// call DontDestroyOnLoad or start music.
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
		scene = Application.loadedLevelName;
		_audioSource = GetComponent<AudioSource>();
		
		if(P31Prefs.getInt( "Music" ) == 0)
		{
			musicEnabled = false;
		}
		else
		{
			musicEnabled = true;
		}
		
		if(musicEnabled)
		{
			StartCoroutine(PlayMusic());
		}
	}
	
	void OnLevelWasLoaded(int level)
	{
		if(instance != this)
		{
			DestroyImmediate(gameObject);
			return;
		}
		
		// The previous scene name is checked before it is updated below. Music is restarted only
		// on the move into "Sliders", not on reloads of it or on leaving it.
		if(musicEnabled && Application.loadedLevelName == "Sliders" && scene != "Sliders")
		{
			StopAllCoroutines();
			StartCoroutine(PlayMusic());
		}
		
		scene = Application.loadedLevelName;

		
	}
	
	public void StartMusic()
	{
		StartCoroutine(PlayMusic());
	}

	/// <summary>
	/// Fades the old music out, and the menu or game music in.
	/// </summary>
	/// <returns>The play music coroutine.</returns>
	IEnumerator PlayMusic()
	{
        // A playing track is faded out over 2 s, followed by 1 s of silence, before the new
        // playlist starts.
        if (_audioSource.isPlaying)
        {
            yield return StartCoroutine(FadeAudio(fadeTimeOutOnSceneChange, Fade.Out));
            yield return new WaitForSeconds(sceneSwapDelay);
        }
		
		// Set here so StartMusic also re-enables the scene-change restart after StopMusic.
		musicEnabled = true;
		        
		if(Application.loadedLevelName == "Sliders" && gameMusic.Count > 0)
		{
			StartCoroutine(PlayGameMusic());
		}
		else if(Application.loadedLevelName != "Sliders" && menuMusic.Count > 0)
		{
			StartCoroutine(PlayMenuMusic());
		}
	}
	
	/// <summary>
	/// Plays the game music.
	/// </summary>
	/// <returns>The game music.</returns>
	public IEnumerator PlayGameMusic()
	{
 		if(_audioSource.clip == null)
        {
			_audioSource.clip = gameMusic[0];
		}

		    // A clip left from an earlier run continues from its place in this list. A clip from
		    // the other list, not found here, resets playback to index 0.
		    int clipIndex = gameMusic.IndexOf(_audioSource.clip);
		    if(clipIndex == -1)
		    {
			    _audioSource.clip = gameMusic[0];
			    clipIndex = 0;
		    }
        
		    while(true)
		    {
			    StartCoroutine(FadeAudio(fadeTimeIn, Fade.In));
			    _audioSource.Play();
			    // The fade-out is timed to finish at the clip's end: a 120 s clip fades in over 4
			    // s, plays until 114 s, fades out for 6 s, then 4 s of silence pass. With three
			    // clips, index 2 wraps to 0.
			    yield return new WaitForSeconds(_audioSource.clip.length - fadeTimeOut);
			    yield return StartCoroutine(FadeAudio(fadeTimeOut, Fade.Out));
			    yield return new WaitForSeconds(trackSwapDelay);
			    clipIndex = clipIndex + 1 < gameMusic.Count ? clipIndex + 1 : 0;
			    _audioSource.clip = gameMusic[clipIndex];
		    }
	}
	
	/// <summary>
	/// Plays the menu music.
	/// </summary>
	/// <returns>The menu music.</returns>
	public IEnumerator PlayMenuMusic()
	{
        if (_audioSource.clip == null)
        {
			_audioSource.clip = menuMusic[0];
		}

		    // Same selection as the game list: an unknown clip restarts at the first menu track.
		    int clipIndex = menuMusic.IndexOf(_audioSource.clip);
		    if(clipIndex == -1)
		    {
			    _audioSource.clip = menuMusic[0];
			    clipIndex = 0;
		    }

		    while(true)
		    {
			    StartCoroutine(FadeAudio(fadeTimeIn, Fade.In));
			    _audioSource.Play();
			    yield return new WaitForSeconds(_audioSource.clip.length - fadeTimeOut);
			    yield return StartCoroutine(FadeAudio(fadeTimeOut, Fade.Out));
			    yield return new WaitForSeconds(trackSwapDelay);
			    clipIndex = clipIndex + 1 < menuMusic.Count ? clipIndex + 1 : 0;
			    _audioSource.clip = menuMusic[clipIndex];
		    }
	}
	
	/// <summary>
	/// Stopping every coroutine also ends any fade in progress, leaving the volume wherever it was.
	/// </summary>
	public void StopMusic()
	{
		musicEnabled = false;
		_audioSource.Stop();
		StopAllCoroutines();
	}
	
	public enum Fade{In, Out}
	public IEnumerator FadeAudio (float timer, Fade fadeType)
    {
		// The fraction i advances by deltaTime/timer, and volume is interpolated between 0 and
		// 0.085. For a 4 s fade, step is 0.25, so i reaches 1 after about 4 s of frames.
		float start = fadeType == Fade.In ? 0.0f : maxVolume;
		float end = fadeType == Fade.In ? maxVolume : 0.0f;
		float i = 0.0f;
		float step = 1.0f/timer;
		while (i <= 1.0f)
		{
			i += step * Time.deltaTime;
			_audioSource.volume = Mathf.Lerp(start, end, i);
			yield return new WaitForSeconds(step * Time.deltaTime);
		}

	}
}
