/*
 * Declares two values, unit as zero and hold as one.
 */
namespace UnitSpace
{
	public enum MarkType
	{
		unit,
		hold
	}
}
