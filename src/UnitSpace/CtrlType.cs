namespace UnitSpace
{
	/// <summary>
	/// Names are parsed from the ctrlType attribute of unit data. computer is 0, which
	/// Action_LaunchAI tests as a plain number.
	/// </summary>
	public enum CtrlType
	{
		computer,
		player,
		human,
		offline,
		hero_ctrl
	}
}
