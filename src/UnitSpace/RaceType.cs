namespace UnitSpace
{
	/// <summary>
	/// Parsed from the raceType attribute of unit data, and the value indexes the race tables
	/// (RaceData ids). The names come with that data.
	/// </summary>
	public enum RaceType
	{
	}
}
