/// <summary>
/// The numeric values index GameDirection's reversal table, so they must stay 0 to 4 in this order.
/// </summary>
public enum MoveDirection
{
	None = 0,
	Up = 1,
	Right = 2,
	Down = 3,
	Left = 4
}
