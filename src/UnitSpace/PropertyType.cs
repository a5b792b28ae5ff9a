namespace UnitSpace
{
	/// <summary>
	/// Names are parsed from property names in data. Arrays of flags are sized by the number of
	/// names and indexed by the value, so a new value goes before soul.
	/// </summary>
	public enum PropertyType
	{
		atk,
		def,
		atkSpd,
		movSpd,
		HP,
		HPRestore,
		HPRateRestore,
		MP,
		MPRestore,
		MPRateRestore,
		AP,
		APRestore,
		miss,
		atkMiss,
		knock,
		knoPower,
		damRange,
		suckBlood,
		magicDef,
		immune,
		immuneDam,
		reduceCD,
		skillDamage,
		// The hero attributes come last, soul first: Data.soulStart is the index of soul, and
		// SoulCore.assign is indexed by value minus soulStart, so these eight stay together
		// and in this order.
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
