/*
 * Declares four values: ensure as zero, then randomList, levelList and formCareer.
 */
namespace UnitSpace
{
	public enum DorpItem
	{
		ensure,
		randomList,
		levelList,
		formCareer
	}
}
