using System;

namespace UnitSpace
{
	/// <summary>
	/// One unit entry of a spawn group: its config id, unit type index, level, scale bonus in
	/// percent, and item and weapon drop ids.
	/// </summary>
	[Serializable]
	public class UnitFight
	{
		public int data;
		public int type;
		public int level;
		public int scale;
		public int item;
		public int weapon;
	}
}
