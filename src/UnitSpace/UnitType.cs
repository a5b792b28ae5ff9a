namespace UnitSpace
{
	/// <summary>
	/// Names are parsed from the unitType attribute of unit data. Target filters hold a bool[2]
	/// indexed by the value, so only unit and building can pass them.
	/// </summary>
	public enum UnitType
	{
		unit,
		building,
		destruct,
		mesh,
		player,
		Person
	}
}
