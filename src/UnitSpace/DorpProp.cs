/*
 * Declares three values: ensure as zero, then randomList and allProps.
 */
namespace UnitSpace
{
	public enum DorpProp
	{
		ensure,
		randomList,
		allProps
	}
}
