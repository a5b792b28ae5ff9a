namespace UnitSpace
{
	/// <summary>
	/// buff is the default: a buff is added to the unit and may time out, basis changes the base
	/// stats for good, and halo marks a buff given by an aura.
	/// </summary>
	public enum SkillEffect
	{
		buff,
		basis,
		halo
	}
}
