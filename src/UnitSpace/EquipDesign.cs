using System;

namespace UnitSpace
{
	/// <summary>
	/// One enchantment of an item, saved as "type/index/level". index picks the EquipProperty,
	/// EquipActive or EquipPassive value that type names.
	/// </summary>
	[Serializable]
	public class EquipDesign
	{
		public EquipType type;
		public int index;
		public int level;
	}
}
