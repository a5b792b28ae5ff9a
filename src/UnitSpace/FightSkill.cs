using System;

namespace UnitSpace
{
	/// <summary>
	/// The AI skill set of a spawned unit: every interval seconds while attacking, a cast is tried
	/// with chance percent, picking from assign.
	/// </summary>
	[Serializable]
	public class FightSkill
	{
		public int chance;
		public int interval;
		public FightAssign[] assign;
	}
}
