using System;

namespace UnitSpace
{
	/// <summary>
	/// What SaveMapUnit keeps of a unit that was made during play, to make it again on load.
	/// </summary>
	[Serializable]
	public class ExtraSave
	{
		public int typeId;
		public int level;
		public int playerId;
		public int walkMask;
		public float birthx;
		public float birthy;
		public float birthz;
		public float hp;
		public float ap;
		public float mp;
		public float pointx;
		public float pointy;
		public float pointz;
		public float angle;
	}
}
