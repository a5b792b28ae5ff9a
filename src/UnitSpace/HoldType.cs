/*
 * Declares four values: attack as zero, then defense, restore and transmit.
 */
namespace UnitSpace
{
	public enum HoldType
	{
		attack,
		defense,
		restore,
		transmit
	}
}
