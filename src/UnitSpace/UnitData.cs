namespace UnitSpace
{
	/// <summary>
	/// Where a unit's data comes from: the XML tables, or the hero save.
	/// </summary>
	public enum UnitData
	{
		xml,
		save,
		// OnScreen names the XML source XMLFILE.
		XMLFILE = xml
	}
}
