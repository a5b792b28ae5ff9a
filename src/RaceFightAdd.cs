/*
 * Adjusts a unit's fourteen base stats after race values are set, each by either a percentage or a
 * flat amount from mono. With isFixData false each stat becomes base * (1 + value/100); with it
 * true, base + value.
 */
using UnityEngine;
using UnitSpace;

public class RaceFightAdd : MonoBehaviour {

	/// <summary>
	/// Chooses flat addition over percentage scaling for every stat.
	/// </summary>
	public bool isFixData = false;
	/// <summary>
	/// These are per-stat amounts, read as percents or flat values according to isFixData.
	/// </summary>
	public RaceData mono;

	public void DataAdd (State state) {
		// Reads each current base from State and writes the result through the matching UnitBase
		// setter, the same setters RaceFightData uses.
		float newData;
		// For example, HPBase 200 with mono.HP 15 gives 200 * 1.15 = 230 here, or 215 in fixed
		// mode.
		if (!isFixData)
						newData = state.HPBase * (1 + (mono.HP * 0.01f));
				else
						newData = state.HPBase + mono.HP;
		UnitBase.HPMaxBase (state, newData);

		if (!isFixData)
						newData = state.HPRestoreBase * (1 + (mono.HPRestore * 0.01f));
				else
						newData = state.HPRestoreBase + mono.HPRestore;
		UnitBase.HPRestoreBase (state, newData);

		if (!isFixData)
						newData = state.MPBase * (1 + (mono.MP * 0.01f));
				else
						newData = state.MPBase + mono.MP;
		UnitBase.MPMaxBase (state, newData);

		if (!isFixData)
						newData = state.MPRestoreBase * (1 + (mono.MPRestore * 0.01f));
				else
						newData = state.MPRestoreBase + mono.MPRestore;
		UnitBase.MPRestoreBase (state, newData);

		if (!isFixData)
			newData = state.atkBase * (1 + (mono.atk * 0.01f));
		else
			newData = state.atkBase + mono.atk;

		UnitBase.AttackBase (state, newData);

		if (!isFixData)
			newData = state.atkSpdBase * (1 + (mono.atkSpd * 0.01f));
		else
			newData = state.atkSpdBase + mono.atkSpd;

		UnitBase.AttackSpeedBase (state, newData);

		if (!isFixData)
			newData = state.movSpdBase * (1 + (mono.movSpd * 0.01f));
		else
			newData = state.movSpdBase + mono.movSpd;

		UnitBase.MoveSpeedBase (state, newData);

		if (!isFixData)
			newData = state.defBase * (1 + (mono.def * 0.01f));
		else
			newData = state.defBase + mono.def;

		UnitBase.DefenseBase (state, newData);

		if (!isFixData)
			newData = state.magicDefBase * (1 + (mono.magicDef * 0.01f));
		else
			newData = state.magicDefBase + mono.magicDef;

		UnitBase.MagicDefenseBase (state, newData);

		if (!isFixData)
			newData = state.missBase * (1 + (mono.miss * 0.01f));
		else
			newData = state.missBase + mono.miss;

		UnitBase.MissBase (state, newData);

		if (!isFixData)
			newData = state.knockBase * (1 + (mono.knock * 0.01f));
		else
			newData = state.knockBase + mono.knock;

		UnitBase.KnockBase (state, newData);

		if (!isFixData)
			newData = state.knoPowerBase * (1 + (mono.knockPower * 0.01f));
		else
			newData = state.knoPowerBase + mono.knockPower;

		UnitBase.KnockPowerBase (state, newData);

		if (!isFixData)
			newData = state.suckBloodBase * (1 + (mono.suckBlood * 0.01f));
		else
			newData = state.suckBloodBase + mono.suckBlood;

		UnitBase.SuckBloodBase (state, newData);

		// A negative value lowers the stat; -100 in percentage mode takes it to zero.
		if (!isFixData)
			newData = state.immuneBase * (1 + (mono.immune * 0.01f));
		else
			newData = state.immuneBase + mono.immune;

		UnitBase.ImmuneDamageBase (state, newData);
	}

}
