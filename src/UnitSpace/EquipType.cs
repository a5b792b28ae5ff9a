namespace UnitSpace
{
	/// <summary>
	/// Saved as a number in the adds string "type/index/level".
	/// </summary>
	public enum EquipType
	{
		none,
		property,
		active,
		passive
	}
}
