/// <summary>
/// The editor's chosen tool: place the selected tile or piece, clear a piece, or move one.
/// </summary>
public enum ButtonCode
{
	None,
	Add,
	Clear,
	Move
}
