/*
 * Runs one level scene in one of two modes chosen by the static mode field. In play mode a
 * self-restarting Play coroutine waits for a press on a usable piece and turns the drag into one
 * of four directions. It asks GameBoard for the path, highlights it, and on release runs the move,
 * records an undo sequence and counts the turn. In edit mode a self-restarting Edit coroutine
 * places, clears or drags pieces, while OnGUI exposes level, bundle and board controls. OnGUI also
 * draws the HUD and the daily-bonus, game-over, hint-purchase and tell-a-friend panels, which stop
 * Play with StopAllCoroutines and restart it when they close. Hint balances live in memory, in the
 * synced P31Prefs "Hints" key and in a pending PlayerPrefs "HintAdjustment" that Polling folds
 * into the synced value.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Static, so it survives scene reloads. The editor's Play button sets it before reloading
	/// "Sliders", and Initialise reads it to decide whether Play or Edit is started.
	/// </summary>
	public static GameMode mode = GameMode.Play;

	private const float mouseInputMoveThreshold = 10f;
	/// <summary>
	/// Base width of the swipe trail at reference scale. SetupRects multiplies it by the screen
	/// size multiplier before assigning it to the trail.
	/// </summary>
	private const float swipeSize = 16f;
	
	/// <summary>
	/// OnGUI returns at once until EnableInputAfterDelay sets this, so no HUD is drawn or clicked
	/// during the first 0.1 seconds.
	/// </summary>
	private bool inputEnabled = false;
	/// <summary>
	/// Built by RenderTextObjects as "Turn: n of best". It is emptied when the level is won or
	/// lost.
	/// </summary>
	private string onScreenTurns;
	private string onScreenLevel;
	/// <summary>
	/// Copy of the level label taken in Initialise. RenderTextObjects empties onScreenLevel at game
	/// over, and the game-over panels draw this copy instead.
	/// </summary>
	private string onScreenLevelGameOver;
	public GUIText onScreenEditorText;
	public GUISkin gui_skin;
	public Texture fadeToBlack;
	
	/// <summary>
	/// Counts every GameManager whose Awake ran, including duplicates destroyed at once. OnDestroy
	/// decrements it, and _instance is cleared only when the count returns to zero.
	/// </summary>
	private static int _instances = 0;
	private static GameManager _instance;
	
	private Camera gameCamera;
	/// <summary>
	/// Multiplied by the screen size multiplier in SetupRects, so it holds the on-screen tile size
	/// after setup.
	/// </summary>
	private float tileSize = 128;
	
	/// <summary>
	/// True from the moment Play accepts a usable piece until the move has finished, and throughout
	/// any undo. While set, Play exits immediately, the hint and undo buttons are disabled, and the
	/// lose panel's undo does nothing.
	/// </summary>
	private bool turnIsInProgress = false;
	private int score = 0;
	/// <summary>
	/// Number of executed turns; only moves whose path has more than one entry count. UndoTurn
	/// decrements it. It is compared with bestSolutionTime for the label colour, tile textures and
	/// the hinted range.
	/// </summary>
	public int turns = 0;
	
	private ButtonCode selectedButton = ButtonCode.None;
	/// <summary>
	/// The active editor tool. Its name is an asset variation name, "Clear" or "Move", and Edit
	/// passes the name to ReplaceGameObject on release.
	/// </summary>
	private EditorVariationButton selection = new EditorVariationButton(string.Empty);
	/// <summary>
	/// Editor mirrors of board values, reloaded from GameBoard on every edit-mode OnGUI pass so the
	/// sliders compare against the current board.
	/// </summary>
	private int verticalAdjustment;
	private int horizontalAdjustment;
	private int boardOffset;
	private int boardVertOffset;
	private float cameraZoom;
	
	/// <summary>
	/// Stack of undo sequences, one pushed per executed turn. UndoTurn pops the last entry, so its
	/// length matches the number of executed turns.
	/// </summary>
	private List<GameMoveSequence> movesPerformedForEachTurn;
	/// <summary>
	/// None while playing. RenderTextObjects sets Win, Pass or Lose after each turn, and OnGUI
	/// draws the matching panel.
	/// </summary>
	private GameOverState gameOverPanelState = GameOverState.None;
	private bool showHintsPanel = false;
	/// <summary>
	/// In-memory hint balance shown on the hint button. Grants and spends change it and the pending
	/// PlayerPrefs adjustment together, and Polling overwrites it from the synced value.
	/// </summary>
	private int hints = 0;
	public bool disableHints = false;
	/// <summary>
	/// Count of leading turns for which the hint path is shown. It is persisted per bundle and
	/// level, and UseHint raises it by one per spent hint.
	/// </summary>
	public int hintsEnabledOnThisLevel = 0;
	/// <summary>
	/// -1 while the player follows the hint path. Otherwise it holds the turn count at which they
	/// left the path, and UndoTurnsTillLastCorrectMove rewinds to that turn.
	/// </summary>
	private int hintSequenceBrokenTurn = -1;
	private bool showConfirmHintPanel = false;
	private int undoCount = 0;
	private int hintPressCount = 0;
	public TrailRenderer swipe;
	
	TutorialHandler tutorialHandler;
	
	DailyBonus dailyBonus;
	bool isBonusAvaliable = false;
	/// <summary>
	/// Animated between 0.9 and 1.3 by FlashHintButton. OnGUI scales the flash overlay around the
	/// hint button by it.
	/// </summary>
	float hintScale = 1.0f;
	bool isHintButtonFlashing = false;
	string hintPackSmallPrice = string.Empty;
	string hintPackLargePrice = string.Empty;
	string hintPackExtraLargePrice = string.Empty;
	
	private Color outlineLevelLabelColour;
	private Color inlineLevelLabelColour;
	
	private Color outlineTurnLabelColour = Color.black;
	private Color inlineTurnLabelColor = Color.white;
	
	private Color fadeColor;
	
	/// <summary>
	/// Pixels a button's label moves down while the pointer is held over it. It is scaled by the
	/// truncated size multiplier in SetupRects.
	/// </summary>
	private int hintLabelAdjustement = 6;
	
	private StoreKitEventListener storeListener;
	private FacebookEventListener facebookListener;
	private TwitterEventListener twitterListener;
	
	/// <summary>
	/// Top edge of the game-over panel. It starts at twice the screen height so the panel is off
	/// screen, and GameOverPanelAnimation slides it into view.
	/// </summary>
	private float panelPositionY;
	
	/// <summary>
	/// Editor palette with one entry per asset category. Each entry's index is the variation
	/// currently shown, which the arrows in VariationButtons cycle.
	/// </summary>
	private List<EditorVariationButton> buttons = new List<EditorVariationButton>
	{
		new EditorVariationButton("Basic Tiles"),
		new EditorVariationButton("Coloured Tiles"),
		new EditorVariationButton("Blocking Tiles"),
		new EditorVariationButton("Fatal Tiles"),
		new EditorVariationButton("Coloured Pieces"),
		new EditorVariationButton("Rolling Pieces"),
		new EditorVariationButton("Destroyable Pieces"),
		new EditorVariationButton("Blocking Pieces"),
	};
	
	//RECTS
	Rect undoRect;
	/// <summary>
	/// All rects come from iOSAutoResizingRect in SetupRects. Rects used inside BeginGroup are
	/// relative to gameOverPanel rather than to the screen.
	/// </summary>
	Rect undoToolTipRect;
	Rect hintRect;
	Rect hintToolTipRect;
	Rect resetRect;
	Rect menuRect;
	
	Rect levelDisplayRect;
	Rect turnDisplayRect;
	
	Rect gameOverPanel;
	Rect passResetButton;
	Rect passMenuButton;
	Rect passNextButton;
	Rect passScoreLabel;
	Rect passBestLabel;
	
	Rect winResetButton;
	Rect winMenuButton;
	Rect winNextButton;
	Rect winPerfectBox;
	
	Rect loseResetButton;
	Rect loseMenuButton;
	Rect loseUndoButton;
	Rect loseScoreLabel;
	Rect loseBestLabel;
	Rect loseTooManyTurns;
	
	Rect hintPanelRect;
	Rect hintPanelCloseRect;
	Rect hintPanelBuySmallRect;
	Rect hintPanelBuyLargeRect;
	Rect hintPanelBuyExtraLargeRect;
	Rect hintPanelRateRect;
	Rect hintPanelBuySmallLabelRect;
	Rect hintPanelBuyLargeLabelRect;
	Rect hintPanelBuyExtraLargeLabelRect;
	Rect hintPanelRateLabelRect;
	Rect hintPanelIconRect;
	Rect hintPanelLabelRect;
	
	Rect hintConfirmPanelRect;
	Rect hintConfirmYesRect;
	Rect hintConfirmNoRect;
	
	Rect hintPurchaseRect;
	Rect hintPurchaseCloseRect;
	
	Rect hintBestDealRect;
	
	Rect hintClaimRect;
	Rect hintClaimRectLabel;


	/// <summary>
	/// Font sizes swapped into the skin by SetupRects when the screen width matches one of two
	/// exact values.
	/// </summary>
	public Font srf12, srf16, srf24, srf48, srf64, srf96;
	
	[HideInInspector]
	public bool waitingForStore;
	[HideInInspector]
	public bool productRequestFailed;
	[HideInInspector]
	public bool disableMove;
	private bool isUpdatingProductList;
	private bool showTellAFriendPanel;
	/// <summary>
	/// Seconds, compared against summed Time.deltaTime in the Facebook wait loops.
	/// </summary>
	private int ConnectionTimeout = 30;
	private int startingHintBonus = 6;
	private int dailyHintBonus = 1;
	private int ratingHintBonus = 12;
	private int tellAFriendHintBonus = 12;
	/// <summary>
	/// Each completed tell-a-friend lowers the next bonus by this amount, floored at zero.
	/// Successive claims give 12, 8, 4 and then 0 hints.
	/// </summary>
	private int tellAFriendHintBonusDiminishingReturns = 4;
	
	/// <summary>
	/// Keeps one live manager. The first instance becomes _instance and initialises the level;
	/// later ones destroy themselves.
	/// </summary>
	private void Awake()
	{
		_instances++;
		
		if(_instances > 1)
		{
			// The destroyed duplicate's OnDestroy decrements the counter again, so _instance still
			// refers to the first manager.
			DestroyImmediate(gameObject);
		}
		else
		{
			_instance = this;
			Initialise();
		}
	}
	
	// Use this for initialization
	void Start()
	{
		// A render queue of 4000 draws the trail after geometry in the lower queues, keeping it
		// visible over the board.
		swipe.renderer.material.renderQueue = 4000;
		
		// Works on a copy of the skin, so the font and padding changes in SetupRects and OnGUI do
		// not alter the shared skin asset. This must happen before SetupRects.
		gui_skin = (GUISkin)Instantiate(gui_skin);
		SetupRects();
		
		//properties
		boardOffset = GameBoard.Instance.Offset;

		// The three listeners are found by scene object name. OnGUI reads their status and
		// purchase flags every pass, and the social coroutines write to them.
		storeListener = GameObject.Find("StoreKitEventListener").GetComponent<StoreKitEventListener>();
		facebookListener = GameObject.Find("FacebookEventListener").GetComponent<FacebookEventListener>();
		twitterListener = GameObject.Find("TwitterEventListener").GetComponent<TwitterEventListener>();
			
		// Product prices are requested only when a store listener exists.
		if(storeListener != null)
		{
            //	setup the store listener object
            CoroutineTask.StartManagedCoroutine(GetProductData());
		}
		// Prices cached from an earlier price request are shown at once; the buy labels omit the
		// price line while these are empty.
		hintPackSmallPrice = PlayerPrefs.GetString("HintPackSmallPrice");
		hintPackLargePrice = PlayerPrefs.GetString("HintPackLargePrice");
		hintPackExtraLargePrice = PlayerPrefs.GetString("HintPackExtraLargePrice");
		
		Resources.UnloadUnusedAssets();
		// Input is held back briefly; see inputEnabled.
		StartCoroutine(EnableInputAfterDelay());
	}

	/// <summary>
	/// Lays out every HUD rect from reference-layout coordinates and an anchor. It then fits fonts
	/// and paddings to the current screen and scales the trail, tile size and label press offset by
	/// the same multiplier.
	/// </summary>
	public void SetupRects()
	{
		//Centre of the screen
		levelDisplayRect = GUICustomMethods.iOSAutoResizingRect(96, 15, 192, 128, Anchor.CentreTop);
		turnDisplayRect = GUICustomMethods.iOSAutoResizingRect(35, 15, 192, 128);

		//Top right buttons
		undoRect = GUICustomMethods.iOSAutoResizingRect(243, 0, 128, 128, Anchor.TopRight);
		undoToolTipRect = GUICustomMethods.iOSAutoResizingRect(223, 96, 128, 64, Anchor.TopRight);

		//bottom left buttons
		hintRect = GUICustomMethods.iOSAutoResizingRect(-5, 115, 128, 128, Anchor.BottomLeft);
		hintToolTipRect = GUICustomMethods.iOSAutoResizingRect(112, 88, 128, 64, Anchor.BottomLeft);

		//Bottom right buttons
		resetRect = GUICustomMethods.iOSAutoResizingRect(123, 0, 128, 128, Anchor.TopRight);
		menuRect = GUICustomMethods.iOSAutoResizingRect(123, 115, 128, 128, Anchor.BottomRight);

		//Level Panels
		panelPositionY = Screen.height * 2;
		gameOverPanel = GUICustomMethods.iOSAutoResizingRect(295, 245, 590, 499, Anchor.Centre);
		winResetButton = GUICustomMethods.iOSAutoResizingRect(125, 300, 128, 128);
		winMenuButton = GUICustomMethods.iOSAutoResizingRect(235, 300, 128, 128);
		winNextButton = GUICustomMethods.iOSAutoResizingRect(345, 300, 128, 128);
		winPerfectBox = GUICustomMethods.iOSAutoResizingRect(148, 50, 256, 64);
		
		loseResetButton = GUICustomMethods.iOSAutoResizingRect(235, 300, 128, 128);
		loseMenuButton = GUICustomMethods.iOSAutoResizingRect(345, 300, 128, 128);
		loseUndoButton = GUICustomMethods.iOSAutoResizingRect(125, 300, 128, 128);
		
		passScoreLabel = GUICustomMethods.iOSAutoResizingRect(212, 103, 64, 64);
		passBestLabel = GUICustomMethods.iOSAutoResizingRect(202, 143, 64, 64);
		loseScoreLabel = GUICustomMethods.iOSAutoResizingRect(212, 98, 64, 64);
		loseBestLabel = GUICustomMethods.iOSAutoResizingRect(202, 138, 64, 64);
		loseTooManyTurns = GUICustomMethods.iOSAutoResizingRect(304, 136, 272, 72);
		
		//Hints Panel
		
		hintPanelRect = GUICustomMethods.iOSAutoResizingRect(220, 260, 440, 520, Anchor.Centre);
		hintPanelCloseRect = GUICustomMethods.iOSAutoResizingRect(240, 280, 78, 78, Anchor.Centre);
		hintPanelBuySmallRect = GUICustomMethods.iOSAutoResizingRect(200, 83, 401, 108, Anchor.Centre);
		hintPanelBuyLargeRect = GUICustomMethods.iOSAutoResizingRect(200, -30, 401, 108, Anchor.Centre);
		hintPanelBuyExtraLargeRect = GUICustomMethods.iOSAutoResizingRect(200, -143, 401, 108, Anchor.Centre);
		hintPanelRateRect = GUICustomMethods.iOSAutoResizingRect(200, 196, 401, 108, Anchor.Centre);
		hintPanelBuySmallLabelRect = GUICustomMethods.iOSAutoResizingRect(200, 87, 401, 108, Anchor.Centre);
		hintPanelBuyLargeLabelRect = GUICustomMethods.iOSAutoResizingRect(200, -26, 401, 108, Anchor.Centre);
		hintPanelBuyExtraLargeLabelRect = GUICustomMethods.iOSAutoResizingRect(200, -139, 401, 108, Anchor.Centre);
		hintPanelRateLabelRect = GUICustomMethods.iOSAutoResizingRect(200, 200, 405, 108, Anchor.Centre);
		hintPanelIconRect = GUICustomMethods.iOSAutoResizingRect(-200, -20, 242, 228, Anchor.Centre);
		hintPanelLabelRect = GUICustomMethods.iOSAutoResizingRect(282, 280, 564, 100, Anchor.Centre);
		
		hintConfirmPanelRect = GUICustomMethods.iOSAutoResizingRect(288, 150, 576, 300, Anchor.Centre);
		hintConfirmYesRect = GUICustomMethods.iOSAutoResizingRect(84, 10, 152, 64, Anchor.Centre);
		hintConfirmNoRect = GUICustomMethods.iOSAutoResizingRect(-80, 10, 152, 64, Anchor.Centre);
		
		hintPurchaseRect = GUICustomMethods.iOSAutoResizingRect(240, 130, 480, 260, Anchor.Centre);
		hintPurchaseCloseRect = GUICustomMethods.iOSAutoResizingRect(274, 164, 78, 78, Anchor.Centre);
		
		hintBestDealRect = GUICustomMethods.iOSAutoResizingRect(260, -110, 165, 153, Anchor.Centre);
		
		hintClaimRect = GUICustomMethods.iOSAutoResizingRect(0, -65, 152, 64, Anchor.Centre);
		hintClaimRectLabel = GUICustomMethods.iOSAutoResizingRect(0, -65, 152, 64, Anchor.Centre);
	
		// Exact width matches only; any other width keeps the skin's own fonts. Style 2 is the
		// hint button, 15 the score labels, 24 the panel labels and 25 the daily-bonus box.
		if (Screen.width == 480)//iPhone 4
		{
			gui_skin.font = srf24;
			
			gui_skin.customStyles[2].font = srf12;
			
			gui_skin.customStyles[15].font = srf16;
			gui_skin.customStyles[24].font = srf16;
			gui_skin.customStyles[25].font = srf16;
		}
		else if (Screen.width == 2048)//iPad 3
		{
			gui_skin.font = srf96;
			
			gui_skin.customStyles[2].font = srf48;
			
			gui_skin.customStyles[15].font = srf64;
			gui_skin.customStyles[24].font = srf64;
			gui_skin.customStyles[25].font = srf64;
		}
		
		// One multiplier drives the trail width, the tile size and the padding changes below.
		float sizeMultiplier = GUICustomMethods.autoResizingFloat();
		swipe.startWidth = swipeSize * sizeMultiplier;
		tileSize *= sizeMultiplier;

		// Shrinks the hint button's top padding only on smaller screens. For example, a padding of
		// 25 at a multiplier of 0.5 becomes (25 - 5) * 0.5 = 10.
		if (sizeMultiplier < 1)
			gui_skin.customStyles[2].padding.top = (int)((gui_skin.customStyles[2].padding.top - 5) * sizeMultiplier);

		// The cast truncates the multiplier to its whole-number part before scaling, so a
		// multiplier of 2 doubles these paddings.
		gui_skin.customStyles[2].padding.right *= (int)sizeMultiplier;
		gui_skin.customStyles[18].padding.top *= (int)sizeMultiplier;
		gui_skin.customStyles[18].padding.right *= (int)sizeMultiplier;
		gui_skin.customStyles[20].padding.right *= (int)sizeMultiplier;
		gui_skin.customStyles[25].padding.right *= (int)sizeMultiplier;
		gui_skin.customStyles[25].padding.top *= (int)sizeMultiplier;

		hintLabelAdjustement *= (int)sizeMultiplier;
	}
	
	/// <summary>
	/// Delegates to GameBoard. Play stops restarting itself once this is true.
	/// </summary>
	public bool IsGameOver
	{
		get
		{
			return (IsPlayerWin || IsPlayerLoss);
		}
	}
	private bool IsPlayerWin
	{
		get
		{
			return GameBoard.Instance.IsPlayerWin;
		}
	}
	private bool IsPlayerPerfectWin
	{
		get
		{
			return GameBoard.Instance.IsPlayerPerfectWin;
		}
	}
	private bool IsPlayerLoss
	{
		get
		{
			return GameBoard.Instance.IsPlayerLoss;
		}
	}
	
	/// <summary>
	/// Set by Awake for the surviving instance and cleared in OnDestroy when no manager remains.
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			return _instance;
		}
	}
	
	void OnDestroy()
	{
		Cleanup();
		
		_instances--;
		if(_instances == 0)
		{
			_instance = null;
		}
	}
	
	private void Cleanup()
	{
		
	}
	
	/// <summary>
	/// Called from Awake, so the board is loaded before Start builds the HUD. The order is daily
	/// bonus, board load, hint balance merge, one-time grants, per-level hint range, counters,
	/// polling, labels, then the mode coroutine.
	/// </summary>
	private void Initialise()
	{
		Debug.Log("Tomas : facebook init");

		CheckDailyBonus();
		
		// Camera used for every raycast in Play and Edit.
		gameCamera = Camera.mainCamera;
		GameBoard.Instance.LoadGameBoard(GameVariables.level);
		movesPerformedForEachTurn = new List<GameMoveSequence>();
		
		// The balance is the synced count plus any pending local adjustment, never below zero. For
		// example, 3 synced and -1 pending gives 2.
		hints = Mathf.Max(0, P31Prefs.getInt("Hints") + PlayerPrefs.GetInt("HintAdjustment"));

		// for version 1.1 update - every user should receive 6 hints
		if (!P31Prefs.getBool("1.1UpdateHintReset"))
		{
			P31Prefs.setBool("1.1UpdateHintReset", true);
			P31Prefs.setBool("GotFreeHints", false);
			P31Prefs.setInt("TellAFriendCount", 0);
			P31Prefs.setBool("recievedRateBonus", false);
		}

		// The starting grant goes into both the in-memory balance and the pending adjustment, so
		// Polling later commits it to the synced value.
		if(!P31Prefs.getBool("GotFreeHints"))
		{
			P31Prefs.setBool("GotFreeHints", true);
			hints = hints + startingHintBonus;
			PlayerPrefs.SetInt("HintAdjustment", PlayerPrefs.GetInt("HintAdjustment") + startingHintBonus);
		}
		
		// Per-level key in the form "B{bundle}L{level}HintsEnabled"; bundle 1, level 4 gives
		// "B1L4HintsEnabled". If the key is absent, the field keeps its serialized value.
		if(P31Prefs.HasKey(string.Format("B{0}L{1}HintsEnabled", GameVariables.bundle, GameVariables.level)))
		{
			hintsEnabledOnThisLevel = P31Prefs.getInt(string.Format("B{0}L{1}HintsEnabled", GameVariables.bundle, GameVariables.level));
		}
		
		// Creates the persisted press and undo counters on first run; otherwise loads them. They
		// gate the first-bundle tooltips.
		if(!P31Prefs.HasKey("HintPressCount"))
		{
			P31Prefs.setInt("HintPressCount", 0);
			hintPressCount = 0;	
		}
		
		else
		{
			hintPressCount = P31Prefs.getInt("HintPressCount");
		}
		
		if(!P31Prefs.HasKey("UndoCount"))
		{
			P31Prefs.setInt("UndoCount", 0);
			undoCount = 0;	
		}
		
		else
		{
			undoCount = P31Prefs.getInt("UndoCount");	
		}
		
		// Polls sync state immediately and then every 10 seconds.
		InvokeRepeating("Polling", 0, 10);
		
		// Levels are shown one-based, so index 0 displays "Level: 1".
		onScreenLevel = string.Format("Level: {0}", GameVariables.level + 1);
		onScreenLevelGameOver = onScreenLevel;
		// Bundles are coloured in pairs, 0 with 3, 1 with 4 and 2 with 5. Any other bundle keeps
		// the fields' default colour.
		if(GameVariables.bundle == 0 || GameVariables.bundle == 3)
		{
			inlineLevelLabelColour = new Color(0.8f,1f,0.64f,1f);
			outlineLevelLabelColour = new Color(0,0.4f,0,1);
		}
		
		if(GameVariables.bundle == 1 || GameVariables.bundle == 4)
		{
			inlineLevelLabelColour = new Color(1,0.93f,0.52f,1);
			outlineLevelLabelColour = new Color(0.37f,0.015f,0.004f,1);
		}
		
		if(GameVariables.bundle == 2 || GameVariables.bundle == 5)
		{
			inlineLevelLabelColour = new Color(0.77f,0.96f,1,1);
			outlineLevelLabelColour = new Color(0,0.05f,0.18f,1);
		}
		
		//start out faded info
		CoroutineTask.StartManagedCoroutine(FadeInAndOutColour());
		
		if (mode == GameMode.Play)
		{
			// Level tracking starts only when it is not already running, and the hint-flash
			// counter is reset with it.
			if(FlurryHandler.instance != null)
			{
				if(!FlurryHandler.instance.isTracking)
				{
					FlurryHandler.instance.StartLevelTracking();
					GameVariables.flashHintsButtonCounter = 0;			
				}
			}

			// On the first level of the first bundle the hint path covers the whole best solution,
			// so every turn of that level is hinted.
			if(GameVariables.level == 0 && GameVariables.bundle == 0)
			{
				hintsEnabledOnThisLevel = GameBoard.Instance.bestSolutionTime;
			}
			
			// The tutorial component is added only in play mode, for the loaded bundle and level.
			tutorialHandler = gameObject.AddComponent<TutorialHandler>();
			tutorialHandler.DisplayTutorials(GameVariables.level, GameVariables.bundle);
			StartCoroutine(Play());
		}
		
		if (mode == GameMode.Edit)
		{
			StartCoroutine(Edit());
		}
	}
	
	/// <summary>
	/// Creates the DailyBonus helper on first use and refreshes whether a bonus can be claimed. It
	/// runs at start-up and whenever the app resumes.
	/// </summary>
	private void CheckDailyBonus()
	{
		if(dailyBonus == null)
		{
			dailyBonus = new DailyBonus();
		}
		isBonusAvaliable = dailyBonus.CheckForDailyBonus();
	}
	
	/// <summary>
	/// A false value means the app is resuming. Hints are re-synced and the daily bonus checked
	/// again, so a bonus that became due while paused is shown.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		if(!pause)
		{
			Polling();
			CheckDailyBonus();
						
			if(FacebookAndroid.getAccessToken() != null)
			{
				FacebookAndroid.getAccessToken();
			}
		}
	}
	
	/// <summary>
	/// Handles one editor interaction and then restarts itself. It waits while the solver runs and
	/// until a tool is chosen. A press with Move picks up a piece, holding drags it, and release
	/// either applies the selected asset to the tile or drops the piece.
	/// </summary>
	IEnumerator Edit()
	{
		GamePiece gamePieceBeingMoved = null;	
		
		while (GameBoard.Instance.inSolverMode)
		{		
			selectedButton = ButtonCode.None;
			yield return null;
		}
		
		// With no tool selected, the selection is reset to index -1 with an empty name, so no
		// palette button is highlighted.
		while (selectedButton == ButtonCode.None)
		{
			selection.index = -1;
			selection.name = string.Empty;
			yield return null;
		}
		
		// Checked once per pass, in the frame after the waits end. A press that began in any other
		// frame falls through to the restart.
		if (Input.GetMouseButtonDown(0))
		{
			if (selectedButton == ButtonCode.Move)
			{
				Ray ray = gameCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				
				if(Physics.Raycast (ray, out hit))
				{
					// A hit on a tile picks up the piece on it; a hit directly on a piece picks up
					// that piece.
					GameTile tile = null;
					if (hit.collider.tag == "Game Tile")
					{
						tile = hit.collider.GetComponent<GameTile>();
						if (null != tile && null != tile.TilePiece)
						{
							gamePieceBeingMoved = tile.TilePiece;
						}
					}
					if (hit.collider.tag == "Game Piece")
					{
						gamePieceBeingMoved = hit.collider.GetComponent<GamePiece>();
					}
				}
			}
		}
		
		// Each frame while the button is held, the piece moves to whichever empty tile is under
		// the pointer.
		while (null != gamePieceBeingMoved && Input.GetMouseButton (0))
		{
			Ray	ray = gameCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			if (Physics.Raycast (ray, out hit))
			{
				GameTile tile = null;
				if (hit.collider.tag == "Game Tile")
				{
					tile = hit.collider.GetComponent<GameTile>();
				}
				if (null != tile && null == tile.TilePiece)
				{
					// Pieces of type GamePiece_Balls may only be dropped on starting tiles; any
					// other piece may go on any empty tile.
					if (tile.IsStartingTile || !(gamePieceBeingMoved as GamePiece_Balls))
					{
						gamePieceBeingMoved.LinkPieceToTile(tile);
						gamePieceBeingMoved.transform.position = tile.transform.position + gamePieceBeingMoved.PositionOffset;
						// The render queue is recomputed from the board size and the new cell, so
						// draw order follows the piece's new position.
						gamePieceBeingMoved.SetRenderQueue(GameBoard.Instance.HorizontalCells, GameBoard.Instance.VerticalCells, gamePieceBeingMoved.Tile.TilePosition.Column, gamePieceBeingMoved.Tile.TilePosition.Row);
					}
				}
			}
			yield return null;
		}
		
		// On release over a tile or piece, every tool except Move replaces that tile's content
		// with the selected name, including "Clear". Move just lets go of the piece.
		if (Input.GetMouseButtonUp(0))
		{
			Ray ray = gameCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (ray, out hit))
			{
				GameTile tile = null;
				if (hit.collider.tag == "Game Tile")
				{
					tile = hit.collider.GetComponent<GameTile>();
				}
				if (hit.collider.tag == "Game Piece")
				{
					tile = hit.collider.GetComponent<GamePiece>().Tile;
				}
				if (tile != null)
				{
					if (selectedButton != ButtonCode.Move)
					{
						GameBoard.Instance.ReplaceGameObject(tile, selection.name);
					}
					else
					{
						gamePieceBeingMoved = null;
					}
				}
			}
		}		
		// Yields one frame before restarting, so a new pass never starts in the frame of the
		// release.
		yield return null;
		StartCoroutine(Edit());
	}
	
	/// <summary>
	/// Runs only when iCloud storage is available and the network is reachable. It commits any
	/// pending adjustment into the synced "Hints" value, floored at zero, zeroes the adjustment and
	/// reloads the counters. For example, Hints 5 with adjustment -2 becomes 3 with adjustment 0.
	/// Otherwise local changes keep accumulating in the adjustment.
	/// </summary>
	private void Polling()
	{
        if (P31Prefs.iCloudAvailable && Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (PlayerPrefs.GetInt("HintAdjustment") != 0)
            {
                P31Prefs.setInt("Hints", Mathf.Max(0, P31Prefs.getInt("Hints") + PlayerPrefs.GetInt("HintAdjustment")));
                PlayerPrefs.SetInt("HintAdjustment", 0);
            }

            hints = P31Prefs.getInt("Hints");
            hintPressCount = P31Prefs.getInt("HintPressCount");
            undoCount = P31Prefs.getInt("UndoCount");
        }
	}
	
	/// <summary>
	/// Moves the trail to the world point under the pointer, with z forced to 0.
	/// </summary>
	void DisplaySwipeTrail()
	{
		Vector3 position = gameCamera.ScreenToWorldPoint(Input.mousePosition);
		position.z = 0;
		swipe.transform.position = position;
	}
	
	/// <summary>
	/// Plays one turn and, unless the level has ended, starts the next Play. It exits at once if a
	/// turn is already running, so an extra StartCoroutine(Play()) from a panel does not run two
	/// turns.
	/// </summary>
	private IEnumerator Play()
	{
		if (turnIsInProgress)
		{
			yield break;
		}
		RenderTextObjects(true);
		
		// Hints come back once the player has undone to, or before, the turn where they left the
		// path and is still inside the hinted range. For example, with the break at turn 3, turns
		// now 2 and 4 turns hinted, 3 >= 2 and 2 <= 4 re-enable them.
		if(hintSequenceBrokenTurn >= turns && turns <= hintsEnabledOnThisLevel)
		{
			disableHints = false;
		}
		
		// Still show a hint while backtracking over their path
		if (!disableHints && turns < hintsEnabledOnThisLevel)
		{
			//get the current hint state here
			GameBoard.Instance.ShowHint(turns);
		}
		
		swipe.time = 0; // delete current swipe
		
		GameTile startingTileSelection;
		Vector3 initialMousePosition;
		// Waits frame by frame for the player to grab a piece. A new press outside the four HUD
		// buttons plays the swipe sound. While held, the raycast resolves a tile directly or
		// through a piece, and the loop exits once that tile holds a piece the player may use.
		while (true)
		{
			if (Input.GetMouseButtonDown(0))
			{
				Vector3 mClickPos = Input.mousePosition;
				// GUI rects use a top-left origin while Input.mousePosition uses bottom-left, so y
				// is flipped before the Contains tests.
				mClickPos.y = Screen.height - mClickPos.y;
				
				if(	!hintRect.Contains(mClickPos) 
				&& !undoRect.Contains(mClickPos)
				&& !resetRect.Contains(mClickPos)
				&& !menuRect.Contains(mClickPos))
				{
					SoundManager.instance.PlayOneShot("Move_FingerSwipe4");
				}
			}
			if (Input.GetMouseButton(0))
			{
				// A positive trail time makes the swipe trail visible while the pointer is held.
				swipe.time = 0.4f;
				DisplaySwipeTrail();
				
            	Ray ray = gameCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit))
				{
					startingTileSelection = null;
					if (hit.collider.tag == "Game Tile")
					{
						startingTileSelection = hit.collider.GetComponent<GameTile>();
					}
					if (hit.collider.tag == "Game Piece")
					{
						startingTileSelection = hit.collider.GetComponent<GamePiece>().Tile;
					}
					if (null != startingTileSelection && null != startingTileSelection.TilePiece)
					{
						if (startingTileSelection.TilePiece.IsUsableByPlayer)
						{
							//play sound here
	                        SoundManager.instance.PlayPickedSFX(startingTileSelection.TilePiece.PieceColor);
							initialMousePosition = Input.mousePosition;
							turnIsInProgress = true;
							break;
						}
					}
				}
			}
			yield return null;
		}
		// Starts empty with no direction; the drag loop below replaces both as the direction
		// changes.
		GameMoveSequence moveSequence = new GameMoveSequence();
		MoveDirection moveDirection = MoveDirection.None;
		
		bool isBetterOption = false;
		GamePosition potentiallyBetterTilePosition = new GamePosition(0, 0);
		GameTile potentiallyBetterTile = null;
		
		do
		{
			DisplaySwipeTrail();
			
			// The direction comes from the signs of the drag's dot products with screen up and
			// right, which splits the drag into diagonal quadrants. Up-right gives Right, up-left
			// Up, down-left Left and down-right Down. A drag of (10, 20) has both dots positive
			// and maps to Right. A zero drag, or one exactly along an axis, leaves a dot at zero
			// and gives None.
			Vector3 mouseDelta = Input.mousePosition - initialMousePosition;
			
			float vertDot = Vector3.Dot(mouseDelta.normalized, Vector3.up);
			float horizDot = Vector3.Dot(mouseDelta.normalized, Vector3.right);
			
			MoveDirection newMoveDirection = MoveDirection.None;
			
			if (vertDot > 0.0f && horizDot > 0.0f)
			{
				newMoveDirection = MoveDirection.Right;
			}
			else if (vertDot > 0.0f && horizDot < 0.0f)
			{
				newMoveDirection = MoveDirection.Up;
			}
			else if (vertDot < 0.0f && horizDot < 0.0f)
			{
				newMoveDirection = MoveDirection.Left;
			}
			else if (vertDot < 0.0f && horizDot > 0.0f)
			{
				newMoveDirection = MoveDirection.Down;
			}
			
			// The path is searched again only when the quadrant changes, not on every frame of the
			// drag.
			if (newMoveDirection != moveDirection)
			{
				GameMoveSequence newMoveSequence = new GameMoveSequence();
				moveDirection = newMoveDirection;
				if (MoveDirection.None != moveDirection)
				{
					// With no direction, the new sequence stays empty.
					newMoveSequence = GameBoard.Instance.FindMovementPathFromTileForDirection(startingTileSelection.TilePosition, moveDirection);
				}
				
				// Determine if the direction is right, and if the ball actually moved, otherwise re-check and move in the correct direction
				isBetterOption = false;
				
				// If the ball is stopped and the player clicks on an opossing adjacent, move that instead.
				if(moveSequence.Count <= 1)
				{
					// The neighbour in the drag direction is checked: Up is row + 1, Down row - 1,
					// Left column - 1 and Right column + 1. If it holds a GamePiece_Balls, its
					// path in the same direction replaces the grabbed piece's path.
					switch(moveDirection)
					{
					
					case MoveDirection.Up:
						
						potentiallyBetterTilePosition = new GamePosition(startingTileSelection.TilePosition.Row+1, startingTileSelection.TilePosition.Column);
						
						// The position is validated before GetGameTileAt is called with it.
						if(potentiallyBetterTilePosition.IsValid())
						{
							potentiallyBetterTile = GameBoard.Instance.GetGameTileAt(potentiallyBetterTilePosition);
							
							// The as-cast gives null for an empty tile or any other piece type, so
							// only those balls count.
							if(potentiallyBetterTile.TilePiece as GamePiece_Balls)
							{
								isBetterOption = true;
							}
						}
						
						break;
						
					case MoveDirection.Down:
						
						potentiallyBetterTilePosition = new GamePosition(startingTileSelection.TilePosition.Row-1, startingTileSelection.TilePosition.Column);

						if(potentiallyBetterTilePosition.IsValid())
						{
							potentiallyBetterTile = GameBoard.Instance.GetGameTileAt(potentiallyBetterTilePosition);
							
							if(potentiallyBetterTile.TilePiece as GamePiece_Balls)
							{
								isBetterOption = true;
							}
						}
						break;
						
					case MoveDirection.Left:
						potentiallyBetterTilePosition = new GamePosition(startingTileSelection.TilePosition.Row, startingTileSelection.TilePosition.Column-1);
	
						if(potentiallyBetterTilePosition.IsValid())
						{
							potentiallyBetterTile = GameBoard.Instance.GetGameTileAt(potentiallyBetterTilePosition);
							
							if(potentiallyBetterTile.TilePiece as GamePiece_Balls)
							{
								isBetterOption = true;
							}
						}
						break;
						
					case MoveDirection.Right:
						potentiallyBetterTilePosition = new GamePosition(startingTileSelection.TilePosition.Row, startingTileSelection.TilePosition.Column + 1);
						
						if(potentiallyBetterTilePosition.IsValid())
						{
							potentiallyBetterTile = GameBoard.Instance.GetGameTileAt(potentiallyBetterTilePosition);
							
							if(potentiallyBetterTile.TilePiece as GamePiece_Balls)
							{
								isBetterOption = true;
							}
						}
						break;
						
					}
					
					// If a better option was found, create a new move sequence and set it to the current selection.
					if(isBetterOption)
					{
						newMoveSequence.Clear();
						newMoveSequence = GameBoard.Instance.FindMovementPathFromTileForDirection(potentiallyBetterTilePosition, moveDirection);
					}
				}
				
				// Execute the movement clearing any existing movements.
				if (moveSequence != newMoveSequence)
				{
					// Highlights from the previous path are removed. Positions are made distinct
					// so a cell that appears in several moves is handled once.
					if((null != moveSequence) && (moveSequence.Count > 1))
					{
						List<GamePosition> positions = new List<GamePosition>();
						foreach (GameMove move in moveSequence)
						{
							positions.Add(move.Position);
						}
						positions = positions.Distinct().ToList();
						foreach (GamePosition position in positions)
						{
							GameBoard.Instance.RemoveTileHighlight(position);
						}
					}	
					// Only a path with more than one entry is highlighted. Anything shorter resets
					// the direction to None, so a release then moves nothing.
					if ((null != newMoveSequence) && ( newMoveSequence.Count > 1))
					{
						List<GamePosition> positions = new List<GamePosition>();
						foreach (GameMove move in newMoveSequence)
						{
							positions.Add(move.Position);
						}
						positions = positions.Distinct().ToList();
						foreach (GamePosition position in positions)
						{
							GameBoard.Instance.ApplyTileHighlight(position);
						}
					}
					else
					{
						moveDirection = MoveDirection.None;
					}
				}
				moveSequence.Clear();
				moveSequence = newMoveSequence;
			}
			yield return null;
		} while (!Input.GetMouseButtonUp(0));
		
		// Execute the selected better option
		if(isBetterOption)
		{
			startingTileSelection = potentiallyBetterTile;
		}
		
		DisplaySwipeTrail();
	
		#region Animate Start Walk
		// Waits for the direction's start-walk animation to finish before moving. With no
		// direction there is no wait.
		switch (moveDirection)
		{
		case MoveDirection.Up:
			yield return new WaitForSeconds(startingTileSelection.TilePiece.GetAnimationWaitTime ("Walk Up Start"));
			break;
		case MoveDirection.Down:
			yield return new WaitForSeconds(startingTileSelection.TilePiece.GetAnimationWaitTime ("Walk Down Start"));
			break;
		case MoveDirection.Left:
			yield return new WaitForSeconds(startingTileSelection.TilePiece.GetAnimationWaitTime ("Walk Left Start"));
			break;
		case MoveDirection.Right:
			yield return new WaitForSeconds(startingTileSelection.TilePiece.GetAnimationWaitTime ("Walk Right Start"));
			break;
		}
		#endregion
		
		// Verify hints
		//**************
		if(startingTileSelection != null)
		{		
			// The path counts as broken if this move is not the hinted move for the current turn,
			// or if the turn is past the hinted range. Only the first break is recorded, because
			// disableHints gates it.
			if(!GameBoard.Instance.CheckValidHintMove(turns, startingTileSelection.TilePosition, moveDirection) || turns >= hintsEnabledOnThisLevel)
			{
				if(!disableHints)
				{
					//disable the hints confirm button dialogue
					GameBoard.Instance.RemoveHint();
					hintSequenceBrokenTurn = turns;
					disableHints = true;
				}
			}
		}
		//**************
		
		if (moveSequence.Count > 1)
		{
			List<GamePosition> positions = new List<GamePosition>();
			foreach (GameMove move in moveSequence)
			{
				positions.Add(move.Position);
			}
			positions = positions.Distinct().ToList();
			foreach (GamePosition position in positions)
			{
				GameBoard.Instance.RemoveTileHighlight(position);
			}
			
			// The undo sequence is built from the starting tile before the move runs and pushed as
			// this turn's entry.
			GameMoveSequence undoSequence = moveSequence.CreateUndo(startingTileSelection.TilePosition);
			movesPerformedForEachTurn.Add(undoSequence);
			
			// The piece reference is taken before execution, because the piece leaves this tile as
			// the move proceeds.
			GameBoard.Instance.BeginMoveSequence(startingTileSelection.TilePiece);
			GamePiece movingPiece = startingTileSelection.TilePiece;
				
			// The turn is counted before the animation runs.
			turns++;
			
			if(FlurryHandler.instance != null)
			{
				FlurryHandler.instance.IncreaseTotalExecutedMovesCount();
			}
			GameVariables.flashHintsButtonCounter ++;

			GameBoard.Instance.RemoveHint();
			// ExecuteMoveSequence is called once per frame, and the loop ends only when the board
			// has emptied the sequence.
			while (moveSequence.Count != 0)
			{
				RenderTextObjects(false);
				
				GameBoard.Instance.ExecuteMoveSequence(moveSequence);
				yield return null;
			}
		
			#region Animate Stop Walk
			// The stop-walk animation for the direction plays unless the piece overrides it.
			if (!movingPiece.OverrideStopAnimation())
			{
				switch (moveDirection)
				{
				case MoveDirection.Up:
					movingPiece.PlayMoveAnimation("Walk Up Stop");
					break;
				case MoveDirection.Down:
					movingPiece.PlayMoveAnimation("Walk Down Stop");
					break;
				case MoveDirection.Left:
					movingPiece.PlayMoveAnimation("Walk Left Stop");
					break;
				case MoveDirection.Right:
					movingPiece.PlayMoveAnimation("Walk Right Stop");
					break;
				}
			}
			#endregion
		}			
		// Refreshes the turn label and decides whether the level ended, without recolouring the
		// label.
		RenderTextObjects(false);
		
		turnIsInProgress = false;
		
		// Does the player lose
		if (!IsGameOver)
		{
			// The next turn starts a frame later. Once the game is over, Play is not restarted and
			// the game-over state set by RenderTextObjects takes over.
			yield return null;
			StartCoroutine(Play());
			//update shader
			UpdateMushroomState();
		}
	}
	
	/// <summary>
	/// Logs the reset and reloads the "Sliders" scene behind the loading screen, so all level state
	/// is rebuilt from scratch.
	/// </summary>
	private void Reset()
	{
		//start over track
		
		string eventName = "Reset";
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		parameters.Add("Bundle", GameVariables.bundle.ToString());
		parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
		FlurryBinding.logEventWithParameters(eventName, parameters, false);
		
		if(FlurryHandler.instance != null)
		{
			FlurryHandler.instance.IncreaseResetCount();
		}
		LoadingHandler.instance.StartLoadingScreen();
		Application.LoadLevelAsync("Sliders");
		SoundManager.instance.PlayOneShot("HUI_ButtonStartOver");
	}
 	
	/// <summary>
	/// Rewinds one turn at a time, waiting for each UndoTurn to finish, until turns equals the turn
	/// where the hint path was broken. For example, a break at 2 with turns at 5 means three undos.
	/// It then clears the break, re-enables hints and restarts Play.
	/// </summary>
	private IEnumerator UndoTurnsTillLastCorrectMove()
	{
		turnIsInProgress = true;
	
		if(hintSequenceBrokenTurn != -1)
		{
			while(turns > hintSequenceBrokenTurn)
			{
				// Stops at turn zero even if the recorded break is lower.
				if(turns == 0)
				{
					break;
				}
				else
				{
					yield return StartCoroutine(UndoTurn(false));
				}
			}
		}
		
		disableHints = false;
		hintSequenceBrokenTurn = -1;	
		turnIsInProgress = false;
		StartCoroutine(Play());
		UpdateMushroomState();
	
	
	}
	
	/// <summary>
	/// Pops the newest undo sequence and plays it back frame by frame, then decrements turns.
	/// Last() throws on an empty list, so the list must hold an entry; the undo buttons check Count
	/// first.
	/// </summary>
	private IEnumerator UndoTurn(bool isSingleUndo)
	{
		GameBoard.Instance.RemoveHint();
		turnIsInProgress = true;
		GameMoveSequence undoSequence = movesPerformedForEachTurn.Last();
		movesPerformedForEachTurn.RemoveAt(movesPerformedForEachTurn.Count - 1);
		
		if (undoSequence.Count != 0)
		{
			// The board is primed with the first undo entry before the per-frame loop consumes the
			// sequence.
			GameBoard.Instance.BeginUndoSequence(undoSequence[0]);
			while (undoSequence.Count != 0)
			{
				GameBoard.Instance.ExecuteUndoMoveSequence(undoSequence);
				yield return null;
			}
		}
		turns--;
		RenderTextObjects(false);
		
		// A single undo restarts Play itself. A bulk rewind passes false and leaves the restart to
		// its caller.
		if(isSingleUndo)
		{
			turnIsInProgress = false;
			StartCoroutine(Play());
		}
		
		UpdateMushroomState();
	}
	
	/// <summary>
	/// Spends a hint only when the player has reached the end of the hinted range without leaving
	/// the path inside it. For example, with 2 turns hinted, turns at 2 and no break, one hint is
	/// spent and 3 turns become hinted and persisted. In every case the running Play is stopped and
	/// the board is rewound to the last correct move, which restarts Play.
	/// </summary>
	private void UseHint()
	{		
		if(turns >= hintsEnabledOnThisLevel)
		{
			if(hintSequenceBrokenTurn == -1 || hintSequenceBrokenTurn >= hintsEnabledOnThisLevel)
			{
				hints--;
				// The spend also goes into the pending adjustment, so Polling commits it to the
				// synced balance.
				PlayerPrefs.SetInt("HintAdjustment", PlayerPrefs.GetInt("HintAdjustment") - 1);
				hintsEnabledOnThisLevel++;
				P31Prefs.setInt(string.Format("B{0}L{1}HintsEnabled", GameVariables.bundle, GameVariables.level), hintsEnabledOnThisLevel);
				
				string eventName = "Used a hint";
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("Bundle", GameVariables.bundle.ToString());
				parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
				FlurryBinding.logEventWithParameters(eventName, parameters, false);
				
				GameVariables.flashHintsButtonCounter = 0;
				isHintButtonFlashing = false;
			}
		}		
		
		StopAllCoroutines();
		StartCoroutine(UndoTurnsTillLastCorrectMove());
	}
	
	/// <summary>
	/// Requests the three hint products and polls each frame until the listener clears its waiting
	/// flag. Returned prices are stored in PlayerPrefs and in the label fields. While it runs,
	/// isUpdatingProductList keeps the "product request failed" panel hidden.
	/// </summary>
	public IEnumerator GetProductData()
	{
		isUpdatingProductList = true;
		
		StoreKitBinding.requestProductData("HintPackSmall,HintPackLarge,HintPackExtraLarge");
		storeListener.waitingOnProductData = true;
		
		// One frame passes before the wait loop checks the listener flag.
		yield return null;

		do
		{
			yield return null;
		} while (storeListener.waitingOnProductData);
		
		if (storeListener.products != null)
		{
			foreach (StoreKitProduct product in storeListener.products)
			{
				if (product.productIdentifier == "HintPackSmall")
				{
					PlayerPrefs.SetString("HintPackSmallPrice", product.formattedPrice);
				}
				if (product.productIdentifier == "HintPackLarge")
				{
					PlayerPrefs.SetString("HintPackLargePrice", product.formattedPrice);
				}
				if (product.productIdentifier == "HintPackExtraLarge")
				{
					PlayerPrefs.SetString("HintPackExtraLargePrice", product.formattedPrice);
				}
			}
			hintPackSmallPrice = PlayerPrefs.GetString("HintPackSmallPrice");
			hintPackLargePrice = PlayerPrefs.GetString("HintPackLargePrice");
			hintPackExtraLargePrice = PlayerPrefs.GetString("HintPackExtraLargePrice");
			
			storeListener.productListFailed = false;
			storeListener.products = null;
			isUpdatingProductList = false;
		}
		else
		{
			isUpdatingProductList = false;
		}
		
		yield break;
	}
	
	/// <summary>
	/// The last pack the player tried to buy, reported with each purchase outcome event.
	/// </summary>
	private string hintPackType = string.Empty;
	
	/// <summary>
	/// Immediate-mode GUI, called several times per frame for layout, input and repaint. In play
	/// mode it draws, in order, the labels, a modal daily-bonus panel, the game-over panels, the
	/// hint button and its panels, and the game buttons. In edit mode it draws the editor controls
	/// instead.
	/// </summary>
	private void OnGUI()
	{
		if(!inputEnabled)
		{
			return;
		}
		
		if (mode == GameMode.Play)
		{
			
			GUI.skin = gui_skin;
			// A lower GUI.depth draws above OnGUI scripts that use a higher depth.
			GUI.depth = -10;
			
			GUICustomMethods.OutlineLabel(levelDisplayRect, onScreenLevel, gui_skin.customStyles[14], outlineLevelLabelColour, inlineLevelLabelColour, 1);
			GUICustomMethods.OutlineLabel(turnDisplayRect, onScreenTurns, gui_skin.customStyles[14], outlineTurnLabelColour, inlineTurnLabelColor, 1);

		#region daily bonus
			bool pressed = false;
			
			// While a bonus is available, only this panel and the two labels are drawn. The early
			// return hides every other button until the bonus is claimed.
			if(isBonusAvaliable)
			{
				GUI.Box(hintConfirmPanelRect, "Congratulations!\n\nYou have been rewarded\n1 bonus hint for playing today.", gui_skin.customStyles[25]);
				
				if(GUI.Button(hintClaimRect, string.Empty, gui_skin.customStyles[12]))
				{					
					dailyBonus.ClaimDailyBonus();
					isBonusAvaliable = false;
					// The claimed hint goes into both the balance and the pending adjustment.
					hints += dailyHintBonus;
					
					PlayerPrefs.SetInt("HintAdjustment", PlayerPrefs.GetInt("HintAdjustment") + dailyHintBonus);

					SoundManager.instance.PlayOneShot("HUI_Button1");
				}
				
				// The label moves down by hintLabelAdjustement while the pointer is held over the
				// button, then moves back after drawing. Event.current.mousePosition already uses
				// GUI coordinates, so no flip is needed.
				pressed = false;
				if(Input.GetMouseButton(0))
				{
					if(hintClaimRect.Contains(Event.current.mousePosition))
					{
						hintClaimRectLabel.y += hintLabelAdjustement;
						pressed = true;
					}
				}
				
				GUI.Label(hintClaimRectLabel, "Claim", gui_skin.customStyles[24]);
				
				if(pressed)
				{
					hintClaimRectLabel.y -= hintLabelAdjustement;
				}
				
				return;
			}
		#endregion
		
		#region game over panels
			// The win panel tints the fade texture with fadeColor, redraws the level label copy
			// and places the panel group at the animated height.
			if (gameOverPanelState == GameOverState.Win)
			{
				GUI.color = fadeColor;
				GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), fadeToBlack);
				
				GUI.color = Color.white;
				GUICustomMethods.OutlineLabel(levelDisplayRect, onScreenLevelGameOver, gui_skin.customStyles[14], outlineLevelLabelColour, inlineLevelLabelColour, 1);
				// The panel's y is reassigned from panelPositionY on every pass, so the slide
				// animation shows up here.
				gameOverPanel.y = panelPositionY;
				
				GUI.BeginGroup(gameOverPanel, gui_skin.customStyles[5]);
				
				GUI.Box(winPerfectBox, string.Empty, gui_skin.customStyles[9]);

				if (GUI.Button(winResetButton, string.Empty, gui_skin.customStyles[3]))
				{
					string eventName = "Level Complete Button Used";
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("Button Used", "Reset");
					parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
					FlurryBinding.logEventWithParameters(eventName, parameters, false);
					
					Reset();
				}
				
				if (GUI.Button(winNextButton, string.Empty, gui_skin.customStyles[6]))
				{
					LoadingHandler.instance.StartLoadingScreen();
					
					string eventName = "Level Complete Button Used";
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("Button Used", "Next Level");
					parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
					FlurryBinding.logEventWithParameters(eventName, parameters, false);
					
					// If the bundle has more boards, the next level loads. Otherwise play moves to
					// the next bundle in play order, clamped at the last one, at level 0, and the
					// bundle select scene loads. displayBundles is set only when the current
					// bundle index is totalBundles - 1.
					if (GameVariables.level < GameBoard.Instance.TotalSavedGameBoards - 1)
					{
						GameVariables.level++;
						Application.LoadLevelAsync("Sliders");
					}
					else
					{
						if(GameVariables.bundle == GameVariables.totalBundles - 1)
						{
							GameVariables.displayBundles = true;
						}
						else
						{
							GameVariables.displayBundles = false;
						}
						GameVariables.bundle = GameVariables.orderToBundle[Mathf.Min(GameVariables.bundleToOrder[GameVariables.bundle] + 1, GameVariables.totalBundles - 1)];
						GameVariables.level = 0;
						Application.LoadLevelAsync("BundleSelect");
					}
					SoundManager.instance.PlayOneShot("HUI_ButtonLevelSelect");
				}
				if (GUI.Button(winMenuButton, string.Empty, gui_skin.customStyles[4]))
				{
					string eventName = "Level Complete Button Used";
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("Button Used", "Menu");
					parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
					FlurryBinding.logEventWithParameters(eventName, parameters, false);
					
					GameVariables.displayBundles = false;
					LoadingHandler.instance.StartLoadingScreen();
					Application.LoadLevel("BundleSelect");
					SoundManager.instance.PlayOneShot("HUI_Button4");
				}
				GUI.EndGroup();
			}
			
			// The pass panel offers the same reset, next and menu actions as the win panel and
			// adds this level's turn count and best turn count.
			if (gameOverPanelState == GameOverState.Pass)
			{
				GUI.color = fadeColor;
				GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), fadeToBlack);
				
				GUI.color = Color.white;
				GUICustomMethods.OutlineLabel(levelDisplayRect, onScreenLevelGameOver, gui_skin.customStyles[14], outlineLevelLabelColour, inlineLevelLabelColour, 1);
				gameOverPanel.y = panelPositionY;
				
				GUI.BeginGroup(gameOverPanel, gui_skin.customStyles[8]);
				


				if (GUI.Button(winResetButton, string.Empty, gui_skin.customStyles[3]))
				{
					string eventName = "Level Pass Button Used";
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("Button Used", "Reset");
					parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
					FlurryBinding.logEventWithParameters(eventName, parameters, false);
					Reset();
				}
				if (GUI.Button(winNextButton, string.Empty, gui_skin.customStyles[6]))
				{
					LoadingHandler.instance.StartLoadingScreen();
					
					string eventName = "Level Pass Button Used";
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("Button Used", "Next Level");
					parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
					FlurryBinding.logEventWithParameters(eventName, parameters, false);
					
					if (GameVariables.level < GameBoard.Instance.TotalSavedGameBoards - 1)
					{
						GameVariables.level++;
						Application.LoadLevel("Sliders");
					}
					else
					{
						if(GameVariables.bundle == GameVariables.totalBundles - 1)
						{
							GameVariables.displayBundles = true;
						}
						else
						{
							GameVariables.displayBundles = false;
						}
						GameVariables.bundle = GameVariables.orderToBundle[Mathf.Min(GameVariables.bundleToOrder[GameVariables.bundle] + 1, GameVariables.totalBundles - 1)];
						GameVariables.level = 0;
						Application.LoadLevel("BundleSelect");
					}
					SoundManager.instance.PlayOneShot("HUI_ButtonLevelSelect");
				}
				if (GUI.Button(winMenuButton, string.Empty, gui_skin.customStyles[4]))
				{
					string eventName = "Level Pass Button Used";
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("Button Used", "Menu");
					parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
					FlurryBinding.logEventWithParameters(eventName, parameters, false);
					
					GameVariables.displayBundles = false;
					LoadingHandler.instance.StartLoadingScreen();
					Application.LoadLevel("BundleSelect");
					SoundManager.instance.PlayOneShot("HUI_Button4");
				}
				
				GUI.Label(passScoreLabel, turns.ToString(), gui_skin.customStyles[15]);
				GUI.Label(passBestLabel, GameBoard.Instance.bestSolutionTime.ToString(), gui_skin.customStyles[15]);
				
				GUI.EndGroup();
			}

			// The lose panel adds undo, a score and the best turn count.
			if (gameOverPanelState == GameOverState.Lose)
			{
				GUI.color = fadeColor;
				GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), fadeToBlack);
				
				GUI.color = Color.white;
				GUICustomMethods.OutlineLabel(levelDisplayRect, onScreenLevelGameOver, gui_skin.customStyles[14], outlineLevelLabelColour, inlineLevelLabelColour, 1);
				
				gameOverPanel.y = panelPositionY;
				
				GUI.BeginGroup(gameOverPanel, gui_skin.customStyles[7]);


				
				// The extra label appears once turns exceed the best by more than one; with a best
				// of 5 it shows from 7 turns.
				if(turns > GameBoard.Instance.bestSolutionTime + 1)
				{
					GUI.Label(loseTooManyTurns, string.Empty, gui_skin.customStyles[21]);
				}
				
				if (GUI.Button(loseResetButton, string.Empty, gui_skin.customStyles[3]))
				{
					
					string eventName = "Level Lost Button Used";
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("Button Used", "Reset");
					parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
					FlurryBinding.logEventWithParameters(eventName, parameters, false);
					
					Reset();
				}
				if (GUI.Button(loseUndoButton, string.Empty, gui_skin.customStyles[1]))
				{
					// Acts only when no turn is running and at least one turn can be undone. The
					// panel is moved off screen again, all coroutines stop, and UndoTurn(true)
					// rewinds one turn and restarts Play. If the game is no longer lost,
					// RenderTextObjects then resets the state to None.
					if (turnIsInProgress == false && movesPerformedForEachTurn.Count > 0)
					{
						string eventName = "Undo";
						Dictionary<string, string> parameters = new Dictionary<string, string>();
						
						parameters.Add("Bundle", GameVariables.bundle.ToString());
						parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));

						FlurryBinding.logEventWithParameters(eventName, parameters, false);
						
						if(FlurryHandler.instance != null)
						{
							FlurryHandler.instance.IncreaseUndoCount();
						}
						
						string eventName2 = "Level Lost Button Used";
						Dictionary<string, string> parameters2 = new Dictionary<string, string>();
						parameters2.Add("Button Used", "Undo");
						parameters2.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
						FlurryBinding.logEventWithParameters(eventName2, parameters2, false);
						
						panelPositionY = Screen.height * 2;
						
						StopAllCoroutines();
						Debug.Log("turns = " + turns + " target = " + GameBoard.Instance.bestSolutionTime);
						StartCoroutine(UndoTurn(true));
					}

					SoundManager.instance.PlayOneShot("HUI_ButtonReverseMove");
				}
				if (GUI.Button(loseMenuButton, string.Empty, gui_skin.customStyles[4]))
				{
					string eventName = "Level Lost Button Used";
					Dictionary<string, string> parameters = new Dictionary<string, string>();
					parameters.Add("Button Used", "Menu");
					parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
					FlurryBinding.logEventWithParameters(eventName, parameters, false);
					
					GameVariables.displayBundles = false;
					LoadingHandler.instance.StartLoadingScreen();
					Application.LoadLevel("BundleSelect");
					SoundManager.instance.PlayOneShot("HUI_Button4");
				}
				
				// The turn count is shown only when the loss came from the turn limit; any other
				// loss shows "-".
				string loseScoreLabelText = (GameBoard.Instance.IsPlayerLossDueToTurnLimit == true) ? turns.ToString() : "-";
				
				GUI.Label(loseScoreLabel, loseScoreLabelText, gui_skin.customStyles[15]);
				GUI.Label(loseBestLabel, GameBoard.Instance.bestSolutionTime.ToString(), gui_skin.customStyles[15]);
				
				GUI.EndGroup();
			}
		#endregion
			
		#region Hints
			// Hint controls are drawn only while no game-over panel is up.
			if(gameOverPanelState == GameOverState.None)
			{
				// The hint button is disabled while a hint panel is open or a turn is running.
				if(showConfirmHintPanel || showHintsPanel || turnIsInProgress)
				{
					GUI.enabled = false;
				}
				
				bool buttonPressed = false;
				
				if(Input.GetMouseButton(0))
				{
					
					if(hintRect.Contains(Event.current.mousePosition))
					{
						// Pressing moves the count text down through style 2's top padding. It is
						// restored after the button is drawn so the skin does not drift.
						gui_skin.customStyles[2].padding.top += hintLabelAdjustement;
						buttonPressed = true;
					}
				}
				
				// The tooltip appears in the first bundle, from the third level on, until the
				// button has been pressed three times.
				if(hintPressCount < 3 && GameVariables.level != 0 && GameVariables.level != 1 && GameVariables.bundle == 0)
				{
					GUICustomMethods.OutlineLabel(hintToolTipRect, "Hint");
				}
				
				// With hints left and hints already used on this level, a hint is spent at once.
				// With hints left but none used here, a confirmation panel opens. With none left,
				// the purchase panel opens. Opening a panel stops Play, so the board ignores input
				// until a panel action restarts it.
				if (GUI.Button(hintRect, hints.ToString() , gui_skin.customStyles[2]))
				{	
					Debug.LogError("343");
					hintPressCount++;
					P31Prefs.setInt("HintPressCount", hintPressCount);
					
					storeListener.hints = hints;
					
					if(hints > 0)
					{
						if(hintsEnabledOnThisLevel > 0)
						{
							UseHint();
						}
						else
						{
							StopAllCoroutines();
							storeListener.productListFailed = false;
							showConfirmHintPanel = true;
						}
					}
					else if(hints == 0)
					{
						StopAllCoroutines();
						showHintsPanel = true;
					}

					SoundManager.instance.PlayOneShot("HUI_ButtonHint");
				}
				
				// Draws the flash overlay centred on the hint button and scaled by hintScale. For
				// a 128-pixel button at 1.2 it is 153.6 pixels wide and starts 12.8 pixels left of
				// the button.
				if(isHintButtonFlashing && !buttonPressed)
				{
					Rect hintFlashRect = new Rect(hintRect.x + hintRect.width/2 - (hintRect.width * hintScale)/2, hintRect.y + hintRect.width/2 - (hintRect.width * hintScale)/2, hintRect.width * hintScale, hintRect.height * hintScale);
					GUI.Box(hintFlashRect, string.Empty, gui_skin.customStyles[23]);
				}
				
				if(buttonPressed)
				{
					gui_skin.customStyles[2].padding.top -= hintLabelAdjustement;
				}
				
				
				// Re-enables the GUI so the panels below react to input.
				GUI.enabled = true;
				
				#region Hints Panels
				//HINTS PANEL//
				//***********//
				
				if(showConfirmHintPanel)
				{
					GUI.Box(hintConfirmPanelRect, "Play a hint?", gui_skin.customStyles[18]);
					
					//YES BUTTON
					if(GUI.Button(hintConfirmYesRect, string.Empty, gui_skin.customStyles[16]))
					{
                        UseHint();
						showConfirmHintPanel = false;
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
					
					//NO BUTTON
					if(GUI.Button(hintConfirmNoRect, string.Empty, gui_skin.customStyles[17]))
					{
						StartCoroutine(Play());
						showConfirmHintPanel = false;
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
				}
				
				// The purchase panel shows only when the tell-a-friend sub-panel is closed and no
				// store request, store result or social request is pending. Each of those states
				// has its own panel below.
				if(showHintsPanel 
				&& !showTellAFriendPanel
				&& storeListener.waitingPurchase == false
				&& storeListener.productListFailed == false
				&& storeListener.b_purchaseCancelled == false
				&& storeListener.b_purchaseFailed == false
				&& storeListener.b_purchaseSuccess == false
				&& !IsProcessingTellAFriend())
				{
					GUI.skin.label.alignment = TextAnchor.MiddleCenter;
					GUI.Box(hintPanelRect, string.Empty, gui_skin.customStyles[10]);
					
					GUI.Label(hintPanelLabelRect, string.Format("You have {0} Hints", hints), gui_skin.customStyles[24]);
					
					// Buying proceeds only if the device allows payments. It records the pack,
					// requests its product data, marks the listener as waiting, and
					// ConnectingToStore buys once the product list arrives.
					if(GUI.Button(hintPanelBuySmallRect, string.Empty, gui_skin.customStyles[12]))
					{
						if(StoreKitBinding.canMakePayments())
						{
							string eventName = "Bought Hints";
							Dictionary<string, string> parameters = new Dictionary<string, string>();
							parameters.Add("Bundle", GameVariables.bundle.ToString());
							parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
							parameters.Add("Size", "Small");
							FlurryBinding.logEventWithParameters(eventName, parameters, false);
							
							hintPackType = "HintPackSmall";
							
							StoreKitBinding.requestProductData("HintPackSmall");
							storeListener.waitingList = true;
							storeListener.waitingPurchase = true;
							StartCoroutine(ConnectingToStore("HintPackSmall"));
						}
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
					
					buttonPressed = false;
					
					if(Input.GetMouseButton(0))
					{
						if(hintPanelBuySmallRect.Contains(Event.current.mousePosition))
						{
							hintPanelBuySmallLabelRect.y += hintLabelAdjustement;
							buttonPressed = true;
						}
					}
					
					// The label reads "Buy n Hints", with a price line added once a price is
					// known.
					string buySmallHints = string.Format("Buy {0} Hints", storeListener.hintPackSmall);
					if(hintPackSmallPrice != string.Empty)
					{
						buySmallHints += string.Format("\n({0})", hintPackSmallPrice);
					}
					GUI.Label(hintPanelBuySmallLabelRect, buySmallHints, gui_skin.customStyles[24]);
					
					if(buttonPressed)
					{
						hintPanelBuySmallLabelRect.y -= hintLabelAdjustement;
					}
					
					if(GUI.Button(hintPanelBuyLargeRect, string.Empty, gui_skin.customStyles[12]))
					{
						if(StoreKitBinding.canMakePayments())
						{
							string eventName = "Bought Hints";
							Dictionary<string, string> parameters = new Dictionary<string, string>();
							parameters.Add("Bundle", GameVariables.bundle.ToString());
							parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
							parameters.Add("Size", "Large");
							FlurryBinding.logEventWithParameters(eventName, parameters, false);
							
							hintPackType = "HintPackLarge";
							
							StoreKitBinding.requestProductData("HintPackLarge");
							storeListener.waitingList = true;
							storeListener.waitingPurchase = true;
							StartCoroutine(ConnectingToStore("HintPackLarge"));
						}
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
					
					buttonPressed = false;
					
					if(Input.GetMouseButton(0))
					{
						if(hintPanelBuyLargeRect.Contains(Event.current.mousePosition))
						{
							hintPanelBuyLargeLabelRect.y += hintLabelAdjustement;
							buttonPressed = true;
						}
					}
					
					string buyLargeHints = string.Format("Buy {0} Hints", storeListener.hintPackLarge);
					if(hintPackLargePrice != string.Empty)
					{
						buyLargeHints += string.Format("\n({0})", hintPackLargePrice);
					}
					GUI.Label(hintPanelBuyLargeLabelRect, buyLargeHints, gui_skin.customStyles[24]);
					
					if(buttonPressed)
					{
						hintPanelBuyLargeLabelRect.y -= hintLabelAdjustement;
					}
					
					if(GUI.Button(hintPanelBuyExtraLargeRect, string.Empty, gui_skin.customStyles[12]))
					{
						if(StoreKitBinding.canMakePayments())
						{
							string eventName = "Bought Hints";
							Dictionary<string, string> parameters = new Dictionary<string, string>();
							parameters.Add("Bundle", GameVariables.bundle.ToString());
							parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
							parameters.Add("Size", "Extra Large");
							FlurryBinding.logEventWithParameters(eventName, parameters, false);
							
							hintPackType = "HintPackExtraLarge";
							
							StoreKitBinding.requestProductData("HintPackExtraLarge");
							storeListener.waitingList = true;
							storeListener.waitingPurchase = true;
							StartCoroutine(ConnectingToStore("HintPackExtraLarge"));
						}
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
					
					buttonPressed = false;
					
					if(Input.GetMouseButton(0))
					{
						if(hintPanelBuyExtraLargeRect.Contains(Event.current.mousePosition))
						{
							hintPanelBuyExtraLargeLabelRect.y += hintLabelAdjustement;
							buttonPressed = true;
						}
					}
					
					string buyExtraLargeHints = string.Format("Buy {0} Hints", storeListener.hintPackExtraLarge);
					if(hintPackExtraLargePrice != string.Empty)
					{
						buyExtraLargeHints += string.Format("\n({0})", hintPackExtraLargePrice);
					}
					GUI.Label(hintPanelBuyExtraLargeLabelRect, buyExtraLargeHints, gui_skin.customStyles[24]);
					
					if(buttonPressed)
					{
						hintPanelBuyExtraLargeLabelRect.y -= hintLabelAdjustement;
					}
					
					// The rating offer can be claimed once. It grants ratingHintBonus hints to the
					// balance and pending adjustment, opens the platform's review page, closes the
					// panel and restarts Play. After it is claimed, the same slot offers
					// tell-a-friend.
					if (P31Prefs.getBool("recievedRateBonus") == false)
					{
						if (GUI.Button(hintPanelRateRect, string.Empty, gui_skin.customStyles[12]))
						{
							FlurryBinding.logEvent("Rated for hint", false);
							P31Prefs.setBool("recievedRateBonus", true);
							hints = hints + ratingHintBonus;
							PlayerPrefs.SetInt("HintAdjustment", PlayerPrefs.GetInt("HintAdjustment") + ratingHintBonus);
							
							SoundManager.instance.PlayOneShot("HUI_Button1");
							if (Application.platform == RuntimePlatform.IPhonePlayer)
							{
								Application.OpenURL("itms-apps://ax.itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=APP_STORE_ID");
							}
							else if (Application.platform == RuntimePlatform.Android)
							{
								Application.OpenURL("https://play.google.com/store/apps/details?id=com.quanovex.hairyballs&reviewId=0");
							}
							else
							{
								Application.OpenURL("https://userpub.itunes.apple.com/WebObjects/MZUserPublishing.woa/wa/addUserReview?id=APP_STORE_ID&type=Purple+Software");
							}
							
							StartCoroutine(Play());
							showHintsPanel = false;
						}
						
						ReactiveLabel(hintPanelRateRect, hintPanelRateLabelRect, "Rate for "+ratingHintBonus+" hints", gui_skin.customStyles[24]);
					}
					else
					{
						if (GUI.Button(hintPanelRateRect, string.Empty, gui_skin.customStyles[12]))
						{
							SoundManager.instance.PlayOneShot("HUI_Button1");
							showTellAFriendPanel = true;
						}
						
						// The fallback label is used once the diminishing bonus has reached zero.
						string tellAFriendLabel = "Tell A Friend, 0 Hints.";
						int bonusTellAFriendHintCount = GetTellAFriendHintBonusAmount();
						
						if(bonusTellAFriendHintCount > 0)
						{
							tellAFriendLabel = string.Format("Tell a friend for {0} hints", bonusTellAFriendHintCount);
						}
						
						ReactiveLabel(hintPanelRateRect, hintPanelRateLabelRect, tellAFriendLabel, gui_skin.customStyles[24]);
					}
					
					if(GUI.Button(hintPanelCloseRect, string.Empty, gui_skin.customStyles[11]))
					{
						StartCoroutine(Play());
						showHintsPanel = false;
						showTellAFriendPanel = false;
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
					
					GUI.Box(hintBestDealRect, string.Empty, gui_skin.customStyles[22]);
					
					GUI.Box(hintPanelIconRect, string.Empty, gui_skin.customStyles[13]);
					
				}
				
				// The tell-a-friend sub-panel reuses the purchase panel's slots: the rate slot for
				// Facebook, the small-pack slot for Twitter and the extra-large slot for Back.
				if(showHintsPanel 
				&& showTellAFriendPanel
				&& storeListener.waitingPurchase == false
				&& storeListener.productListFailed == false
				&& storeListener.b_purchaseCancelled == false
				&& storeListener.b_purchaseFailed == false
				&& storeListener.b_purchaseSuccess == false
				&& !IsProcessingTellAFriend())
				{
					GUI.skin.label.alignment = TextAnchor.MiddleCenter;
					GUI.Box(hintPanelRect, string.Empty, gui_skin.customStyles[10]);
					GUI.Box(hintPanelIconRect, string.Empty, gui_skin.customStyles[13]);
					GUI.Label(hintPanelLabelRect, string.Format("You have {0} Hints", hints), gui_skin.customStyles[24]);
					
					if (GUI.Button(hintPanelRateRect, string.Empty, gui_skin.customStyles[12]))
					{
						SoundManager.instance.PlayOneShot("HUI_Button1");
						CoroutineTask.StartManagedCoroutine(PostFacebookMessage());
					}
					ReactiveLabel(hintPanelRateRect, hintPanelRateLabelRect, "Facebook", gui_skin.customStyles[24]);
					
					if(GUI.Button(hintPanelBuySmallRect, string.Empty, gui_skin.customStyles[12]))
					{
						SoundManager.instance.PlayOneShot("HUI_Button1");
						CoroutineTask.StartManagedCoroutine(PostTwitterMessage(true));
					}
					ReactiveLabel(hintPanelBuySmallRect, hintPanelBuySmallLabelRect, "Twitter", gui_skin.customStyles[24]);
					
					if(GUI.Button(hintPanelBuyExtraLargeRect, string.Empty, gui_skin.customStyles[12]))
					{
						showTellAFriendPanel = false;
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
					ReactiveLabel(hintPanelBuyExtraLargeRect, hintPanelBuyExtraLargeLabelRect, "Back", gui_skin.customStyles[24]);
					
					if(GUI.Button(hintPanelCloseRect, string.Empty, gui_skin.customStyles[11]))
					{
						StartCoroutine(Play());
						showHintsPanel = false;
						showTellAFriendPanel = false;
						SoundManager.instance.PlayOneShot("HUI_Button1");
	
					}
				}
							
				
				// Facebook status panels. Connecting shows a wait box. A failed or timed-out
				// request can be closed, which resets the status, closes the hint panels and
				// restarts Play.
				if(facebookListener.status == FacebookEventListener.Status.Connecting)
				{
					GUI.Box(hintConfirmPanelRect, "Connecting to \nFacebook.\n\nPlease wait.", gui_skin.customStyles[20]);
				}
				if(facebookListener.status == FacebookEventListener.Status.RequestFailed)
				{
					GUI.Box(hintPurchaseRect, "Facebook request failed.", gui_skin.customStyles[19]);
					
					if(GUI.Button(hintPurchaseCloseRect, string.Empty, gui_skin.customStyles[11]))
					{
						StartCoroutine(Play());
						showHintsPanel = false;
						showTellAFriendPanel = false;
						facebookListener.status = FacebookEventListener.Status.None;
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}	
				}
				
				if(facebookListener.status == FacebookEventListener.Status.TimedOut)
				{
					GUI.Box(hintPurchaseRect, "Facebook request \n timed out.", gui_skin.customStyles[19]);
					
					if(GUI.Button(hintPurchaseCloseRect, string.Empty, gui_skin.customStyles[11]))
					{
						StartCoroutine(Play());
						showHintsPanel = false;
						showTellAFriendPanel = false;
						facebookListener.status = FacebookEventListener.Status.None;
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
				}
				
				// Twitter status panels work the same way, with an extra panel for a validated
				// post.
				if(twitterListener.status == TwitterEventListener.Status.Connecting)
				{
					GUI.Box(hintConfirmPanelRect, "Connecting to \nTwitter.\n\nPlease wait.", gui_skin.customStyles[20]);
				}
				if(twitterListener.status == TwitterEventListener.Status.RequestFailed)
				{
					GUI.Box(hintPurchaseRect, "Twitter request failed.", gui_skin.customStyles[19]);
					
					if(GUI.Button(hintPurchaseCloseRect, string.Empty, gui_skin.customStyles[11]))
					{
						StartCoroutine(Play());
						showHintsPanel = false;
						showTellAFriendPanel = false;
						twitterListener.status = TwitterEventListener.Status.None;
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}	
				}
				
				if(twitterListener.status == TwitterEventListener.Status.TimedOut)
				{
					GUI.Box(hintPurchaseRect, "Twitter request \n timed out.", gui_skin.customStyles[19]);
					
					if(GUI.Button(hintPurchaseCloseRect, string.Empty, gui_skin.customStyles[11]))
					{
						StartCoroutine(Play());
						showHintsPanel = false;
						showTellAFriendPanel = false;
						twitterListener.status = TwitterEventListener.Status.None;
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
				}
				
				if(twitterListener.status == TwitterEventListener.Status.PostValidated)
				{
					GUI.Box(hintPurchaseRect, "Twitter post successful. \n Thank you.", gui_skin.customStyles[19]);
					
					if(GUI.Button(hintPurchaseCloseRect, string.Empty, gui_skin.customStyles[11]))
					{
						StartCoroutine(Play());
						showHintsPanel = false;
						showTellAFriendPanel = false;
						twitterListener.status = TwitterEventListener.Status.None;
						SoundManager.instance.PlayOneShot("HUI_Button1");
					}
				}
						
				// Store states are checked in a fixed order with else-if, so only the first match
				// shows: waiting, list failed (unless a list is still loading), cancelled, failed,
				// success.
				if(showHintsPanel
				&& storeListener.waitingPurchase == true)
				{
					GUI.Box(hintConfirmPanelRect, "Connecting to store.\nPlease wait.", gui_skin.customStyles[20]);
				}			
				else if(showHintsPanel
				&& storeListener.waitingPurchase == false
				&& storeListener.productListFailed == true
				&& !storeListener.waitingList
				&& !isUpdatingProductList)
				{
					// Closing logs the outcome, restarts Play and clears the listener's failure
					// flag.
					GUI.Box(hintPurchaseRect, "Product request failed.\nMake sure your device is\n connected to the internet.", gui_skin.customStyles[19]);
					
					if(GUI.Button(hintPurchaseCloseRect, string.Empty, gui_skin.customStyles[11]))
					{
						//Log to FLURRY HERE
						string eventName = "Processed Bought Hints";
						Dictionary<string, string> parameters = new Dictionary<string, string>();
						parameters.Add("Bundle", GameVariables.bundle.ToString());
						parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
						parameters.Add("Size", hintPackType);
						parameters.Add("Process Result", "Product Request Failed");
						FlurryBinding.logEventWithParameters(eventName, parameters, false);
						
						StartCoroutine(Play());
						showHintsPanel = false;
						SoundManager.instance.PlayOneShot("HUI_Button1");
						
						//required if the product list fails and wont let the player back
						storeListener.productListFailed = false;
					}
				}
				else if(showHintsPanel
				&& storeListener.waitingPurchase == false
				&& storeListener.b_purchaseCancelled == true)
				{
					GUI.Box(hintPurchaseRect, "Purchase cancelled.", gui_skin.customStyles[19]);
					
					if(GUI.Button(hintPurchaseCloseRect, string.Empty, gui_skin.customStyles[11]))
					{
						//Log to FLURRY HERE
						string eventName = "Processed Bought Hints";
						Dictionary<string, string> parameters = new Dictionary<string, string>();
						parameters.Add("Bundle", GameVariables.bundle.ToString());
						parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
						parameters.Add("Size", hintPackType);
						parameters.Add("Process Result", "Product Request Cancled");
						FlurryBinding.logEventWithParameters(eventName, parameters, false);
						
						StartCoroutine(Play());
						showHintsPanel = false;
						SoundManager.instance.PlayOneShot("HUI_Button1");
						productRequestFailed = false;
						storeListener.b_purchaseCancelled = false;
					}
				}
				else if(showHintsPanel
				&& storeListener.waitingPurchase == false
				&& storeListener.b_purchaseFailed == true)
				{
					GUI.Box(hintPurchaseRect, "Unable to complete\n purchase.", gui_skin.customStyles[19]);
					
					if(GUI.Button(hintPurchaseCloseRect, string.Empty, gui_skin.customStyles[11]))
					{
						//Log to FLURRY HERE
						string eventName = "Processed Bought Hints";
						Dictionary<string, string> parameters = new Dictionary<string, string>();
						parameters.Add("Bundle", GameVariables.bundle.ToString());
						parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
						parameters.Add("Size", hintPackType);
						parameters.Add("Process Result", "Unable to Process");
						FlurryBinding.logEventWithParameters(eventName, parameters, false);
						
						StartCoroutine(Play());
						showHintsPanel = false;
						SoundManager.instance.PlayOneShot("HUI_Button1");
						productRequestFailed = false;
						storeListener.b_purchaseFailed = false;
					}
				}
				else if(showHintsPanel
				&& storeListener.waitingPurchase == false
				&& storeListener.b_purchaseSuccess == true)
				{
					GUI.Box(hintPurchaseRect, "Hints successfully\n purchased.", gui_skin.customStyles[19]);
					
					if(GUI.Button(hintPurchaseCloseRect, string.Empty, gui_skin.customStyles[11]))
					{
						// Closing the success panel adds the listener's purchased amount to both
						// the balance and the pending adjustment, logs the outcome, turns ads off
						// and restarts Play.
						showHintsPanel = false;
						FlurryHandler.instance.DisableAds();
						//Log to FLURRY HERE
						string eventName = "Processed Bought Hints";
						Dictionary<string, string> parameters = new Dictionary<string, string>();
						parameters.Add("Bundle", GameVariables.bundle.ToString());
						parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
						parameters.Add("Size", hintPackType);
						parameters.Add("Process Result", "Successful");
						FlurryBinding.logEventWithParameters(eventName, parameters, false);
						
						string eventName2 = "Hints Successfully Bought";
						Dictionary<string, string> parameters2 = new Dictionary<string, string>();
						parameters2.Add("Bundle", GameVariables.bundle.ToString());
						parameters2.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
						parameters2.Add("Size", hintPackType);
						FlurryBinding.logEventWithParameters(eventName2, parameters2, false);
						
						StartCoroutine(Play());
						SoundManager.instance.PlayOneShot("HUI_Button1");
						productRequestFailed = false;
						
						hints += storeListener.hints;
						PlayerPrefs.SetInt("HintAdjustment", PlayerPrefs.GetInt("HintAdjustment") + storeListener.hints);
						storeListener.b_purchaseSuccess = false;
					}
				}
				//***********//
				#endregion
			}
		#endregion
			
		#region Game buttons
			// Reset is disabled only while a hint panel is open. Undo is also disabled while a
			// turn runs. Menu follows the panel rule again.
			if(gameOverPanelState == GameOverState.None)
			{
				//dont enable buttons if in any hint panel
				if (showConfirmHintPanel || showHintsPanel)
				{
					GUI.enabled = false;
				}
				
				if(GUI.Button(resetRect, string.Empty, gui_skin.customStyles[3]))
				{
					Reset();
				}
				
				if (turnIsInProgress)
				{
					GUI.enabled = false;
				}
				
				// In the first bundle, after its first level, the undo tooltip shows until undo
				// has been used more than three times.
				if(undoCount <= 3 && GameVariables.level != 0 && GameVariables.bundle == 0)
				{
					GUICustomMethods.OutlineLabel(undoToolTipRect, "Undo");
				}
				
				// All coroutines, including the running Play, stop before the single undo, which
				// restarts Play itself. The persisted undo counter drives the tooltip.
				if (GUI.Button(undoRect, string.Empty, gui_skin.customStyles[1]))
				{
					if (movesPerformedForEachTurn.Count > 0)
					{
						Debug.Log("Undo Turn");
						StopAllCoroutines();
						StartCoroutine(UndoTurn(true));
						undoCount++;
						P31Prefs.setInt("UndoCount", undoCount);
						if(FlurryHandler.instance != null)
						{
							FlurryHandler.instance.IncreaseUndoCount();
						}
						string eventName = "Undo";
						Dictionary<string, string> parameters = new Dictionary<string, string>();
						
						parameters.Add("Bundle", GameVariables.bundle.ToString());
						parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));

						FlurryBinding.logEventWithParameters(eventName, parameters, false);
						
						SoundManager.instance.PlayOneShot("HUI_ButtonReverseMove");
					}
				}
				
				GUI.enabled = true;
				
				//dont enable buttons if in hint panels
				if (showConfirmHintPanel || showHintsPanel)
				{
					GUI.enabled = false;
				}
				if (GUI.Button(menuRect, string.Empty, gui_skin.customStyles[4]))
				{					
					GameVariables.displayBundles = false;
					SoundManager.instance.PlayOneShot("HUI_Button4");
					LoadingHandler.instance.StartLoadingScreen();
					Application.LoadLevel("BundleSelect");
				}
			
				GUI.enabled = true;
			}
			#endregion
		}
		
		if (mode == GameMode.Edit)
		{
			// A null skin falls back to the default skin for the editor controls.
			GUI.skin = null;
			GUIStyle centeredTextStyle = GUI.skin.GetStyle("label");
			centeredTextStyle.alignment = TextAnchor.UpperCenter;
			
			onScreenEditorText.text = "Bundle: " + GameVariables.bundle + "\nLevel: " + GameVariables.level;
			
			if (GameBoard.Instance.inSolverMode)
			{
				// While the solver runs only the stop button is shown. ExitGUI ends this OnGUI
				// pass so no other editor control is drawn.
				if (GUI.Button (new Rect((Screen.width / 2) - 150, (Screen.height / 2) - 50, 300, 100), "Press to stop"))
				{
					GameBoard.Instance.ResetSolver();
				}
				GUIUtility.ExitGUI();
			}
			
			// Saves the current board, switches the static mode to play and reloads the scene,
			// which starts Play.
			if (GUI.Button(new Rect((Screen.width * 0.5f) - 100, Screen.height * 0.85f, 200, 75), "Play"))
			{
				selectedButton = ButtonCode.None;
				GameBoard.Instance.SaveGameBoard(GameVariables.level, false);
				
				mode = GameMode.Play;
				Application.LoadLevel("Sliders");
			}
			// Creates a blank 5 by 5 board and points the level index past the last saved board,
			// so the next save adds a new board.
			if (GUI.Button(new Rect((Screen.width - 150), 0, 150, 50), "New"))
			{
				selectedButton = ButtonCode.None;
				GameBoard.Instance.CreateBlankGameBoard(5, 5);
				GameVariables.level = GameBoard.Instance.TotalSavedGameBoards;
			}
			// Keeps the current board but points the level index at a new slot, so Save writes a
			// copy.
			if (GUI.Button(new Rect((Screen.width - 150), 50, 150, 50), "Duplicate"))
			{
				selectedButton = ButtonCode.None;
				GameVariables.level = GameBoard.Instance.TotalSavedGameBoards;
			}
			if (GUI.Button(new Rect((Screen.width - 150), 100, 150, 50), "Save"))
			{
				selectedButton = ButtonCode.None;
				GameBoard.Instance.SaveGameBoard(GameVariables.level, false);
			}
			// Deleting the only remaining board is refused. Otherwise the index is clamped into
			// the new range and reloaded. With 4 boards, deleting level 3 leaves 3 boards and
			// level 2 loaded.
			if (GUI.Button(new Rect((Screen.width - 150), 150, 150, 50), "Delete"))
			{
				if (GameBoard.Instance.TotalSavedGameBoards > 1)
				{
					selectedButton = ButtonCode.None;
					GameBoard.Instance.DeleteGameBoard(GameVariables.level);
					GameVariables.level = Mathf.Clamp(GameVariables.level, 0, GameBoard.Instance.TotalSavedGameBoards - 1);
					GameBoard.Instance.LoadGameBoard(GameVariables.level);
				}
			}
			// Level arrows are disabled at either end. The assignment inside the argument updates
			// the index before the board loads.
			if (GameVariables.level <= 0)
			{
				GUI.enabled = false;
			}
			if (GUI.Button(new Rect((Screen.width * 0.5f) - 110, (Screen.height * 0.05f) + 48, 25, 25), "<"))
			{
				selectedButton = ButtonCode.None;
				GameBoard.Instance.LoadGameBoard(GameVariables.level = GameVariables.level - 1);
			}
			GUI.enabled = true;
			if (GameVariables.level >= GameBoard.Instance.TotalSavedGameBoards - 1)
			{
				GUI.enabled = false;
			}
			if (GUI.Button(new Rect((Screen.width * 0.5f) + 80, (Screen.height * 0.05f) + 48, 25, 25), ">"))
			{
				selectedButton = ButtonCode.None;
				GameBoard.Instance.LoadGameBoard(GameVariables.level = GameVariables.level + 1);
			}
			GUI.enabled = true;
			// Saves first, then runs FindSolution on GameBoard. While it runs, inSolverMode pauses
			// Edit and shows the stop button above.
			if (GUI.Button(new Rect((Screen.width - 150), 350, 150, 50), "Solve"))
			{
				selectedButton = ButtonCode.None;
				GameBoard.Instance.SaveGameBoard(GameVariables.level, false);
				GameBoard.Instance.StartCoroutine(GameBoard.Instance.FindSolution());
			}
			
			
			// Bundle arrows move between bundles and load level 0, disabled at the first and last
			// bundle.
			if (GameVariables.bundle <= 0)
			{
				GUI.enabled = false;
			}
			if (GUI.Button(new Rect((Screen.width * 0.5f) - 110, (Screen.height * 0.05f) + 8, 25, 25), "<"))
			{
				selectedButton = ButtonCode.None;
				GameVariables.level = 0;
				GameVariables.bundle--;
				GameBoard.Instance.LoadGameBoard(GameVariables.level);
			}
			GUI.enabled = true;
			if (GameVariables.bundle >= GameVariables.totalBundles - 1)
			{
				GUI.enabled = false;
			}
			
			if (GUI.Button(new Rect((Screen.width * 0.5f) + 80, (Screen.height * 0.05f) + 8, 25, 25), ">"))
			{
				selectedButton = ButtonCode.None;
				GameVariables.level = 0;
				GameVariables.bundle++;
				GameBoard.Instance.LoadGameBoard(GameVariables.level);
			}
			GUI.enabled = true;
			
			if (GameVariables.level <= 0)
			{
				GUI.enabled = false;
			}
			// These buttons move the current board one place within the bundle's order and then
			// follow it to its new index.
			if (GUI.Button(new Rect((Screen.width - 150), 200, 75, 50), "< Level"))
			{
				selectedButton = ButtonCode.None;
				GameBoard.Instance.ChangeGameBoardLevel(-1);
				GameBoard.Instance.LoadGameBoard(GameVariables.level = GameVariables.level - 1);
			}
			GUI.enabled = true;
			if (GameVariables.level >= GameBoard.Instance.TotalSavedGameBoards - 1)
			{
				GUI.enabled = false;
			}
			if (GUI.Button(new Rect((Screen.width - 75), 200, 75, 50), "Level >"))
			{
				selectedButton = ButtonCode.None;
				GameBoard.Instance.ChangeGameBoardLevel(1);
				GameBoard.Instance.LoadGameBoard(GameVariables.level = GameVariables.level + 1);
			}
			GUI.enabled = true;
			
			
			if (GameVariables.bundle <= 0)
			{
				GUI.enabled = false;
			}
			// Moves the current board to the previous bundle. The level index becomes that
			// bundle's board count, the slot it was appended to.
			if (GUI.Button(new Rect((Screen.width - 150), 250, 75, 50), "< Bundle"))
			{
				selectedButton = ButtonCode.None;
				GameBoard.Instance.ChangeGameBoardBundle(-1);
				GameVariables.bundle--;
				GameVariables.level = GameBoard.Instance.GetTotalSavedGameBoardsInBundle(GameVariables.bundle);
				GameBoard.Instance.LoadGameBoard(GameVariables.level);
			}
			GUI.enabled = true;
			if (GameVariables.bundle >= GameVariables.totalBundles - 1)
			{
				GUI.enabled = false;
			}
			if (GUI.Button(new Rect((Screen.width - 75), 250, 75, 50), "Bundle >"))
			{
				selectedButton = ButtonCode.None;
				GameBoard.Instance.ChangeGameBoardBundle(1);
				GameVariables.bundle++;
				GameVariables.level = GameBoard.Instance.GetTotalSavedGameBoardsInBundle(GameVariables.bundle);
				GameBoard.Instance.LoadGameBoard(GameVariables.level);
			}
			GUI.enabled = true;
			
			// One palette row per category, 35 pixels apart.
			for (int i = 0; i < buttons.Count; i++)
			{
				VariationButtons(30, 5 + (i * 35), i);
			}
				
			GUI.backgroundColor = (selection.name == "Clear") ? Color.green : Color.white;
			if (GUI.Button (new Rect(30, 300, 120, 30), "Clear Piece"))
			{
				selectedButton = ButtonCode.Clear;
				selection.name = "Clear";
			}
			
			GUI.backgroundColor = (selection.name == "Move") ? Color.green : Color.white;
			if (GUI.Button (new Rect(30, 335, 120, 30), "Move Piece"))
			{
				selectedButton = ButtonCode.Move;
				selection.name = "Move";
			}
			
			// Reloaded from the board each pass, so a slider change is judged against current
			// values.
			verticalAdjustment = GameBoard.Instance.VerticalCells;
			horizontalAdjustment = GameBoard.Instance.HorizontalCells;
			boardOffset = GameBoard.Instance.Offset;
			boardVertOffset = GameBoard.Instance.VerticalOffset;
			cameraZoom = GameBoard.Instance.CameraZoom;
			
			GUI.Label(new Rect(15, 425, 150, 50), "Height: " + verticalAdjustment, centeredTextStyle);
			// The expression compares the old value with the slider's new value and stores it in
			// the same step. Only a real change rebuilds a blank board at the new height and
			// width, which discards the current layout.
			if (verticalAdjustment != (verticalAdjustment = (int)GUI.HorizontalSlider(new Rect(15, 450, 150, 30), verticalAdjustment, GameBoard.minimumCellLimit, GameBoard.maximumCellLimit)))
			{
				GameBoard.Instance.CreateBlankGameBoard(verticalAdjustment, horizontalAdjustment);
			}
			GUI.Label(new Rect(15, 465, 150, 50), "Width: " + horizontalAdjustment, centeredTextStyle);
			if (horizontalAdjustment != (horizontalAdjustment = (int)GUI.HorizontalSlider(new Rect(15, 490, 150, 30), horizontalAdjustment, GameBoard.minimumCellLimit, GameBoard.maximumCellLimit)))
			{
				GameBoard.Instance.CreateBlankGameBoard(verticalAdjustment, horizontalAdjustment);
			}
			GUI.Label(new Rect(15, 505, 150, 50), "Offset: " + boardOffset);
			// Integer offsets from -10 to 10 move the board sideways or vertically.
			if (boardOffset != (boardOffset = (int)GUI.HorizontalSlider(new Rect(15, 530, 150, 30), boardOffset, -10, 10)))
			{
				GameBoard.Instance.ChangeBoardPosition(boardOffset);
			}
			GUI.Label(new Rect(15, 545, 150, 50), "Vertical Offset: " + boardVertOffset);
			if (boardVertOffset != (boardVertOffset = (int)GUI.HorizontalSlider(new Rect(15, 570, 150, 30), boardVertOffset, -10, 10)))
			{
				GameBoard.Instance.ChangeBoardVerticalPosition(boardVertOffset);
			}
			GUI.Label(new Rect(15, 585, 150, 50), "Zoom: " + cameraZoom);
			// Zoom is a float slider from 0 to 100.
			if (cameraZoom != (cameraZoom = GUI.HorizontalSlider(new Rect(15, 610, 150, 30), cameraZoom, 0, 100)))
			{
				GameBoard.Instance.ChangeCameraZoom(cameraZoom);
			}
		}
	}
	
	/// <summary>
	/// True while any Facebook or Twitter request is connecting or waiting to be dismissed. The
	/// purchase and tell-a-friend panels stay hidden while it is true.
	/// </summary>
	private bool IsProcessingTellAFriend()
	{
		if(facebookListener.status == FacebookEventListener.Status.Connecting
		|| facebookListener.status == FacebookEventListener.Status.RequestFailed
		|| facebookListener.status == FacebookEventListener.Status.TimedOut
		|| twitterListener.status == TwitterEventListener.Status.Connecting
		|| twitterListener.status == TwitterEventListener.Status.RequestFailed
		|| twitterListener.status == TwitterEventListener.Status.TimedOut
		|| twitterListener.status == TwitterEventListener.Status.PostValidated
		|| twitterListener.status == TwitterEventListener.Status.Confirmed)
		{
			return true;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Callback for the token extension. Marking the token validated ends the wait loop in
	/// PostFacebookMessage.
	/// </summary>
	private void completionHandler(System.DateTime? dt)
	{	
		Debug.Log("Tomas : facebook extend access token callback");
 		facebookListener.tokenStatus = FacebookEventListener.Status.Validated;
	}
	
	/// <summary>
	/// Posts a feed dialog and grants the tell-a-friend bonus. It fails fast with no network. A
	/// valid session first has its token extended and waits up to ConnectionTimeout seconds. An
	/// invalid session or a failed token leads to a login, which waits the same way. A valid
	/// session then shows the feed dialog and waits for the listener's result, and Validated
	/// triggers the bonus.
	/// </summary>
	private IEnumerator PostFacebookMessage()
	{
		Debug.Log("Tomas : facebook link start");
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("Tomas : facebook network Failed");
 			facebookListener.status = FacebookEventListener.Status.RequestFailed;
 			yield break;
		}
		
		if(FacebookAndroid.isSessionValid())
		{
			Debug.Log("Tomas : facebook extendAccessToken");

			string appId = Encoding.DecryptToken("FACEBOOK_APP_ID");
			string appSecret = Encoding.DecryptToken("FACEBOOK_APP_SECRET");
 
 			Facebook.instance.extendAccessToken(appId,appSecret,completionHandler);
 			facebookListener.tokenStatus = FacebookEventListener.Status.Connecting;
 			
			facebookListener.status = FacebookEventListener.Status.Connecting;
			
 			float time = 0.0f;
 			
 			do
 			{
 				// The timeout sums frame times, so it counts seconds of play rather than frames.
 				if(time >= ConnectionTimeout) 
				{
					facebookListener.status = FacebookEventListener.Status.TimedOut;
					yield break;
				}
 				
				time += Time.deltaTime;
 				yield return null;
 				
 			}while(facebookListener.tokenStatus == FacebookEventListener.Status.Connecting);
 			
			// Status returns to None so the checks below start clean.
			facebookListener.status = FacebookEventListener.Status.None;
		}

		if(!FacebookAndroid.isSessionValid() || facebookListener.tokenStatus == FacebookEventListener.Status.RequestFailed)
		{
 			facebookListener.status = FacebookEventListener.Status.Connecting;
			Debug.Log("Tomas : facebook is SessionValid, login");
 			FacebookAndroid.login();
 			
 			float time = 0.0f;
 			
 			do
 			{
 				if(time >= ConnectionTimeout) 
				{
					facebookListener.status = FacebookEventListener.Status.TimedOut;
					yield break;
				}
 				
				time += Time.deltaTime;
 				yield return null;
 				
 			}while(facebookListener.status == FacebookEventListener.Status.Connecting);
		}
		
		
		if(FacebookAndroid.isSessionValid())
		{
 			// Connecting keeps the wait box up until the listener records the dialog's result.
 			facebookListener.status = FacebookEventListener.Status.Connecting;
			Dictionary<string, string> action = new Dictionary<string, string>();
			action["name"] = "Get Hairy Balls";
			action["link"] = "https://play.google.com/store/apps/details?id=com.quanovex.hairyballs";

			Dictionary<string,string> parameters = new Dictionary<string,string>();
			parameters["link"] = "https://play.google.com/store/apps/details?id=com.quanovex.hairyballs";
			
			// The action dictionary is serialised to JSON before being passed as a parameter.
			parameters.Add("actions", MiniJsonExtensions.toJson(action));
			parameters["picture"] = "http://images.example/icon_114x114.png";
 
			parameters["name"] = "Hairy Balls";
			parameters["caption"] = "By Quanovex";
 			parameters["description"] = "Hairy Balls is a clever new logic puzzle game taking the world by storm. Easy to pickup and play, challenging to put down. If you love puzzle games and you are looking for something fun and rewarding, challenge yourself to a game of Hairy Balls.";

			FacebookAndroid.showDialog("feed", parameters); 
			Debug.Log("Tomas : facebook show feed dialog");
			
			do
 			{
 				yield return null;
 				
 			}while(facebookListener.status == FacebookEventListener.Status.Connecting);
			
			if(facebookListener.status ==  FacebookEventListener.Status.Validated)
			{
				facebookListener.status = FacebookEventListener.Status.None;
				ClaimTellAFriendHintBonus(SocialMedia.Facebook);
			}
 		}
	}
	
	/// <summary>
	/// Logs in if needed, posts a random message, and grants the bonus when the listener reports
	/// Confirmed. If the post fails because the app's access was revoked, it logs out and tries
	/// once more; the false flag stops any further retry.
	/// </summary>
	private IEnumerator PostTwitterMessage(bool isFirstAttempt)
	{
		if(Application.internetReachability == NetworkReachability.NotReachable)
		{
			twitterListener.status = TwitterEventListener.Status.RequestFailed;
			yield break;
		}
		
		if(!TwitterAndroid.isLoggedIn())
		{
			twitterListener.status = TwitterEventListener.Status.Connecting;
			TwitterAndroid.showLoginDialog();
			
			do
 			{
 				yield return null;
 				
 			}while(twitterListener.status == TwitterEventListener.Status.Connecting);
		}
		
		
		if(TwitterAndroid.isLoggedIn())
		{
 			twitterListener.status = TwitterEventListener.Status.Connecting;
			string[] twitterMessages = new string[] {"Check out Hairy Balls! Best puzzle game on the app store!", "Hairy Balls are keeping me up all night.", "Hairy Balls are very addictive.", "I've been staring at Hairy Balls all night.", "I love Hairy Balls.", "Hairy Balls are cute.", "Hairy Balls are awesome.", "Hairy Balls are great.", "You should try Hairy Balls.", "Join the Hairy Balls revolution.", "Get your Hairy Balls now!", "Everybody loves Hairy Balls", "Want to play with Hairy Balls?", "Hairy Balls is the funniest puzzle game on the app store!", "Just missed my train stop, too busy playing Hairy Balls", "Hairy Balls! Hairy Balls! Hairy Balls!", "Hairy Balls is a proven brain stimulant", "Can you handle the Hairy Balls challange?"};
			// Random.Range with int bounds excludes the upper bound, so every message index from 0
			// to Length - 1 can be chosen.
			TwitterAndroid.postStatusUpdate(twitterMessages[UnityEngine.Random.Range(0, twitterMessages.Length)]+ " http://itunes.apple.com/au/app/hairy-balls/idAPP_STORE_ID?mt=8");
 		
 			do
 			{
 				yield return null;
 				
 			}while(twitterListener.status == TwitterEventListener.Status.Connecting);
			
			if(twitterListener.status ==  TwitterEventListener.Status.Confirmed)
			{
				ClaimTellAFriendHintBonus(SocialMedia.Twitter);
			}
			
			if(twitterListener.status == TwitterEventListener.Status.RequestFailed && twitterListener.isAppRevoked == true)
			{
				twitterListener.isAppRevoked = false;
				
				if(isFirstAttempt)
				{
					twitterListener.status = TwitterEventListener.Status.None;
					
					TwitterAndroid.logout();
					CoroutineTask.StartManagedCoroutine(PostTwitterMessage(false));
					yield break;
				}
			}	
		}
	}
	
	
	public enum SocialMedia
	{
		Facebook,
		Twitter
	}
	/// <summary>
	/// Bonus for the next claim, never negative. With 2 earlier claims it is max(0, 12 - 2 * 4) =
	/// 4.
	/// </summary>
	private int GetTellAFriendHintBonusAmount()
	{
		return Mathf.Max(0, (tellAFriendHintBonus - (P31Prefs.getInt("TellAFriendCount") * tellAFriendHintBonusDiminishingReturns)));
	}
	
	/// <summary>
	/// Logs the claim for its medium, adds the current bonus to the balance and pending adjustment,
	/// and raises the persisted claim count so the next bonus is smaller. Only the Facebook path
	/// closes the panels and restarts Play; the Twitter path leaves them as they are.
	/// </summary>
	private void ClaimTellAFriendHintBonus(SocialMedia mediaType)
	{
		if(mediaType == SocialMedia.Facebook)
		{
			//Log to FLURRY HERE
			string eventName = "Tell A Friend - Facebook";
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
			FlurryBinding.logEventWithParameters(eventName, parameters, false);
			facebookListener.status = FacebookEventListener.Status.None;
		}
		
		if(mediaType == SocialMedia.Twitter)
		{
			//Log to FLURRY HERE
			string eventName = "Tell A Friend - Twitter";
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("Level", string.Format("B{0} L{1}", GameVariables.bundle.ToString(), GameVariables.level.ToString()));
			FlurryBinding.logEventWithParameters(eventName, parameters, false);
		}

		int bonusTellAFriendHintCount = GetTellAFriendHintBonusAmount();
		
		hints += bonusTellAFriendHintCount;
		PlayerPrefs.SetInt("HintAdjustment", PlayerPrefs.GetInt("HintAdjustment") + bonusTellAFriendHintCount);
		
		P31Prefs.setInt("TellAFriendCount", P31Prefs.getInt("TellAFriendCount") + 1);
		
		if(mediaType == SocialMedia.Facebook)
		{
			StartCoroutine(Play());
			showHintsPanel = false;
			showTellAFriendPanel = false;
		}
	}
	
	/// <summary>
	/// Draws a label that moves down while the pointer is held over its button. Rect is a value
	/// type, so the shift applies only to this call's copy.
	/// </summary>
	private void ReactiveLabel(Rect panelRect, Rect labelRect, string label, GUIStyle style)
	{
		bool buttonPressed = false;

		if(Input.GetMouseButton(0))
		{
			if(panelRect.Contains(Event.current.mousePosition))
			{
				labelRect.y += hintLabelAdjustement;
				buttonPressed = true;
			}
		}
		
		GUI.Label(labelRect, label, style);
		
		if(buttonPressed)
		{
			labelRect.y -= hintLabelAdjustement;
		}
	}
	
	/// <summary>
	/// Fades the level label in at 1.5 alpha per second, about 0.67 seconds, holds it for 8
	/// seconds, then fades it out at 3 per second. It stops as soon as a game-over state appears
	/// and leaves alpha where it was.
	/// </summary>
	IEnumerator FadeInAndOutColour()
	{
		float alpha = 0;
		while(alpha < 1)
		{
			if(gameOverPanelState != GameOverState.None)
			{
				yield break;
			}
			
			alpha += Time.deltaTime * 1.5f;
			inlineLevelLabelColour.a = alpha;
			outlineLevelLabelColour.a = alpha;
			yield return null;
		}
		
		yield return new WaitForSeconds(8f);
		
		while(alpha > 0)
		{
			if(gameOverPanelState != GameOverState.None)
			{
				yield break;
			}
			alpha -= Time.deltaTime * 3f;
			inlineLevelLabelColour.a = alpha;
			outlineLevelLabelColour.a = alpha;
			yield return null;
		}
	}	

	/// <summary>
	/// Fades the level label from its current alpha back to 1, so the label shows again when a
	/// panel appears after a fade-out.
	/// </summary>
	IEnumerator FadeInColour()
	{
		float alpha = inlineLevelLabelColour.a;
		
		while(alpha < 1)
		{
			alpha += Time.deltaTime * 1.5f;
			inlineLevelLabelColour.a = alpha;
			outlineLevelLabelColour.a = alpha;
			yield return null;
		}
	}
	
	/// <summary>
	/// Takes the overlay from clear black to 0.75 alpha at 1.25 per second, about 0.6 seconds,
	/// while restoring the level label.
	/// </summary>
	IEnumerator FadeBlackBackground()
	{
		fadeColor = Color.black;
		fadeColor.a = 0;
		StartCoroutine(FadeInColour());
		while(fadeColor.a < 0.75f)
		{
			fadeColor.a += Time.deltaTime * 1.25f;
			yield return null;
		}
	}
	
	/// <summary>
	/// Draws one palette row. The middle button selects the shown variation; the arrows step
	/// through variations with wraparound. If this category's variation was selected, the selection
	/// follows the step. With 3 variations at index 0, "&lt;" goes to 2.
	/// </summary>
	void VariationButtons(int x, int y, int buttonIndex)
	{
		string assetName = buttons[buttonIndex].name;
		int variationIndex = buttons[buttonIndex].index;
		string variationName = BoardAssetsLookup.GetAssetName(assetName, variationIndex);
		
		GUI.backgroundColor = (selection.name == variationName) ? Color.green : Color.white;
		if (GUI.Button(new Rect(x, y, 120, 30), variationName))
		{
			selectedButton = ButtonCode.Add;
			selection.name = variationName;
			selection.index = variationIndex;
		}
		
		GUI.backgroundColor = Color.white;
		if (GUI.Button(new Rect(x - 25, y + 5 , 20, 20), "<"))
		{
			variationIndex = variationIndex - 1;
			if (variationIndex < 0)
			{
				variationIndex = BoardAssetsLookup.GetAssetVariationCount(assetName) - 1;
			}
			buttons[buttonIndex].index = variationIndex;
			
			if (selection.name == variationName)
			{
				selection.name = BoardAssetsLookup.GetAssetName(assetName, variationIndex);
				selection.index = variationIndex;
			}
		}
		if (GUI.Button(new Rect(x + 125, y + 5, 20, 20), ">"))
		{
			variationIndex = variationIndex + 1;
			if (variationIndex >= BoardAssetsLookup.GetAssetVariationCount(assetName))
			{
				variationIndex = 0;
			}
			buttons[buttonIndex].index = variationIndex;
			
			if (selection.name == variationName)
			{
				selection.name = BoardAssetsLookup.GetAssetName(assetName, variationIndex);
				selection.index = variationIndex;
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the turn label. At the start of a turn it recolours it: white below the best turn
	/// count, yellow at exactly the best, red beyond. With a best of 5, turn 4 is white, 5 yellow
	/// and 6 red. It also starts the hint flash and decides the game-over state.
	/// </summary>
	private void RenderTextObjects(bool startOfTurn)
	{
		onScreenTurns = string.Format("Turn: {0} of {1}", turns, GameBoard.Instance.bestSolutionTime);
		Debug.LogError("GameBoard.Instance.bestSolutionTime " + GameBoard.Instance.bestSolutionTime);
		//if the turn has increased, reset the scores
		if(startOfTurn)
		{
			if(turns < GameBoard.Instance.bestSolutionTime)
			{
				inlineTurnLabelColor = Color.white;
			}
			
			else if(turns < GameBoard.Instance.bestSolutionTime + 1)
			{
				inlineTurnLabelColor = Color.yellow;
			}
			
			else if(turns >= GameBoard.Instance.bestSolutionTime + 1)
			{
				inlineTurnLabelColor = Color.red;
			}	
		}
		
		// Start the flash after a certain amount of moves have passed to add atmosphere.
		if (!isHintButtonFlashing && (GameVariables.flashHintsButtonCounter >= GameBoard.Instance.bestSolutionTime * 1.5f))
		{
			isHintButtonFlashing = true;
			CoroutineTask.StartManagedCoroutine(FlashHintButton());
		}
		
		if (IsPlayerWin)
		{
			fadeColor.a = 0;
			
			// A win is Win when perfect and Pass otherwise. Any end of game clears the HUD labels
			// and resets the fade alpha so the overlay fades in from clear.
			gameOverPanelState = (IsPlayerPerfectWin) ? GameOverState.Win : GameOverState.Pass;
			onScreenTurns = string.Empty;
			onScreenLevel = string.Empty;
		}
		else if (IsPlayerLoss)
		{
			fadeColor.a = 0;
			gameOverPanelState = GameOverState.Lose;
			onScreenTurns = string.Empty;
			onScreenLevel = string.Empty;
		}
		else
		{
			gameOverPanelState = GameOverState.None;
		}
	}
	
	/// <summary>
	/// Gives every coloured tile the texture for the turn count, using the same thresholds as the
	/// label colour. A tile with overrideStateChange set skips one update and has the flag cleared.
	/// </summary>
	private void UpdateMushroomState()
	{
		GameTile_Coloured[]gameTiles = FindObjectsOfType(typeof(GameTile_Coloured)) as GameTile_Coloured[];
		foreach(GameTile_Coloured tile in gameTiles)
		{
			if(turns < GameBoard.Instance.bestSolutionTime)
			{
				if(!tile.overrideStateChange)
				{
					tile.UseMainTexture();
				}
			}
			
			else if(turns < GameBoard.Instance.bestSolutionTime + 1)
			{
				if(!tile.overrideStateChange)
				{
					tile.UseBadTexture();
				}
			}
			
			else if(turns >= GameBoard.Instance.bestSolutionTime + 1)
			{
				if(!tile.overrideStateChange)
				{
					tile.UseRottenTexture();
				}
			}
			
			if(tile.overrideStateChange)
			{
				tile.overrideStateChange = false;
			}
			
		}
	}
	
	/// <summary>
	/// While flashing, grows the scale from 0.9 to 1.3 and back at 0.65 per second, about 0.6
	/// seconds each way, then starts itself again. Once the flag is false it resets the scale to
	/// 0.9 and stops.
	/// </summary>
	public IEnumerator FlashHintButton()
	{
		if(isHintButtonFlashing)
		{
			for(float s = 0.9f; s < 1.3f; s += Time.deltaTime * 0.65f)
			{
				hintScale = s;
				yield return null;
			}
			yield return null;
			for(float s = 1.3f; s > 0.9f; s -= Time.deltaTime * 0.65f)
	       	 {
				hintScale = s;
	          	  yield return null;
	       	 }
			yield return null;
			
			CoroutineTask.StartManagedCoroutine(FlashHintButton());
		}
		else
		{
			hintScale = 0.9f;
		}
	}

	/// <summary>
	/// Waits 2.5 seconds, starts the background fade, waits 0.5 seconds more, plays the sound for
	/// the state, then slides the panel up from the screen's bottom edge with Berp easing over
	/// about 0.67 seconds. On a 768-pixel screen a 499-pixel panel ends at 384 - 249.5 = 134.5. A
	/// lost level ends a tenth of the panel height higher, at 84.6.
	/// </summary>
	public IEnumerator GameOverPanelAnimation()
	{
		yield return new WaitForSeconds(2.5f);
		
		StartCoroutine(FadeBlackBackground());
		
		yield return new WaitForSeconds(0.5f);
		
		if (gameOverPanelState == GameOverState.Win)
		{
			SoundManager.instance.PlayOneShot("Game_Win");
		}
		if (gameOverPanelState == GameOverState.Pass)
		{
			SoundManager.instance.PlayOneShot("Game_Pass");
		}
		if (gameOverPanelState == GameOverState.Lose)
		{
			SoundManager.instance.PlayOneShot("Game_Fail");
		}

		float start = Screen.height;
		float end =  (Screen.height / 2) - (gameOverPanel.height / 2);		
		if (gameOverPanelState == GameOverState.Lose || gameOverPanelState == GameOverState.Lose)
		{
			end -= gameOverPanel.height / 10;
		}
		float t = 0;
		while (t < 1)
		{
		    panelPositionY = Mathfx.Berp(start, end, t);
			yield return null;
			t += Time.deltaTime * 1.5f;
		}
		yield break;
	}
	
	/// <summary>
	/// Waits while a purchase is pending and checks the listener after each frame. It gives up if
	/// the product list failed and buys one unit once the list has arrived.
	/// </summary>
	private IEnumerator ConnectingToStore(string product)
	{
		while(storeListener.waitingPurchase)
		{
			yield return null;
			
			if(storeListener.productListFailed)
			{
				yield break;
			}
			
			if(!storeListener.waitingList)
			{
				StoreKitBinding.purchaseProduct(product, 1);
				yield break;
			}
		}
		
		yield break;
	}
	
	/// <summary>
	/// Input is enabled after 0.1 seconds of scene time; see inputEnabled.
	/// </summary>
	private IEnumerator EnableInputAfterDelay()
	{
		yield return new WaitForSeconds(0.1f);
		inputEnabled = true;
	}
	
	private IEnumerator LoadingIconAnimation()
	{
		
		yield return null;
	}
	
	/// <summary>
	/// Editor palette entry or current selection. For palette entries the name is the asset
	/// category; for the selection it is the chosen variation or tool name. The index is the
	/// variation number.
	/// </summary>
	private class EditorVariationButton
	{
		public string name;
		public int index;
		
		public EditorVariationButton(string name)
		{
			this.name = name;
			this.index = 0;
		}
	}
}
