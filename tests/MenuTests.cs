/*
 * Starts at the main menu and moves through it by clicking controls found by style or text, with
 * raw drags standing in for swipes. The checks cover the loaded scene, the controls drawn,
 * P31Prefs values, and the lines the engine writes to Harness.Out for music, sounds, opened pages
 * and scene loads. Harness.Fresh makes a new writer for each test, so Contains only sees that
 * test's run.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu and the bundle and level select, through clicks and swipes.
/// </summary>
public class MenuTests
{
	[Fact]
	public void PlayOpensTheBundleSelectBehindTheLoadingScreenWithMusicAndSound()
	{
		Harness.Start();
		Assert.Contains("music Menu Theme", Harness.Out.ToString());
		// The short wait catches the loading screen while it is still up. One second later
		// BundleSelect has loaded and the screen is gone.
		Harness.Click("play", 0.1f);
		Assert.True(Harness.Shows("Loading..."));
		Harness.Run("wait 1");
		Assert.Equal("BundleSelect", Application.loadedLevelName);
		Assert.False(Harness.Shows("Loading..."));
		Assert.Contains("sound HUI_ButtonPlay", Harness.Out.ToString());
	}

	[Fact]
	public void SoundAndMusicSwitchOffAndStaySoAfterARestart()
	{
		Harness.Start();
		Harness.Click("options");
		// Each click toggles its setting, and the label switches to "off".
		Harness.Click("sound on");
		Harness.Click("music on");
		Assert.True(Harness.Shows("sound off"));
		// Restart keeps the prefs, so both settings stay off.
		Harness.Restart();
		Harness.Click("options");
		Assert.True(Harness.Shows("sound off"));
		Assert.True(Harness.Shows("music off"));
		Harness.Click("music off");
		// Only output after the last MainMenu load is searched. The Menu Theme line must therefore
		// come from switching music back on, not from the first start.
		Assert.Contains("music Menu Theme", Harness.Out.ToString().Substring(Harness.Out.ToString().LastIndexOf("scene MainMenu")));
	}

	[Fact]
	public void TheCreditsScrollAndBackLeavesThem()
	{
		Harness.Start();
		Harness.Click("options");
		Harness.Click("credits", 0.5f);
		// The same credits line, one second later, must sit more than 50 pixels higher. Lower y is
		// higher, since rects measure from the top.
		float top = Harness.Control("~ Executive Producer ~").rect.y;
		Harness.Run("wait 1");
		Assert.True(Harness.Control("~ Executive Producer ~").rect.y < top - 50);
		Harness.Click("back");
		Assert.True(Harness.Shows("credits"));
	}

	[Fact]
	public void ResetDataClearsProgressOnlyAfterYes()
	{
		Harness.Start();
		// Progress is seeded, and sound and music are switched off, so the reset can be seen
		// clearing the progress and turning both back on.
		P31Prefs.setInt("LevelsUnlocked0", 3);
		P31Prefs.setBool("B0 L1 Perfect", true);
		Harness.Click("options");
		Harness.Click("sound on");
		Harness.Click("music on");
		Harness.Click("reset data");
		Harness.Click("no");
		Assert.Equal(3, P31Prefs.getInt("LevelsUnlocked0"));
		Harness.Click("reset data");
		Harness.Click("yes");
		// Yes clears the unlock count and the Perfect flag, and sets Sound and Music back to 1.
		Assert.Equal(0, P31Prefs.getInt("LevelsUnlocked0"));
		Assert.False(P31Prefs.getBool("B0 L1 Perfect"));
		Assert.True(Harness.Shows("sound on"));
		Assert.True(Harness.Shows("music on"));
		Assert.Equal(1, P31Prefs.getInt("Sound"));
		Assert.Equal(1, P31Prefs.getInt("Music"));
	}

	[Fact]
	public void ResetHintsClearsEveryLevelsHintsAfterYes()
	{
		Harness.Start();
		// A per-level hint key, which the reset sets back to 0.
		P31Prefs.setInt("B2L3HintsEnabled", 2);
		Harness.Click("options");
		Harness.Click("reset hints");
		Harness.Click("yes");
		Assert.Equal(0, P31Prefs.getInt("B2L3HintsEnabled"));
	}

	[Fact]
	public void TheFacebookAndTwitterButtonsOpenTheirPages()
	{
		Harness.Start();
		Harness.Click("facebook");
		Harness.Click("twitter");
		// Each button writes an "open" line to the output instead of leaving the game.
		string output = Harness.Out.ToString();
		Assert.Contains("open http://www.facebook.com/examplegamepage", output);
		Assert.Contains("open https://twitter.com/#!/ExampleGamePage", output);
	}

	[Fact]
	public void ASwipeMovesToTheNextBundleAndItsLevelsOpen()
	{
		Harness.Start();
		Harness.Click("play", 1f);
		// The asserts state the drags' effects: the long one leaves the next bundle's name drawn,
		// the short one leaves no locked-level control.
		Harness.Run("drag 700 320 500 320;wait 1");
		Assert.True(Harness.Shows("Autumn Orchard"));
		Harness.Run("drag 480 320 440 320;wait 0.2");
		Assert.False(Harness.Shows("level locked"));
		// With 2 unlocked, the grid shows 2 level icons and the remaining totalLevels - 2 as
		// locked.
		P31Prefs.setInt("LevelsUnlocked1", 2);
		Harness.Click("Bundle 1");
		Assert.Equal(2, GUI.controls.FindAll(c => c.text == "level icon").Count);
		Assert.Equal(GameVariables.totalLevels - 2, GUI.controls.FindAll(c => c.text == "level locked").Count);
		// Button "2" opens level index 1. The ternary yields -1 unless a board actually loaded.
		Harness.Click("2", 1f);
		Assert.Equal("Sliders", Application.loadedLevelName);
		Assert.Equal(1, GameBoard.Instance.GetGameTileAt(0, 0) ? GameVariables.level : -1);
	}

	[Fact]
	public void BackLeavesTheLevelGridThenTheBundleSelect()
	{
		Harness.Start();
		Harness.Click("play", 1f);
		Harness.Click("Bundle 0");
		// The first back returns from the grid to the bundle select, the second to the main menu.
		Harness.Click("back");
		Assert.True(Harness.Shows("Spring Meadow"));
		Harness.Click("back", 1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
