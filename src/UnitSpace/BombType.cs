/*
 * Declares two named values, partForce as zero and partGravity as one.
 */
namespace UnitSpace
{
	public enum BombType
	{
		partForce,
		partGravity
	}
}
