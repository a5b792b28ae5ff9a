namespace UnitSpace
{
	/// <summary>
	/// Declares an enum with no named values, so its only default is zero.
	/// </summary>
	public enum TaskType
	{
	}
}
