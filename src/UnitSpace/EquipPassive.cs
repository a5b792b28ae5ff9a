namespace UnitSpace
{
	/// <summary>
	/// The value is the index saved in an equip design; its name is the equipDesign prefab and the
	/// oracle entry. The names come with that data.
	/// </summary>
	public enum EquipPassive
	{
		FireSoul,
		WorkTogether,
		SameEnemy,
		AngerEye,
		MightyArray,
		RowWin,
		ArmourAway,
		Concentrate,
		SunderArmor,
		FightPressure,
		NiceFight,
		AttackDefense,
		DelayRestore,
		PerfectIdea,
		GraspSituation,
		LoyalMilitia,
		ActionNorm,
		ImmortalLift,
		ArmorSoldier,
		AutoMissile,
		ControlUnit,
	}
}
