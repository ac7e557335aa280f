namespace CoreSystem
{
	/// <summary>
	/// A direction of navigation.
	/// </summary>
	public enum PositionSide
	{
		Up = 0,
		Down = 1,
		Left = 2,
		Right = 3
	}
}
