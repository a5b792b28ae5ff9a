/*
 * Declares four values: fix as zero, then human, puppet and oldMan.
 */
namespace UnitSpace
{
	public enum GenerType
	{
		fix,
		human,
		puppet,
		oldMan
	}
}
