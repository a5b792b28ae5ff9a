namespace UnitSpace
{
	/// <summary>
	/// Names are parsed from the atkType attribute of unit and race data.
	/// </summary>
	public enum DamageType
	{
		attack,
		magic,
		real
	}
}
