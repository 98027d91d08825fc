/*
 * Builds each scene in code and registers its builder under a scene name, so that loading a scene
 * runs the builder. Every builder first makes the camera, then the scene's scripts, filling their
 * fields with blank textures, named fonts and skins. Each one ends with Managers, which adds the
 * sound, music, loading and analytics objects. GUI and sound names are given as plain strings, so
 * the output can show them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The three scenes of the game, built in code as the engine player would load them: the objects,
/// and the field values the scripts expect (skins with named styles, blank textures, named clips).
/// </summary>
public static class Scenes
{
	/// <summary>
	/// These must be registered before any scene is loaded; Program.Start calls this first and then
	/// loads MainMenu or Sliders by name.
	/// </summary>
	public static void Register()
	{
		EngineLoop.RegisterScene("MainMenu", BuildMainMenu);
		EngineLoop.RegisterScene("BundleSelect", BuildBundleSelect);
		EngineLoop.RegisterScene("Sliders", BuildSliders);
	}

	/// <summary>
	/// A texture of the given size, 64 by 64 by default, with only a name set, so it can be told
	/// apart from the others.
	/// </summary>
	static Texture2D Blank(string name, int width = 64, int height = 64)
	{
		return new Texture2D(width, height) { name = name };
	}

	/// <summary>
	/// The skin and each custom style get the srf24 font, and each style takes the name given, in
	/// the order given. A name may repeat, as "unused" does in the menu skin.
	/// </summary>
	static GUISkin Skin(string name, params string[] customStyles)
	{
		return new GUISkin
		{
			name = name,
			font = new Font("srf24"),
			customStyles = customStyles.Select(s => new GUIStyle { name = s, font = new Font("srf24") }).ToArray()
		};
	}

	static void Camera()
	{
		// The MainCamera tag is what lets Camera.main find this camera. At z -10 it stands in
		// front of the pieces and the background.
		GameObject go = new GameObject("Main Camera") { tag = "MainCamera" };
		go.transform.position = new Vector3(0f, 0f, -10f);
		// For an orthographic view, half the screen height as orthographicSize gives one world
		// unit per screen pixel.
		go.AddComponent<Camera>().orthographicSize = Screen.height * 0.5f;
	}

	// The sound, music, loading and analytics managers: every scene holds them, the first of each
	// is kept and the copies drop themselves.
	static void Managers()
	{
		// These four colours only build clip names here.
		string[] colours = { "Red", "Blue", "Yellow", "Purple" };
		List<string> names = new List<string> {
			"Game_Fail", "Game_Pass", "Game_Win", "HUI_Button1", "HUI_Button4", "HUI_ButtonHint", "HUI_ButtonLevelSelect",
			"HUI_ButtonPlay", "HUI_ButtonReverseMove", "HUI_ButtonStageSelect", "HUI_ButtonStartOver",
			"Move_FingerSwipe4", "Move_LavaBurn", "Move_SnowBallSlide", "Move_SnowManCollision" };
		// Each colour adds 3 clips plus 2 for each of 4 numbers, so 11 clips; with the 15 fixed
		// names that makes 15 + 4 × 11 = 59 clips.
		foreach (string c in colours)
		{
			names.Add("Move_EatCorrect_" + c);
			names.Add("Move_EatWrong_" + c);
			names.Add("Move_Collision_" + c);
			for (int i = 1; i <= 4; i++)
			{
				// For Red this gives Move_CharSelect_Red1 to Red4, and Move_Roll_Red1 to Red4
				// below.
				names.Add("Move_CharSelect_" + c + i);
				names.Add("Move_Roll_" + c + i);
			}
		}
		GameObject sound = new GameObject("SoundManager");
		sound.AddComponent<AudioSource>();
		// Each clip lasts one second and carries its listed name. That name is what Program prints
		// for a sound.
		sound.AddComponent<SoundManager>().clips = names.Select(n => new AudioClip(n, 1f)).ToList();

		GameObject music = new GameObject("MusicManager");
		music.AddComponent<AudioSource>();
		MusicManager mm = music.AddComponent<MusicManager>();
		// Because these clips play from a source that has a MusicManager, Program prints them as
		// music.
		mm.menuMusic = new List<AudioClip> { new AudioClip("Menu Theme", 90f) };
		mm.gameMusic = new List<AudioClip> { new AudioClip("Game Theme 1", 90f), new AudioClip("Game Theme 2", 90f) };

		// Their fields stay unset; with no loadingTexture, LoadingHandler draws only its box.
		new GameObject("LoadingHandler").AddComponent<LoadingHandler>();
		new GameObject("FlurryHandler").AddComponent<FlurryHandler>();
	}

	/// <summary>
	/// Callers here ignore the returned component.
	/// </summary>
	static GameBoard Board()
	{
		return new GameObject("GameBoard").AddComponent<GameBoard>();
	}

	static void BuildMainMenu()
	{
		Camera();
		GameObject background = new GameObject("Background");
		background.AddComponent<MeshFilter>();
		background.AddComponent<MeshRenderer>().sharedMaterial = new Material { mainTexture = Blank("clouds", 1024, 512) };
		new GameObject("MainMenuBG").AddComponent<MainMenuBG>().background = background;

		MainMenuGUI menu = new GameObject("MainMenuGUI").AddComponent<MainMenuGUI>();
		// The skin has nineteen custom styles, and "unused" appears twice.
		menu.menu = Skin("menu", "credits text", "credits panel", "warning", "unused", "unused", "play", "options", "twitter", "facebook",
			"back", "credits", "reset data", "music off", "sound off", "music on", "sound on", "reset hints", "yes", "no");
		menu.hairyBall = Blank("title", 500, 392);
		menu.grass = Blank("grass", 1600, 580);
		menu.guiBackground = Blank("warning background", 767, 400);
		menu.menuStalks = Blank("menu stalks", 895, 273);
		menu.creditStalks = Blank("credit stalks", 381, 272);
		menu.srf16 = new Font("srf16");
		menu.srf28 = new Font("srf28");
		menu.srf64 = new Font("srf64");
		menu.srf112 = new Font("srf112");
		Managers();
	}

	static void BuildBundleSelect()
	{
		Camera();
		Board();
		LevelSelectGUI select = new GameObject("LevelSelectGUI").AddComponent<LevelSelectGUI>();
		select.gui_skin = Skin("level select", "Bundle 0", "Bundle 1", "Bundle 2", "Bundle 3", "Bundle 4", "Bundle 5", "level", "title");
		// The skin's plain button style is named "back".
		select.gui_skin.button.name = "back";
		// Six names serve the six bundles, and totalBundles must not exceed this count. The three
		// colours repeat by i % 3, so bundle 4 takes colours[1].
		string[] names = { "Spring Meadow", "Autumn Orchard", "Winter Frost", "Summer Fields", "Harvest Grove", "Frozen Peaks" };
		Color[] colours = { new Color(0f, 0.4f, 0f, 1f), new Color(0.37f, 0.015f, 0.004f, 1f), new Color(0f, 0.05f, 0.18f, 1f) };
		for (int i = 0; i < GameVariables.totalBundles; i++)
		{
			select.bundleData.Add(new LevelSelectGUI.BundleData
			{
				bundle = i,
				name = names[i],
				levelIcon = Blank("level icon", 138, 165),
				levelLockedIcon = Blank("level locked", 138, 165),
				levelPerfectImage = Blank("level perfect", 138, 128),
				textColor = colours[i % 3]
			});
		}
		select.dotEmpty = Blank("dot empty", 32, 32);
		select.dotFilled = Blank("dot filled", 32, 32);
		select.srf24 = new Font("srf24");
		select.srf28 = new Font("srf28");
		select.srf96 = new Font("srf96");
		select.srf112 = new Font("srf112");
		Managers();
	}

	static void BuildSliders()
	{
		Camera();
		Board();
		// The swipe trail starts disabled. Screenshot skips trail renderers in any case.
		GameObject swipe = new GameObject("Swipe");
		TrailRenderer trail = swipe.AddComponent<TrailRenderer>();
		trail.enabled = false;
		GameObject text = new GameObject("EditorText");
		GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
		// This skin has twenty-six custom styles, and its first is "unused".
		manager.gui_skin = Skin("game", "unused", "undo", "hint", "reset", "menu", "win panel", "next", "lose panel", "pass panel", "perfect",
			"hint shop", "close", "panel button", "hint icon", "label", "score", "yes", "no", "hint question", "message", "please wait",
			"too many turns", "best deal", "hint flash", "panel label", "bonus");
		// The fade texture only needs to be 4 by 4 pixels.
		manager.fadeToBlack = Blank("fade to black", 4, 4);
		manager.swipe = trail;
		manager.onScreenEditorText = text.AddComponent<GUIText>();
		manager.srf12 = new Font("srf12");
		manager.srf16 = new Font("srf16");
		manager.srf24 = new Font("srf24");
		manager.srf48 = new Font("srf48");
		manager.srf64 = new Font("srf64");
		manager.srf96 = new Font("srf96");
		// Only the Sliders scene has the store, Facebook and Twitter listeners, and each one
		// subscribes to its plug-in in Awake.
		new GameObject("StoreKitEventListener").AddComponent<StoreKitEventListener>();
		new GameObject("FacebookEventListener").AddComponent<FacebookEventListener>();
		new GameObject("TwitterEventListener").AddComponent<TwitterEventListener>();
		Managers();
	}
}
