/*
 * Drives a level-select screen with two views: a swipeable carousel of level packs and a grid of
 * levels for the chosen pack, switched by the displayBundles flag. Awake scales every layout size
 * by the auto-resizing ratio, picks which pack starts centred and places each pack card. Update
 * turns horizontal drags into changes of slideAmount and tweens each card toward the slot for its
 * distance from that centre. OnGUI draws the cards, dots and labels or, after LoadBundle, the
 * level grid. Progress comes from P31Prefs keys per pack, and the chosen pack travels between
 * scenes in GameVariables.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectGUI : MonoBehaviour
{
	/// <summary>
	/// Per-pack display settings; the list is indexed by display order, so entry i supplies the
	/// name, colour and icons for carousel slot i, while bundle holds the pack id used in prefs
	/// keys and skin style names.
	/// </summary>
	[System.Serializable]
	public class BundleData
	{
		public int bundle;
		public string name;
		public Texture2D levelIcon;
		public Texture2D levelLockedIcon;
		public Texture2D levelPerfectImage;
		public Color textColor;
	}
	/// <summary>
	/// True shows the pack carousel, false the level grid of GameVariables.bundle; Awake takes its
	/// start value from GameVariables.displayBundles.
	/// </summary>
	bool displayBundles = true;
	public List<BundleData> bundleData = new List<BundleData>();
	public GUISkin gui_skin;
	public Texture2D dotEmpty;
	public Texture2D dotFilled;
	int numberOfBundles;
	Rect backRect;
	/// <summary>
	/// Parallel arrays with one entry per pack in display order: rectCorners and rectSizes hold the
	/// tweened position and size, rebuilt into bundleRects each frame.
	/// </summary>
	Rect[] bundleRects;
	Vector2[] rectCorners;
	Vector2[] rectSizes;
	Rect[] dotRects;
	/// <summary>
	/// slideAmount is the display index of the centred pack; currSlideValue records it at each
	/// press, so a drag can move the carousel at most one step per press.
	/// </summary>
	int slideAmount, currSlideValue;
	Vector3 initialMousePosition, mouseMove;
	float levelXOffset, levelYOffset;
	Rect levelCompletion, bundleLabel;
	public Font srf24, srf28, srf96, srf112;
	float backWidth = 128, backHeight = 128, backOffsetX = 20f, backOffsetY = -20f;
	float bundleWidth = 512, bundleHeight = 480f, tweenSpeed = 3f, dotSize = 32f;
	float perfectSizeX = 138, perfectSizeY = 128, perfectOffsetY = 36, perfectOffsetX = 3;
	float scale;
	float levelSizeX = 138, levelSizeY = 165, levelYStep = 135;
	int levelsPerRow = 6, levelsPerColumn = 4;
	float dotOffset = 32f, labelOffset = -18f;
	int unlockedLevels;
	/// <summary>
	/// scaleLevel of -1 means no level is drawn enlarged; levelCompleteValue is the percentage
	/// shown under the centred pack.
	/// </summary>
	int scaleLevel = -1, levelCompleteValue;
	void Awake()
	{
		useGUILayout = false;
		// Half the screen height as orthographic size makes one world unit match one pixel.
		Camera.main.orthographicSize = Screen.height * 0.5f;
		// Works on a clone so the skin asset itself is not altered at runtime.
		gui_skin = (GUISkin)GameObject.Instantiate(gui_skin);
		displayBundles = GameVariables.displayBundles;
		numberOfBundles = GameVariables.totalBundles;
		bundleLabel = GUICustomMethods.iOSAutoResizingRect(200, 310, 400, 100, Anchor.Centre);
		levelCompletion = GUICustomMethods.iOSAutoResizingRect(200, -210, 400, 100, Anchor.Centre);

		// Each pixel size below is multiplied by the same ratio so the layout keeps its
		// proportions at other resolutions; the grid offsets computed next depend on these scaled
		// values.
		float iOSRatio = GUICustomMethods.autoResizingFloat();
		bundleWidth *= iOSRatio;
		bundleHeight *= iOSRatio;
		backHeight *= iOSRatio;
		backWidth *= iOSRatio;
		backOffsetX *= iOSRatio;
		backOffsetY *= iOSRatio;
		levelSizeX *= iOSRatio;
		levelSizeY *= iOSRatio;
		levelYStep *= iOSRatio;
		dotOffset *= iOSRatio;
		dotSize *= iOSRatio;
		labelOffset *= iOSRatio;
		perfectSizeX *= iOSRatio;
		perfectSizeY *= iOSRatio;
		perfectOffsetY *= iOSRatio;
		perfectOffsetX *= iOSRatio;

		// Centres the 6 by 4 grid: at ratio 1 on a 768-pixel-high screen, 768 - 135 * 4 = 228,
		// giving a 114-pixel top margin.
		levelYOffset = (Screen.height - (levelYStep * levelsPerColumn)) * 0.5f;
		levelXOffset = (Screen.width - (levelSizeX * levelsPerRow)) * 0.5f;

		// On the first visit, start on the first pack in display order whose LevelsUnlocked count
		// is at most totalLevels; if none stops the loop, the last pack is used since the loop
		// ends at totalBundles - 1. Later visits reopen on the pack stored in
		// GameVariables.bundle.
		if (GameVariables.isFirstLoadLevelSelection)
		{
			int displayBundleLevel = 0;
			for (; displayBundleLevel < GameVariables.totalBundles - 1; displayBundleLevel++)
			{
				if (P31Prefs.getInt(string.Format("LevelsUnlocked{0}", GameVariables.orderToBundle[displayBundleLevel])) <= GameVariables.totalLevels)
					break;
			}
			GameVariables.bundle = GameVariables.orderToBundle[displayBundleLevel];
			currSlideValue = slideAmount = displayBundleLevel;
			GameVariables.isFirstLoadLevelSelection = false;
		}
		else
			currSlideValue = slideAmount = GameVariables.bundleToOrder[GameVariables.bundle];
		
		UpdateLevelComplete(GameVariables.bundle);

		backRect = new Rect(backOffsetX, Screen.height - backHeight + backOffsetY, backWidth, backHeight);
		bundleRects = new Rect[numberOfBundles];
		rectCorners = new Vector2[numberOfBundles];
		rectSizes = new Vector2[numberOfBundles];
		dotRects = new Rect[numberOfBundles];

		// Initial placement without tweening: the centred pack at full size, its neighbours at
		// half size near 20% of the height, and the rest parked off screen with zero size.
		for (int i = 0; i < numberOfBundles; i++)
		{
			if (i == slideAmount)
			{
				bundleRects[i] = new Rect(Screen.width * 0.5f - bundleWidth * 0.5f, Screen.height * 0.5f - bundleHeight * 0.5f, 
											bundleWidth, bundleHeight);
				rectCorners[i] = new Vector2(Screen.width * 0.5f - bundleWidth * 0.5f, Screen.height * 0.5f - bundleHeight * 0.5f);
				rectSizes[i] = new Vector2(bundleWidth, bundleHeight);
			}
			else if (i == slideAmount + 1)
			{
				bundleRects[i] = new Rect(Screen.width - (bundleWidth * 0.25f), Screen.height * 0.2f, bundleWidth * 0.5f, bundleHeight * 0.5f);
				rectCorners[i] = new Vector2(Screen.width - (bundleWidth * 0.35f), Screen.height * 0.2f);
				rectSizes[i] = new Vector2(bundleWidth * 0.5f, bundleHeight * 0.5f);
			}
			else if (i > slideAmount + 1)
			{
				bundleRects[i] = new Rect(Screen.width + 128, 0, 0, 0);
				rectCorners[i] = new Vector2(Screen.width + 128, 0);
				rectSizes[i] = new Vector2(0, 0);
			}
			else if (i == slideAmount - 1)
			{
				bundleRects[i] = new Rect(-bundleWidth * 0.25f, Screen.height * 0.2f, bundleWidth * 0.5f, 
											bundleHeight * 0.5f);
				rectCorners[i] = new Vector2(-(bundleWidth * 0.15f), Screen.height * 0.2f);
				rectSizes[i] = new Vector2(bundleWidth * 0.5f, bundleHeight * 0.5f);
			}
			else if (i < slideAmount - 1)
			{
				bundleRects[i] = new Rect(-256, 0, 0, 0);
				rectCorners[i] = new Vector2(-256, 0);
				rectSizes[i] = new Vector2(0, 0);
			}
			// Dots form a centred row: with 4 packs and dotSize 32 the first starts 64 pixels left
			// of centre and each next one sits 32 further right.
			dotRects[i] = new Rect(Screen.width * 0.5f - numberOfBundles * dotSize * 0.5f + dotSize * i, 
			                       Screen.height - dotOffset, dotSize, dotSize);
		}
	}
	void Start()
	{
		// Frees assets left over from the previous scene.
		Resources.UnloadUnusedAssets();
		StartCoroutine(Polling());
	}
	/// <summary>
	/// Re-reads the current pack's unlocked count once a second by starting a fresh copy of itself
	/// after each wait; DrawLevels uses that count to decide which levels are locked.
	/// </summary>
	IEnumerator Polling()
	{
		unlockedLevels = P31Prefs.getInt(string.Format("LevelsUnlocked{0}", GameVariables.bundle));
		yield return new WaitForSeconds(1f);
		StartCoroutine(Polling());
	}
	/// <summary>
	/// Completion counts each unlocked level past the first and each perfect level as one point out
	/// of 2 × totalLevels. E.g. with 20 levels, LevelsUnlocked 11 and 5 perfects: (10 + 5) / 40 ×
	/// 100 = 37.5, truncated to 37. A stored 0 gives a negative value, which the Max clamps to 0.
	/// </summary>
	void UpdateLevelComplete(int bundle)
	{
		int totalPerfects = 0;
		for (int level = 0; level < GameVariables.totalLevels; level++)
		{
			if (P31Prefs.getBool(string.Format("B{0} L{1} Perfect",bundle,level)))
				totalPerfects++;
		}
		levelCompleteValue = (int)(((P31Prefs.getInt(string.Format("LevelsUnlocked{0}",bundle)) - 1) + totalPerfects) 
		                           / (GameVariables.totalLevels * 2f) * 100);
		levelCompleteValue = Mathf.Max(0, levelCompleteValue);
	}
	void Update()
	{
		if (displayBundles)
		{
			// Each press re-anchors the drag and re-arms one slide step.
			if (Input.GetMouseButtonDown(0))
			{
				initialMousePosition = Input.mousePosition;
				currSlideValue = slideAmount;
			}
			// After a step slideAmount no longer equals currSlideValue, so the rest of that press
			// cannot slide again.
			if (Input.GetMouseButton(0) && currSlideValue == slideAmount)
			{
				mouseMove = Input.mousePosition - initialMousePosition;
				// A drag of more than 100 pixels left moves to the next pack unless already on the
				// last, and the percentage is recomputed for the pack now centred.
				if (mouseMove.x < -100f && slideAmount < numberOfBundles - 1)
				{
					slideAmount += 1;
					initialMousePosition = Input.mousePosition;
					UpdateLevelComplete(GameVariables.orderToBundle[slideAmount]);
				}

				else if (mouseMove.x > 100f)
				{
					// The anchor resets even on the first pack, so a held drag there must travel
					// another 100 pixels before this branch fires again.
					if (slideAmount > 0)
					{
						slideAmount -= 1;
						UpdateLevelComplete(GameVariables.orderToBundle[slideAmount]);
					}

					initialMousePosition = Input.mousePosition;
				}
			}
			// Clearing the drag on the next press lets that tap on a pack count as a click, while
			// the release of a swipe still sees how far it moved.
			if (Input.GetMouseButtonDown(0))
				mouseMove = Vector3.zero;
		}
		// Runs in both views so cards keep easing toward their slots; each card's target depends
		// only on its offset from slideAmount.
		for (int i = 0; i < numberOfBundles; i++)
		{
			if (i == slideAmount)
			{
				rectCorners[i] = iTween.Vector2Update(rectCorners[i], new Vector2(Screen.width * 0.5f - bundleWidth * 0.5f, 
				                                                            Screen.height * 0.5f - bundleHeight * 0.5f), tweenSpeed);
				rectSizes[i] = iTween.Vector2Update(rectSizes[i], new Vector2(bundleWidth, bundleHeight), tweenSpeed);
			}
			if (i == slideAmount - 1)
			{
				rectCorners[i] = iTween.Vector2Update(rectCorners[i], 
				                                      new Vector2(-(bundleWidth * 0.15f), Screen.height * 0.2f), tweenSpeed);
				rectSizes[i] = iTween.Vector2Update(rectSizes[i], new Vector2(bundleWidth * 0.5f, bundleHeight * 0.5f), tweenSpeed);
			}
			if (i == slideAmount + 1)
			{
				rectCorners[i] = iTween.Vector2Update(rectCorners[i], new Vector2(Screen.width - (bundleWidth * 0.35f), 
				                                                                  Screen.height * 0.2f), tweenSpeed);
				rectSizes[i] = iTween.Vector2Update(rectSizes[i], new Vector2(bundleWidth * 0.5f, bundleHeight * 0.5f), tweenSpeed);
			}
			if (i < slideAmount - 1)
			{
				rectCorners[i] = iTween.Vector2Update(rectCorners[i], new Vector2(-256, 0), tweenSpeed);
				rectSizes[i] = iTween.Vector2Update(rectSizes[i], new Vector2(0, 0), tweenSpeed);
			}
			else if (i > slideAmount + 1)
			{
				rectCorners[i] = iTween.Vector2Update(rectCorners[i], new Vector2(Screen.width + 256, 0), tweenSpeed);
				rectSizes[i] = iTween.Vector2Update(rectSizes[i], new Vector2(0, 0), tweenSpeed);
			}
			bundleRects[i] = new Rect(rectCorners[i].x, rectCorners[i].y, rectSizes[i].x, rectSizes[i].y);
		}
	}
	void OnGUI()
	{
		GUI.skin = gui_skin;

		// From the carousel the back button loads the main menu; from the level grid it returns to
		// the carousel. Using the event stops the same click reaching buttons drawn after it this
		// frame.
		if (GUI.Button(backRect, string.Empty))
		{
			if (displayBundles)
			{
				LoadingHandler.instance.StartLoadingScreen();
				Application.LoadLevelAsync("MainMenu");
			}
			else
			{
				GameVariables.displayBundles = true;
				displayBundles = true;
			}
			SoundManager.instance.PlayOneShot("HUI_Button1");
			Event.current.Use();
		}
		if (displayBundles)
		{
			for (int i = 0; i < numberOfBundles; i++)
			{
				// A release counts as choosing a pack only if the drag moved under 10 pixels, so
				// ending a swipe over a card does not open it.
				if (GUI.Button(bundleRects[i], string.Empty, gui_skin.GetStyle("Bundle " + bundleData[i].bundle)) 
				    && Mathf.Abs(mouseMove.x) < 10f)
				{
					LoadBundle(bundleData[i].bundle);
					SoundManager.instance.PlayOneShot("HUI_ButtonStageSelect");
				}
				// Only the centred pack gets a filled dot plus its name and completion labels.
				if (i == slideAmount)
				{
					GUI.Label(dotRects[i], dotFilled);
					GUICustomMethods.OutlineLabel(bundleLabel, bundleData[i].name, gui_skin.customStyles[7], bundleData[i].textColor,
					                              Color.white, 1);
					GUICustomMethods.OutlineLabel(levelCompletion, levelCompleteValue + "% Complete", gui_skin.customStyles[7], 
					                              bundleData[i].textColor,Color.white,1);
				}
				else
					GUI.Label(dotRects[i], dotEmpty);
			}
		}
		else
		{
			DrawLevels();
		}
	}
	Rect ScaleRect(Rect rect, float scale)
	{
		return ScaleRect(rect, scale, 0.0f, 0.0f);

	}

	/// <summary>
	/// Grows a rect by scale times its size while keeping it centred, then shifts it up and left by
	/// the offsets times scale. E.g. width 138 at scale 0.25 grows by 34.5 to 172.5 and x moves
	/// left by 17.25.
	/// </summary>
	Rect ScaleRect(Rect rect, float scale, float offsetX, float offsetY)
	{    
		float widthIncrease = rect.width * scale;
		float heightIncrease = rect.height * scale;
		
		offsetX *= scale;
		offsetY *= scale;
		
		rect.width += widthIncrease;
		rect.height += heightIncrease;
		
		rect.x -= ((widthIncrease / 2) + offsetX);
		rect.y -= ((heightIncrease / 2) + offsetY);
		
		return rect;
	}
	/// <summary>
	/// Marks one level to be drawn a quarter larger, with the larger label style.
	/// </summary>
	void ScaleLevel(int level)
	{
		scaleLevel = level;
		scale = 0.25f;
	}
	/// <summary>
	/// Switches to the level grid for the given pack id, reading its unlocked count at once rather
	/// than waiting for Polling.
	/// </summary>
	void LoadBundle(int bundle)
	{
		Debug.Log("Sam : Load bundle " + bundle);
		GameVariables.bundle = bundle;
		GameBoard.Instance.Initialise();
		unlockedLevels = P31Prefs.getInt(string.Format("LevelsUnlocked{0}",GameVariables.bundle));
		displayBundles = false;
	}
	void DrawLevels()
	{
		// The loop count comes from GameBoard after LoadBundle initialised it; bd is found through
		// bundleToOrder because bundleData is kept in display order.
		int cols = GameBoard.Instance.TotalSavedGameBoards;
		BundleData bd = bundleData[GameVariables.bundleToOrder[GameVariables.bundle]];
		//Draw levels
		int row = 0;
		int col = 0;
		// Levels fill rows of levelsPerRow from left to right; a level is drawn unlocked when its
		// index is below unlockedLevels, and level 0 always is.
		for (int i = 0; i < cols; i++)
		{
			//Handle level positions
			Rect rect = new Rect(col * levelSizeX + levelXOffset, row * levelYStep + levelYOffset, levelSizeX, levelSizeY);
			//If level is scaled, reposistion the level button for scaling
			if (scaleLevel == i)
			{
				rect = ScaleRect(rect, scale);
			}
			//If the level is unlocked
			if (i < unlockedLevels || i == 0)
			{
				//Check for perfect
				if (P31Prefs.getBool(string.Format("B{0} L{1} Perfect", GameVariables.bundle, i)))
				{
					//Draw Perfect
					Rect perfectRect = new Rect(col * levelSizeX + levelXOffset - perfectOffsetX, row * levelYStep + levelYOffset - perfectOffsetY, perfectSizeX, perfectSizeY);
					// The perfect image has its own offsets, so when enlarged it passes them to
					// ScaleRect to stay aligned with the enlarged icon.
					if (scaleLevel == i)
					{
						perfectRect = ScaleRect(perfectRect, scale, perfectOffsetX, perfectOffsetY);
					}
					GUI.DrawTexture(perfectRect, bd.levelPerfectImage);
				} //Levels icon
				GUI.DrawTexture(rect, bd.levelIcon);
				//Create the button
				rect.height *= 0.75f;
				// The button covers only the top three quarters of the icon; a click enlarges the
				// level, stores it as GameVariables.level and loads the Sliders scene.
				if (GUI.Button(rect, string.Empty, gui_skin.customStyles[6]))
				{
					ScaleLevel(i);
					GameVariables.level = i;
					LoadingHandler.instance.StartLoadingScreen();
					Application.LoadLevelAsync("Sliders");

					SoundManager.instance.PlayOneShot("HUI_ButtonLevelSelect");
				}
				//Number Label
				Rect labelRect = rect;
				// The number sits labelOffset pixels from the shortened button rect, and the
				// enlarged level uses the larger style 7.
				labelRect.y += labelOffset;
				GUIStyle style = scaleLevel == i ? gui_skin.customStyles[7] : gui_skin.customStyles[6];
				GUICustomMethods.OutlineLabel(labelRect, (i + 1).ToString(), style, 
				                              bd.textColor, Color.white, 2);
			}
			else //Locked level
			{
				//Level Locked icon
				GUI.DrawTexture(rect, bd.levelLockedIcon);
				//Locked Button
				if (GUI.Button(rect, string.Empty, gui_skin.customStyles[6]))
					SoundManager.instance.PlayOneShot("HUI_Button4");
			}
			// Wraps to a new row after levelsPerRow columns.
			col += 1;
			if (col >= levelsPerRow)
			{
				row += 1;
				col = 0;
			}
			// On the fourth row (row 3) the first column is skipped, so that row starts one slot
			// in.
			if (row == 3 && col < 1)
				col = 1;
		}
	}
}
