/*
 * Declares four values: time as zero, then once, delay and change.
 */
namespace UnitSpace
{
	public enum SpellMono
	{
		time,
		once,
		delay,
		change
	}
}
