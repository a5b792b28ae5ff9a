namespace UnitSpace
{
	/// <summary>
	/// Names are parsed from the dataType attribute of item and equip data.
	/// </summary>
	public enum DataType
	{
		number,
		percent,
		fixValue
	}
}
