/*
 * Shows timed image overlays for specific level and bundle pairs. DisplayTutorials starts one
 * coroutine per matching entry. Each coroutine loads the image, waits until the game's turn count
 * equals the entry's turn, and fades it in. It then keeps the image until about 9.8 s pass or the
 * turn count changes, and fades it out. OnGUI draws every active entry each frame, tinted with its
 * fading colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialHandler : MonoBehaviour
{
    private const string tutorialAssetPath = "Tutorials/";

    private const float fadeInTime = 0.5f;
    private const float fadeOutTime = 0.2f;

    private const float displayTime = 10f;

    private const float initialAlphaColour = 1.0f;

    List<Tutorial> tutorials;

    List<Tutorial> activeTutorials;
	
    void Awake()
    {
        // Disabling layout skips Unity's GUI layout pass; it is re-enabled only when a tutorial
        // matches.
        useGUILayout = false;
    }
	
	public TutorialHandler()
	{
		// Entries are level, bundle, screen rectangle, image name under Resources/Tutorials, and
		// trigger turn. The hint entry takes the turn-less constructor, so it triggers on turn 0.
		tutorials = new List<Tutorial>()
		{
		    new Tutorial(0, 0, GUICustomMethods.iOSAutoResizingRect(175,-25,370,160, Anchor.Centre), "SD_swipe",0),
		    new Tutorial(0, 0, GUICustomMethods.iOSAutoResizingRect(20,60,291,231), "SD_turnlimit",1),
		    new Tutorial(0, 0, GUICustomMethods.iOSAutoResizingRect(380,69,342,185, Anchor.TopRight), "SD_undo",2),
		    new Tutorial(0, 0, GUICustomMethods.iOSAutoResizingRect(275,95,257,275, Anchor.TopRight), "SD_replay",3),
		    new Tutorial(1, 0, GUICustomMethods.iOSAutoResizingRect(30,340,187,242, Anchor.BottomLeft), "SD_hint")
		};
		
		activeTutorials = new List<Tutorial>();
	}
    

    public void DisplayTutorials(int level, int bundle)
    {
        foreach (Tutorial tutorial in tutorials)
        {
            if(tutorial.level == level && tutorial.bundle == bundle)
            {
                useGUILayout = true;
                StartCoroutine(DisplayTutorial(tutorial));
            }
        }
    }

    IEnumerator DisplayTutorial(Tutorial tutorial)
    {
        tutorial.colour = Color.white;
        tutorial.colour.a = 0f;
        tutorial.texture = Resources.Load(tutorialAssetPath + tutorial.image) as Texture;

        // Added before the turn wait, so OnGUI draws it from now on, but at alpha 0 it stays
        // invisible until the fade-in.
        activeTutorials.Add(tutorial);
		while(GameManager.Instance.turns != tutorial.turn)
			yield return null;

        tutorial.time = Time.time;
        // The index is looked up by reference, and the fade and wait coroutines address the entry
        // through it.
        yield return StartCoroutine(FadeIn(activeTutorials.IndexOf(tutorial)));
	    StartCoroutine(Wait(activeTutorials.IndexOf(tutorial)));


    }

    IEnumerator Wait(int elementIndex)
    {
        float totalTime = 9.8f;
        // Ends after 9.8 s on screen or as soon as the turn count moves away from the trigger
        // turn.
        while (Time.time - activeTutorials[elementIndex].time < totalTime
            && GameManager.Instance.turns == activeTutorials[elementIndex].turn)
        {
            yield return null;
        }
        StartCoroutine(Fadeout(elementIndex));
    }

    IEnumerator Fadeout(int elementIndex)
    {
        float i = 0.0f;
        // Step 5 makes the fade take about 0.2 s. The entry remains in the active list at
        // near-zero alpha.
        float step = 5f;
        while (i <= 1.0f)
        {
            i += step * Time.deltaTime;
            Color colour = activeTutorials[elementIndex].colour;
            colour.a = 1.0f - i;
            activeTutorials[elementIndex].colour = colour;
            yield return new WaitForSeconds(step * Time.deltaTime);
        }
    }

    IEnumerator FadeIn(int elementIndex)
    {
        float i = 0.0f;
        // Step 2 makes the fade take about 0.5 s.
        float step = 2f;
        activeTutorials[elementIndex].colour.a = 0;
        while (i <= 1.0f)
        {
            i += step * Time.deltaTime;
            Color colour = activeTutorials[elementIndex].colour;
            colour.a = i;
            activeTutorials[elementIndex].colour = colour;
            yield return new WaitForSeconds(step * Time.deltaTime);
        }
    }

    void OnGUI()
    {
		
        // Nothing is drawn once the game is over, even for tutorials still mid-fade.
        if (activeTutorials.Count == 0 || GameManager.Instance.IsGameOver)
        {
            useGUILayout = false;
            return;
        }

        // A higher depth draws behind GUI scripts that use a lower depth.
        GUI.depth = 10;

        
        foreach (Tutorial tutorial in activeTutorials)
        {
            // The tint's alpha carries the fade, so each texture is drawn with its own
            // transparency.
            GUI.color = tutorial.colour;

            GUI.DrawTexture(tutorial.position, tutorial.texture);
        }

    }
}

/// <summary>
/// Holds one tutorial overlay. Level, bundle, position, image and turn are fixed at creation; time,
/// colour and texture are filled in when it is displayed.
/// </summary>
public class Tutorial
{
    public int level;
    public int bundle;
    public Rect position;
    public string image;
    public int turn;

    public float time;
    public Color colour;
    public Texture texture;

    /// <summary>
    /// Without a turn argument, the tutorial triggers on turn 0.
    /// </summary>
    public Tutorial(int level, int bundle, Rect position, string image)
    {
        this.level = level;
        this.bundle = bundle;
        this.position = position;
        this.image = image;
        turn = 0;
    }
    
	public Tutorial(int level, int bundle, Rect position, string image,int turn)
    {
        this.level = level;
        this.bundle = bundle;
		this.position = position;
        this.image = image;
		this.turn = turn;
    }
}
