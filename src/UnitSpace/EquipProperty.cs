namespace UnitSpace
{
	/// <summary>
	/// The value is the index saved in an equip design; its name is the equipDesign prefab. The
	/// names come with that data.
	/// </summary>
	public enum EquipProperty
	{
		force
	}
}
