/*
 * Declares two values, normal as zero and building as one.
 */
namespace UnitSpace
{
	public enum SummonType
	{
		normal,
		building
	}
}
