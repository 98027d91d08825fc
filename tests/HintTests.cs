/*
 * Each test plays one small custom board whose stored solution takes two moves, then drives the
 * hint button, the hint shop, and the rewards for rating, telling a friend and the daily bonus.
 * Results are read from the hint button's text and the stored prefs. The hint count is kept in two
 * places, PlayerPrefs "HintAdjustment" and P31Prefs "Hints". NoHints zeroes both, then reloads the
 * scene so the zero is picked up. Whether a purchase is paid follows StoreKitBinding.answerPaid,
 * which Harness.Fresh sets back to false.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Hints, the hint shop, the daily bonus and the tutorials.
/// </summary>
public class HintTests
{
	/// <summary>
	/// Bottom row: red ball, grass, tree. Top row: grass, grass, red mushroom.
	/// </summary>
	const string Board = "G:r G G:t|G G R";
	/// <summary>
	/// Written verbatim after the header. Each step names the piece, its direction and its from and
	/// to cells.
	/// </summary>
	const string Solution = " 1.Red Ball: Up ([0, 0] -> [1, 0]) 2.Red Ball: Right ([1, 0] -> [1, 2]) ";

	// The level again with no hints left, here and in the cloud prefs.
	static void NoHints()
	{
		PlayerPrefs.SetInt("HintAdjustment", 0);
		P31Prefs.setInt("Hints", 0);
		Harness.Reload();
	}

	[Fact]
	public void AHintAfterConfirmationSpendsOneRewindsAndShowsTheArrowsAndTheCountIsKept()
	{
		Harness.Custom(Board, 2, Solution);
		// A wrong move first, so the hint has to rewind it.
		Harness.Drag(0, 0, MoveDirection.Right);
		Harness.Click("hint");
		Assert.True(Harness.Shows("Play a hint?"));
		Harness.Click("yes", 2f);
		Assert.Equal(0, GameManager.Instance.turns);
		Assert.True(Harness.Piece(0, 0) is GamePiece_Balls);
		MoveIndicator[] arrows = Object.FindObjectsOfType(typeof(MoveIndicator)) as MoveIndicator[];
		// One arrow, on row 1, where the first solution step (Up from [0, 0] to [1, 0]) ends.
		Assert.Single(arrows);
		Assert.Equal(1, arrows[0].row);
		Assert.Equal("Arrow NW(Clone)", arrows[0].name);
		Assert.Equal("5", Harness.Control("hint").text);
		// After the wait, the count of 5 is stored in Hints and the adjustment is back to 0. That
		// is why it survives the restart.
		Harness.Run("wait 10");
		Assert.Equal(5, P31Prefs.getInt("Hints"));
		Assert.Equal(0, PlayerPrefs.GetInt("HintAdjustment"));
		Harness.Restart();
		Harness.Reload();
		Assert.Equal("5", Harness.Control("hint").text);
	}

	[Fact]
	public void WithNoHintsTheShopOpensAndAPackPurchaseIsUnpaid()
	{
		Harness.Custom(Board, 2, Solution);
		NoHints();
		Harness.Click("hint");
		Assert.True(Harness.Shows("hint shop"));
		// The short wait catches the connecting message before the store's answer.
		Harness.Click("Buy 5 Hints", 0.1f);
		Assert.True(Harness.Shows("Connecting to store.\nPlease wait."));
		Harness.Run("wait 2");
		Assert.True(Harness.Shows("Unable to complete\n purchase."));
		Harness.Click("close");
		Assert.Equal("0", Harness.Control("hint").text);
	}

	[Fact]
	public void APaidPurchaseAddsThePack()
	{
		Harness.Custom(Board, 2, Solution);
		NoHints();
		StoreKitBinding.answerPaid = true;
		Harness.Click("hint");
		// With answerPaid set, the pack of 15 is added to a count of 0.
		Harness.Click("Buy 15 Hints", 2f);
		Assert.True(Harness.Shows("Hints successfully\n purchased."));
		Harness.Click("close");
		Assert.Equal("15", Harness.Control("hint").text);
	}

	[Fact]
	public void RatingGivesTwelveHintsOnce()
	{
		Harness.Custom(Board, 2, Solution);
		NoHints();
		Harness.Click("hint");
		Harness.Click("Rate for 12 hints");
		Assert.Equal("12", Harness.Control("hint").text);
		Assert.Contains("open https://userpub.itunes.apple.com", Harness.Out.ToString());
		// After one rating the offer is gone and tell-a-friend takes its place.
		NoHints();
		Harness.Click("hint");
		Assert.False(Harness.Shows("Rate for 12 hints"));
		Assert.True(Harness.Shows("Tell a friend for 12 hints"));
	}

	[Fact]
	public void EachPostToAFriendGivesAShrinkingBonus()
	{
		Harness.Custom(Board, 2, Solution);
		// Setting this key, spelled as the game spells it, skips the rating offer so that
		// tell-a-friend shows at once.
		P31Prefs.setBool("recievedRateBonus", true);
		// The bonus falls 12, 8, 4, 0 with each post. NoHints each round makes the shown count
		// equal that round's bonus. The 8 round posts through Twitter, which needs an extra close.
		foreach (int bonus in new[] { 12, 8, 4, 0 })
		{
			NoHints();
			Harness.Click("hint");
			Harness.Click(bonus > 0 ? "Tell a friend for " + bonus + " hints" : "Tell A Friend, 0 Hints.");
			Harness.Click(bonus == 8 ? "Twitter" : "Facebook", 3f);
			if (bonus == 8)
				Harness.Click("close");
			Assert.Equal(bonus.ToString(), Harness.Control("hint").text);
		}
		Assert.Contains("analytics: Tell A Friend - Twitter", Harness.Out.ToString());
	}

	[Fact]
	public void TheDailyBonusShowsOnANewDayAndClaimAddsAHint()
	{
		// The second false leaves today's bonus unclaimed. Reload then opens Sliders, where the
		// bonus panel is offered.
		Harness.Start(false, false);
		Harness.Reload();
		Assert.True(Harness.Shows("bonus"));
		Harness.Click("Claim");
		Assert.False(Harness.Shows("bonus"));
		Assert.Equal("7", Harness.Control("hint").text);
		// Claiming gives 7 hints and marks today claimed, so no further bonus is due.
		Assert.False(new DailyBonus().CheckForDailyBonus());
	}

	[Fact]
	public void TutorialsShowOnTheFirstLevelsOfTheFirstBundle()
	{
		// Each tutorial is checked one second after its level opens, on levels 0 and 1 of bundle
		// 0.
		Harness.Level(0, 0);
		Harness.Run("wait 1");
		Assert.True(Harness.Shows("SD_swipe"));
		Harness.Level(0, 1);
		Harness.Run("wait 1");
		Assert.True(Harness.Shows("SD_hint"));
	}
}
