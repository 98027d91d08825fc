/// <summary>
/// The screen point a GUI rect is measured from (see GUICustomMethods.iOSAutoResizingRect).
/// </summary>
public enum Anchor
{
	TopLeft,
	CentreTop,
	TopRight,
	CentreLeft,
	Centre,
	CentreRight,
	BottomLeft,
	CentreBottom,
	BottomRight
}
