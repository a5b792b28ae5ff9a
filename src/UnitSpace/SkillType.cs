/*
 * Declares four values: soul as zero, then item, weapon and pool.
 */
namespace UnitSpace
{
	public enum SkillType
	{
		soul,
		item,
		weapon,
		pool
	}
}
