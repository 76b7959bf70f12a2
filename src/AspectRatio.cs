namespace TeenPatti.AspectRatio
{
	/// <summary>
	/// Screen shapes that AspectRatioHelper tells apart; Wide is landscape, Tall portrait.
	/// </summary>
	public enum AspectRatio
	{
		Wide16x10,
		Tall10x16,
		Wide5x3,
		Tall3x5,
		Wide5x4,
		Tall4x5,
		Wide16x9,
		Tall9x16,
		Tall2x3,
		Wide3x2,
		Tall3x4,
		Wide4x3
	}
}
