namespace UnitSpace
{
	/// <summary>
	/// Stored and indexed as a number: valiant is 0, the first four are the careers the create
	/// screen offers, in its order, and common is only the fallback of the role panel.
	/// </summary>
	public enum Career
	{
		valiant,
		general,
		ideaMan,
		adviser,
		common
	}
}
