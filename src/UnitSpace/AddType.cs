/*
 * Declares fourteen named values, atk through strategy, numbered from zero in order.
 */
namespace UnitSpace
{
	public enum AddType
	{
		atk,
		def,
		movSpd,
		damRange,
		HP,
		MP,
		soul,
		force,
		agility,
		anger,
		command,
		intellect,
		politics,
		strategy
	}
}
