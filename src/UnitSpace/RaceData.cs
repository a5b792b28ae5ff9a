using System;

namespace UnitSpace
{
	/// <summary>
	/// The fight values of one race, or their growth a level. A struct, because RaceFight makes
	/// its arrays with new RaceData[count] and fills the fields of each element in place.
	/// </summary>
	[Serializable]
	public struct RaceData
	{
		public DamageType atkType;
		public int HP;
		public float HPRestore;
		public int MP;
		public float MPRestore;
		public int atk;
		public int atkSpd;
		public int movSpd;
		public int def;
		public int magicDef;
		public int miss;
		public int knock;
		public int knockPower;
		public int suckBlood;
		public int immune;
	}
}
