/*
 * Runs the title screen as a small state machine driven from OnGUI, where two flags choose between
 * the main menu, the options screen with its two confirm dialogs, and the scrolling credits. Awake
 * converts 960x640 design coordinates into screen rects once through GUICustomMethods, picks fonts
 * for two exact screen widths, loads the sound and music toggles from the prefs store and starts
 * the store and social bindings. Start opens input one frame later, and OnGUI draws nothing before
 * that. Buttons write prefs and call the sound, music, loading and analytics singletons directly.
 * The Credits coroutine positions the credits screen by moving the shared scrollingCreditsRect
 * each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuGUI : MonoBehaviour {
	
	#region variables
	public GUISkin menu;
	
	public Texture hairyBall;
	public Texture grass;
	public Texture guiBackground;
	
	public Texture menuStalks;
	public Texture creditStalks;

	/// <summary>
	/// Set by the options button and cleared by back; it stays true while credits shows, so leaving
	/// credits returns to the options screen.
	/// </summary>
	private bool options;
	/// <summary>
	/// Set only from the options screen; OnGUI's final else branch draws the credits whenever this
	/// is true.
	/// </summary>
	private bool credits;
	/// <summary>
	/// While either warning flag is true, the options buttons and the back button are not drawn,
	/// and only the yes and no buttons of that dialog respond.
	/// </summary>
	private bool dataResetWarning;
	private bool hintResetWarning;
	/// <summary>
	/// The default of true is kept when the pref is missing; Awake then writes 1 so the stored
	/// value matches it.
	/// </summary>
	private bool sound = true;
	private bool music = true;
	
	
	/// <summary>
	/// False until Start has waited one frame; OnGUI returns early while it is false, so the first
	/// frame draws nothing and takes no clicks.
	/// </summary>
	private bool inputEnabled;
	
	//fonts
	public Font srf16;
	public Font srf28;
	
	public Font srf64;
	public Font srf112;
	
	//rects
	private Rect titleRect;
	/// <summary>
	/// Serves both as the backdrop label rect on the options screen and as the group origin for the
	/// credits text; the Credits coroutine changes only its y.
	/// </summary>
	private Rect scrollingCreditsRect;
	
	//buttons
	private Rect playButtonRect;
	private Rect optionButtonRect;
	private Rect twitterRect;
	private Rect fbRect;
	private Rect backRect;
	
	//options
	private Rect warningRect;
	private Rect warningYes;
	private Rect warningNo;
	
	private Rect creditsRect;
	private Rect resetRect;
	private Rect musicRect;
	private Rect soundRect;
	private Rect resetHintsRect;
	
	//graphics
	private Rect grassRect;
	
	private Rect menuStalksRect;
	private Rect creditStalksRect;
	private Rect guiBackgroundRect;
	
	//credits
	private Rect creditsTextRect;
	/// <summary>
	/// Entries starting with '*' are headings, which OnGUI draws with the '*' stripped, a double
	/// gap and a 2-pixel outline. Every entry must be non-empty because OnGUI reads its first
	/// character.
	/// </summary>
	private List<string> creditsText = new List<string>(){
		"*~ Executive Producer ~",
		"Alex Marlow",
		
		"*~ Game Design ~",
		"Alex Marlow",
		"Jordan Keane",
		"Morgan Hale",
		
		"*~ Programming ~",
		"Jordan Keane",
		"Morgan Hale",
		
		"*~ Artist ~",
		"Casey Wren",
		
		"*~ Character Design ~",
		"Riley Stroud",
		
		"*~ Audio Design ~",
		"Drew Fenwick",
		"Jamie Colby",
		
		"*~ Voicing ~",
		"Quinn Ashby",
		"Robin Dale",
		
		"*~ Font Design ~",
		"Sasha Orme",
	};
	
	/// <summary>
	/// Vertical step between credit lines, scaled by iOSAutoResizingInt: 68 becomes 34 at a screen
	/// width of 480, 136 at 2048, and stays 68 otherwise.
	/// </summary>
	private int creditsLineSpace;
	/// <summary>
	/// Scroll speed in pixels per second, scaled the same way (50, 200 or 100). It is also how far
	/// above the bottom edge each scroll run starts.
	/// </summary>
	private int creditsScrollRate;
	#endregion
	
	#region functions
	//on intialisation
	//we set some initial values
	void Awake () {
		// OnGUI uses only GUI calls with explicit rects, so the layout pass is switched off.
		useGUILayout = false;
		// Works on a copy of the skin so that the font changes below do not alter the shared skin
		// asset.
		menu = (GUISkin)Instantiate(menu);
		
		// The scale is 0.9 of the smaller of width/960 and height/640, and positions are measured
		// back from the anchor. At 960x640 the scale is 0.9, so Centre gives x = 480 - 445*0.9 =
		// 79.5 and y = 320 - 300*0.9 = 50.
		titleRect = GUICustomMethods.iOSAutoResizingRect(445, 300, 500, 392, Anchor.Centre);
		
		// A negative offset pushes the rect past the anchor line: with CentreBottom at 960x640, x
		// = 480 + 54 = 534, right of centre, and y = 640 - 532.8 = 107.2.
		playButtonRect = GUICustomMethods.iOSAutoResizingRect(-60, 592, 418, 398, Anchor.CentreBottom);
				
		optionButtonRect = GUICustomMethods.iOSAutoResizingRect(40, 220, 274, 228, Anchor.CentreBottom);
		twitterRect = GUICustomMethods.iOSAutoResizingRect(235, 205, 210, 178, Anchor.CentreBottom);
		fbRect = GUICustomMethods.iOSAutoResizingRect(470, 240, 223, 216, Anchor.CentreBottom);
		
		scrollingCreditsRect = GUICustomMethods.iOSAutoResizingRect(256, 0, 512, 2256, Anchor.CentreTop); // 68 * (32x2 + 1x18) + 68x2 (to make up padding highlighted in photoshop 68x33 rect)
		// Only its size matters here; OnGUI copies this rect and steps its y for each credits line
		// inside the group.
		creditsTextRect = GUICustomMethods.iOSAutoResizingRect(0, 0, 512, 68, Anchor.TopLeft);

		// BottomLeft puts the top edge 148 scaled units above the bottom, so the 128-unit height
		// leaves a 20-unit gap below the button.
		backRect = GUICustomMethods.iOSAutoResizingRect(20, 148, 128, 128, Anchor.BottomLeft);
		
		//options
		creditsRect = GUICustomMethods.iOSAutoResizingRect(100, 50, 320, 128);
		// These three use the TopLeft overload, so they are plain scaled offsets from the screen's
		// top-left corner.
		resetRect = GUICustomMethods.iOSAutoResizingRect(100, 200, 320, 128);
		resetHintsRect = GUICustomMethods.iOSAutoResizingRect(100, 350, 320, 128);
		
		musicRect = GUICustomMethods.iOSAutoResizingRect(610, 460, 288, 256, Anchor.BottomLeft);
		soundRect = GUICustomMethods.iOSAutoResizingRect(450, 272, 256, 256, Anchor.BottomLeft);
		
		grassRect = GUICustomMethods.iOSAutoResizingRect(650, 580, 1600, 580, Anchor.CentreBottom);
		
		menuStalksRect = GUICustomMethods.iOSAutoResizingRect(432, 272, 895, 273, Anchor.CentreBottom);
		creditStalksRect = GUICustomMethods.iOSAutoResizingRect(500, 272, 381, 272, Anchor.BottomLeft);
				
		warningRect = GUICustomMethods.iOSAutoResizingRect(160, 360, 400, 512, Anchor.Centre);
		// Yes and no share the warning panel's Centre anchor; a negative y offset places them
		// below the screen centre.
		warningYes = GUICustomMethods.iOSAutoResizingRect(295, -140, 304, 128, Anchor.Centre);
		warningNo = GUICustomMethods.iOSAutoResizingRect(-48, -140, 304, 128, Anchor.Centre);
		
		guiBackgroundRect = GUICustomMethods.iOSAutoResizingRect(440, 300, 767, 400, Anchor.Centre);
		
		creditsLineSpace = GUICustomMethods.iOSAutoResizingInt(68);
		creditsScrollRate = GUICustomMethods.iOSAutoResizingInt(100);
		
		//fonts for iOS only
		if( Screen.width == 480 ) {
			// customStyles[0] is the credits text style, so it gets the larger font of each pair.
			// Other widths keep the skin's own fonts.
			menu.font = srf16;
			menu.customStyles[0].font = srf28;
		}
		if( Screen.width == 2048 ) {
			menu.font = srf64;
			menu.customStyles[0].font = srf112;
		}
		
		// Any stored value other than 0 counts as on.
		if( P31Prefs.HasKey( "Sound" ) ) {
			if( P31Prefs.getInt( "Sound" ) == 0 ) {
				sound = false;
			} else {
				sound = true;
			}
		} else {
			// A missing key is written as 1 so that later reads find it, while the field keeps its
			// default of true.
			P31Prefs.setInt( "Sound", 1 );
		}
		
		if( P31Prefs.HasKey( "Music" ) ) {
			if( P31Prefs.getInt( "Music" ) == 0 ) {
				music = false;
			} else {
				music = true;
			}
		} else {
			P31Prefs.setInt( "Music", 1 );
		}
		
		//in-app billing public key
		StoreKitBinding.initIAB( "YOUR_IN_APP_BILLING_PUBLIC_KEY" );
		
		FacebookAndroid.init(true);
		TwitterAndroid.init( Encoding.DecryptToken( "==QSmRXZ59WOmd2ModnT25WQ1RkMJ9UQ" ), Encoding.DecryptToken( "==wVod3Y1B3NRZUNuNlQDdXWwlHMnlEUwJmNsZFWEtmaMpXO0lWbYFWZalUU" ) );

	}
	
	IEnumerator Start () {
		// Waits one frame before accepting any input.
		yield return null;
		
		inputEnabled = true;
		Resources.UnloadUnusedAssets();
	}

	//we have our OnGUI sectioned off dependent on what part of the menu we are viewing
	//inputEnabled is to make sure that the user can not spam click the buttons
	void OnGUI () {
		if(!inputEnabled)
			return;
		
		GUI.skin = menu;
		GUI.depth = 0;
		
		
		//the default menu
		if(!options && !credits){
			GUI.DrawTexture(titleRect, hairyBall);
			
			//GRASS IS IN CLOSE TO THE BOTTOM OF THE OPTION AND CREDITS SCREEN,
			//IF THIS IS DRAWN BEFORE THE MENU, THE HAIRYBALL WILL BE COVERED IN
			//TALL BITS OF GRASS, AND WORTHY OF A CIRCLE OF SHAME O.O
			GUI.DrawTexture(menuStalksRect, menuStalks);
			
			//play button - loads the bundle select screen
			if(GUI.Button(playButtonRect, "", menu.customStyles[5]) && !options){
				print("Button pressed");
				// Shows the loading screen before starting the asynchronous load of the bundle
				// select scene.
				LoadingHandler.instance.StartLoadingScreen();
				Application.LoadLevelAsync("BundleSelect");
				
				SoundManager.instance.PlayOneShot("HUI_ButtonPlay");				
			}
			//options button - since we only have three buttons on the main menu (Play, About, Exit) the separate into options and credits
			//feels needless and eats up real estate on the menu
			if(GUI.Button(optionButtonRect, "", menu.customStyles[6]) && !options){
				print("About button pressed");
				// Switches the next OnGUI pass to the options branch.
				options = true;
				
				SoundManager.instance.PlayOneShot("HUI_Button1");
			}
			
			//facebook button
			if(GUI.Button(fbRect, "", menu.customStyles[8]) && !options && inputEnabled){
				FlurryBinding.logEvent("Accessed Facebook page", false);
				Application.OpenURL("http://www.facebook.com/examplegamepage");
				
				SoundManager.instance.PlayOneShot("HUI_Button1");
			}
			
			//twitter button
			if(GUI.Button(twitterRect, "", menu.customStyles[7]) && !options && inputEnabled){
				FlurryBinding.logEvent("Accessed Twitter page", false);
				Application.OpenURL("https://twitter.com/#!/ExampleGamePage");
				
				SoundManager.instance.PlayOneShot("HUI_Button1");
			}
		}
		//options menu  default screen
		else if( options && !credits ) {
			
			GUI.DrawTexture(grassRect, grass);
			
			// An empty label draws only the background of that custom style over the credits rect.
			GUI.Label(scrollingCreditsRect, "", menu.customStyles[1]);
			
			if( !dataResetWarning && !hintResetWarning ) {
				GUI.DrawTexture(creditStalksRect, creditStalks);

				//sound and music buttons
				if( sound ) {
					// The on and off states use different styles (15 and 13 for sound, 14 and 12
					// for music) but run the same toggle. Each flips the flag, stores 1 or 0 under
					// the key Awake reads, then tells the manager, and the new style shows on the
					// next pass.
					if(GUI.Button(soundRect, "", menu.customStyles[15]) && !dataResetWarning && !hintResetWarning){
						
						sound = !sound;
						if( sound ) {
							P31Prefs.setInt( "Sound", 1 );
							
							SoundManager.instance.SetSoundsOn( true );
						} else {
							P31Prefs.setInt( "Sound", 0 );
							
							SoundManager.instance.SetSoundsOn( false );
						}
						
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
				} else {
					if(GUI.Button(soundRect, "", menu.customStyles[13]) && !dataResetWarning && !hintResetWarning){
						
						sound = !sound;
						if( sound ) {
							P31Prefs.setInt( "Sound", 1 );
							
							SoundManager.instance.SetSoundsOn( true );
						} else {
							P31Prefs.setInt( "Sound", 0 );
							
							SoundManager.instance.SetSoundsOn( false );
						}
						
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
					
				}
				if( music ) {
					if(GUI.Button(musicRect, "", menu.customStyles[14]) && !dataResetWarning && !hintResetWarning){
						
						music = !music;
						if( music ) {
							P31Prefs.setInt( "Music", 1 );
							
							MusicManager.instance.StartMusic();
						} else {
							P31Prefs.setInt( "Music", 0 );
							
							MusicManager.instance.StopMusic();
						}
						
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
				} else {
					if(GUI.Button(musicRect, "", menu.customStyles[12]) && !dataResetWarning && !hintResetWarning){
						
						music = !music;
						if( music ) {
							P31Prefs.setInt( "Music", 1 );
							
							MusicManager.instance.StartMusic();
						} else {
							P31Prefs.setInt( "Music", 0 );
							
							MusicManager.instance.StopMusic();
						}
						
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
				}
				
				//credits button
				if(GUI.Button(creditsRect, "", menu.customStyles[10]) && !dataResetWarning && !hintResetWarning){
					FlurryBinding.logEvent("Accessed credits", false);
					
					// Credits only becomes true here, so options stays true underneath it.
					credits = true;
					
					SoundManager.instance.PlayOneShot("HUI_Button1");
					// Starts the scroll; the back button on the credits screen stops it with
					// StopAllCoroutines.
					StartCoroutine(Credits());
				}
				
				//reset button
				if(GUI.Button(resetRect, "", menu.customStyles[11]) && !dataResetWarning && !hintResetWarning){
					// Opens the data reset dialog; the options buttons disappear from the next
					// OnGUI pass.
					dataResetWarning = true;
					
					SoundManager.instance.PlayOneShot("HUI_Button1");
				}
				
				//reset hints button
				if(GUI.Button(resetHintsRect, "", menu.customStyles[16]) && !dataResetWarning && !hintResetWarning){
					
					SoundManager.instance.PlayOneShot("HUI_Button1");
					hintResetWarning = true;
				}
			}
			
			//reset data warning screen
			if(dataResetWarning){
				GUI.DrawTexture(guiBackgroundRect, guiBackground);
				
				GUI.Label(warningRect, "Warning this will delete all saved data and restore default settings (including all iCloud data)!" +
				          "\n\nDo you wish to proceed?",
				          menu.customStyles[2]);
				
				
				if(GUI.Button(warningYes, "", menu.customStyles[17])){
					FlurryBinding.logEvent("Reset data", false);
					
					// Removes the unlock record for each bundle index from 0 to totalBundles - 1,
					// along with the hint press and undo counts.
					for(int i = 0; i < GameVariables.totalBundles; i++){
						P31Prefs.removeObjectForKey(string.Format("LevelsUnlocked{0}",i));
						
						P31Prefs.removeObjectForKey("HintPressCount");
						P31Prefs.removeObjectForKey("UndoCount");
					}
					
					// Writes false rather than removing the key, so every bundle and level pair
					// ends up with an explicit false perfect flag; 3 bundles of 20 levels would
					// write 60 keys.
					for( int i = 0; i < GameVariables.totalBundles; i++ ) {
						for( int j = 0; j < GameVariables.totalLevels; j++ ) {
							P31Prefs.setBool( string.Format( "B{0} L{1} Perfect", i, j ), false );
						}
					}
					
					dataResetWarning = false;
					// The reset turns sound and music back on in the prefs, the toggles and the
					// managers, as the default of 1 for missing prefs does.
					P31Prefs.setInt( "Sound", 1 );
					P31Prefs.setInt( "Music", 1 );
					sound = true;
					music = true;
					SoundManager.instance.SetSoundsOn( true );
					MusicManager.instance.StartMusic();
					SoundManager.instance.PlayOneShot("HUI_ButtonStartOver");
				}
				if( GUI.Button( warningNo, "", menu.customStyles[18] ) ) {
					
					dataResetWarning = false;
					
					SoundManager.instance.PlayOneShot("HUI_Button1");
				}
			}
			
			//reset hint warning screen
			if(hintResetWarning){
				GUI.DrawTexture(guiBackgroundRect, guiBackground);
				
				GUI.Label(warningRect, "Are you sure you wish to remove all hints? This action can not be reverted." +
				          "\n\nDo you wish to proceed?",
				          menu.customStyles[2]);

				
				if(GUI.Button(warningYes, "", menu.customStyles[17])){
					
					SoundManager.instance.PlayOneShot("HUI_ButtonStartOver");
					FlurryBinding.logEvent("Reset hints", false);
					// Sets the hints flag of each bundle and level pair to 0. Unlike the data
					// reset, it leaves sound, music and the other prefs untouched.
					for(int i = 0; i < GameVariables.totalBundles; i++){
						for(int j = 0; j < GameVariables.totalLevels; j++){
							P31Prefs.setInt(string.Format("B{0}L{1}HintsEnabled",i,j), 0);
						}
					}
					
					hintResetWarning = false;
				}
				if( GUI.Button( warningNo, "", menu.customStyles[18] ) ) {
					
					hintResetWarning = false;
					
					SoundManager.instance.PlayOneShot("HUI_Button1");
				}
			}
			
			//back button
			//heh, back. Clever English wot wot
			if(!dataResetWarning && !hintResetWarning && GUI.Button(backRect, "", menu.customStyles[9])){
				options = false;
				
				SoundManager.instance.PlayOneShot("HUI_Button1");
			}
		}
		//credits menu
		else {
			
			// Coordinates inside the group are relative to scrollingCreditsRect and clipped to it,
			// so moving its y scrolls every line at once.
			GUI.BeginGroup(scrollingCreditsRect);
			
			// Taking a fresh copy on each call lays the lines out again from the top of the group.
			Rect tempRect = creditsTextRect;
			foreach(string text in creditsText){
				// A heading moves down two steps and a name one step. With a step of 68, the first
				// heading sits at y = 136 and the name after it at 204.
				if(text[0] == '*'){
					tempRect.y += creditsLineSpace*2;
					
					//null set
					string roleString = "";
					
					//use the text variable
					//create a new string 'roleString' concatenates all chars
					//excluding '*' into the string constructor.
					roleString = text.Trim(new char[] {'*'});
					
					//draw label at tempRect
					GUICustomMethods.OutlineLabel(tempRect, roleString, menu.customStyles[0], 2);
				}
				else{
					tempRect.y += creditsLineSpace;
					
					// Names get a 1-pixel black outline and the style's own text colour through
					// the overload chain.
					GUICustomMethods.OutlineLabel(tempRect, text, menu.customStyles[0]);
				}
			}
			
			GUI.EndGroup();
			
			// Drawn after the group so that the grass covers the credits text where the two
			// overlap.
			GUI.DrawTexture(grassRect, grass);
			
			if(GUI.Button(backRect, "", menu.customStyles[9]) && !dataResetWarning){
				credits = false;
				
				SoundManager.instance.PlayOneShot("HUI_Button1");
				// Stops the Credits coroutine, which would otherwise keep restarting itself.
				StopAllCoroutines();
			}
		}
	}
	
	//scroll one way at a set rate
	IEnumerator Credits(){
		
		// Each run begins with the top of the credits creditsScrollRate pixels above the bottom
		// edge of the screen.
		scrollingCreditsRect.y = Screen.height - creditsScrollRate;

		
		// The run ends once the top has moved this far above the screen. With 21 entries and a
		// step of 68, that is 68 * 21 * 1.5 = 2142 pixels.
		float scrollingLength = creditsLineSpace * creditsText.Count * 1.5f;
		while(credits && scrollingCreditsRect.y > -scrollingLength){
			// Moves up creditsScrollRate pixels per second, whatever the frame rate.
			scrollingCreditsRect.y -= Time.deltaTime * creditsScrollRate;
			
			yield return null;
		}
		
		yield return null;
		// Waits one frame and then starts a new run from the bottom, so the credits keep looping
		// until the coroutine is stopped.
		StartCoroutine(Credits());
	}
	#endregion
	
}
