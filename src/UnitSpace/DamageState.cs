/*
 * Declares three values: normal as the zero default, then miss and knock.
 */
namespace UnitSpace
{
	public enum DamageState
	{
		normal,
		miss,
		knock
	}
}
