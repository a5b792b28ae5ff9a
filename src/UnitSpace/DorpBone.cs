/*
 * Declares three values: ensure as zero, then randomList and allBones.
 */
namespace UnitSpace
{
	public enum DorpBone
	{
		ensure,
		randomList,
		allBones
	}
}
