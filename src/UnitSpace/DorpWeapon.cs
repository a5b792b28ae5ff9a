/*
 * Declares four values: ensure as zero, then randomList, formLevel and formCareer.
 */
namespace UnitSpace
{
	public enum DorpWeapon
	{
		ensure,
		randomList,
		formLevel,
		formCareer
	}
}
