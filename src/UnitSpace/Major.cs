namespace UnitSpace
{
	/// <summary>
	/// Saved as a number; the create screen hands out these numbers (force 0 to strategy 6) and
	/// SoulCore picks the major by name.
	/// </summary>
	public enum Major
	{
		force,
		agility,
		anger,
		command,
		intellect,
		politics,
		strategy
	}
}
