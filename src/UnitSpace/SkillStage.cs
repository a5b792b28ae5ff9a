namespace UnitSpace
{
	/// <summary>
	/// Stored in SkillInfo.skillStage as a number; Initiativing is 0, the stage a skill casts from.
	/// </summary>
	public enum SkillStage
	{
		Initiativing
	}
}
