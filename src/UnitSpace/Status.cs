namespace UnitSpace
{
	/// <summary>
	/// Stored in SkillInfo.study as a number: 0 not learned, 1 learned.
	/// </summary>
	public enum Status
	{
		notLearned,
		learned
	}
}
