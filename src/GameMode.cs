/// <summary>
/// Program.Start sets this: Edit when the arguments hold "edit", otherwise Play.
/// </summary>
public enum GameMode
{
	Play,
	Edit
}
