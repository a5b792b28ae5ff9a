/*
 * Declares four values: none as the zero default, then normal, consume and oracle.
 */
namespace UnitSpace
{
	public enum SkillRace
	{
		none,
		normal,
		consume,
		oracle
	}
}
