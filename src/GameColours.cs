/// <summary>
/// The colours of balls and mushroom tiles; Gray is "no colour", the colour of every other piece.
/// </summary>
public enum GameColours
{
	Red,
	Blue,
	Green,
	Yellow,
	Gray
}
