/// <summary>
/// Which end of level panel is showing: a perfect win, a pass (best + 1) or a loss.
/// </summary>
public enum GameOverState
{
	None,
	Win,
	Pass,
	Lose
}
