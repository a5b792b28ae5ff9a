namespace UnitSpace
{
	/// <summary>
	/// Weapon prefabs are named by the value and the level, two digits each (Skill.WEAPON_NAME),
	/// so the order is part of the weaponType file names.
	/// </summary>
	public enum WeaponType
	{
		axehand,
		bow,
		cane,
		fan,
		hammer,
		knife,
		knifehand,
		knifestick,
		lance,
		sabre,
		spear,
		stick,
		twoaxe,
		sword,
		twosword
	}
}
