using System;

namespace UnitSpace
{
	/// <summary>
	/// One skill of a FightSkill: the skillType prefab name, its level and its own chance.
	/// </summary>
	[Serializable]
	public class FightAssign
	{
		public string skill;
		public int level;
		public int chance;
	}
}
