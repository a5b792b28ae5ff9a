/*
 * Declares an enum with no named values, so its default is plain zero.
 */
namespace UnitSpace
{
	public enum EffectType
	{
	}
}
