/*
 * Holds per-race base stats and per-level growth loaded from two XML assets, and writes a unit's
 * starting stats from them. RaceData fills both tables from Resources at filePath. RaceFightData
 * then computes each stat as base plus growth times level for the unit's race and, if the unit
 * carries RaceFightAdd, lets it adjust the results. RaceData must run before RaceFightData, which
 * indexes both tables by race.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Globalization;
using UnitSpace;
using System.Collections.Generic;

public class RaceFight : MonoBehaviour {

	private static Dictionary<string, int> dd;

	/// <summary>
	/// This is the Resources path prefix; file names are appended directly, so it needs its
	/// trailing slash.
	/// </summary>
	public string filePath = "levelData/default/";
	/// <summary>
	/// These eight-slot defaults are replaced by XmlRaceData with arrays sized to the XML.
	/// </summary>
	public RaceData[] raceData = new RaceData[8];
	public RaceData[] raceGrow = new RaceData[8];



	void Awake () {
		Data.raceFight = this;	
	}

	public void RaceData () {
		XmlRaceData (ref raceData, "RaceData");
		XmlRaceData (ref raceGrow, "RaceGrow");
	}

	public void RaceFightData (State state) {
		int level = state.level;
		// The race enum value is the table index, so it must be below both tables' lengths.
		int race = (int)state.raceType;

		state.attackType = raceData [race].atkType;

		// For example, base HP 100 with growth 10 at level 3 gives 100 + 10*3 = 130.
		UnitBase.HPMaxBase (state, raceData [race].HP + (raceGrow [race].HP * level));
		UnitBase.HPRestoreBase (state, raceData [race].HPRestore + (raceGrow [race].HPRestore * level));
		UnitBase.MPMaxBase (state, raceData [race].MP + (raceGrow [race].MP * level));
		UnitBase.MPRestoreBase (state, raceData [race].MPRestore + (raceGrow [race].MPRestore * level));

		UnitBase.AttackBase (state, raceData [race].atk + (raceGrow [race].atk * level));
		UnitBase.AttackSpeedBase (state, raceData [race].atkSpd + (raceGrow [race].atkSpd * level));
		UnitBase.DefenseBase (state, raceData [race].def + (raceGrow [race].def * level));
		UnitBase.MoveSpeedBase (state, raceData [race].movSpd + (raceGrow [race].movSpd * level));
		UnitBase.MagicDefenseBase (state, raceData [race].magicDef + (raceGrow [race].magicDef * level));
		UnitBase.MissBase (state, raceData [race].miss + (raceGrow [race].miss * level));
		UnitBase.KnockBase (state, raceData [race].knock + (raceGrow [race].knock * level));
		UnitBase.KnockPowerBase (state, raceData [race].knockPower + (raceGrow [race].knockPower * level));
		UnitBase.SuckBloodBase (state, raceData [race].suckBlood + (raceGrow [race].suckBlood * level));
		UnitBase.ImmuneDamageBase (state, raceData [race].immune + (raceGrow [race].immune * level));

		// The adjustment is applied after all setters so it sees the race-derived base values.
		RaceFightAdd add = state.GetComponent<RaceFightAdd>();
		if(add) add.DataAdd(state);
	}

	private void XmlRaceData(ref RaceData[] mono, string fileName) {
		XmlDocument xml  = new XmlDocument();
		xml = LoadXmlPathAsset(fileName);
		XmlNodeList stateDataList = xml.DocumentElement.ChildNodes;
		// Ids index this array, so each id must be below the number of child nodes; ids absent
		// from the file leave default entries.
		mono = new RaceData[stateDataList.Count];
		foreach (XmlElement raceNode in stateDataList) {
			int propId = int.Parse(raceNode.GetAttribute("id"));
			
			foreach (XmlElement valueNode in raceNode.ChildNodes) {
				// Unknown child names are ignored; a known group missing an attribute gets an
				// empty string, and the parse throws.
				switch(valueNode.Name) {
					case "atkType":
						mono[propId].atkType = (DamageType)System.Enum.Parse(typeof(DamageType), valueNode.GetAttribute ("atkType"));
						break;
				case "state":
					mono[propId].HP = int.Parse(valueNode.GetAttribute("Hp"));
					// Restore rates use invariant culture so a dot decimal parses regardless of
					// locale.
					mono[propId].HPRestore = float.Parse (valueNode.GetAttribute("HpRestore"), CultureInfo.InvariantCulture);
					mono[propId].MP = int.Parse(valueNode.GetAttribute("Mp"));
					mono[propId].MPRestore = float.Parse (valueNode.GetAttribute ("MpRestore"), CultureInfo.InvariantCulture);
					break;
				case "fight":
					mono[propId].atk = int.Parse(valueNode.GetAttribute("atk"));
					mono[propId].atkSpd = int.Parse(valueNode.GetAttribute("atkSpd"));
					mono[propId].movSpd = int.Parse(valueNode.GetAttribute("movSpd"));
					mono[propId].def = int.Parse(valueNode.GetAttribute("def"));
					mono[propId].magicDef = int.Parse(valueNode.GetAttribute("magicDef"));
					break;
				case "special":
					mono[propId].miss = int.Parse(valueNode.GetAttribute("miss"));
					mono[propId].knock = int.Parse(valueNode.GetAttribute("knock"));
					mono[propId].knockPower = int.Parse(valueNode.GetAttribute("knockPower"));
					mono[propId].suckBlood = int.Parse(valueNode.GetAttribute("suckBlood"));
					mono[propId].immune = int.Parse(valueNode.GetAttribute("immuneDam"));
					break;
				}
			}
		}
	}

	private XmlDocument LoadXmlPathAsset(string fileName) {
		XmlDocument xml  = new XmlDocument();
		// A missing or non-text asset leaves the returned document empty.
		var textAsset = Resources.Load(filePath + fileName) as TextAsset;	
		if (textAsset) {
			MemoryStream stream = new MemoryStream (textAsset.bytes);
			XmlReader reader = XmlReader.Create(stream);
			xml.Load (reader);
		}
		return xml;
	}


}
