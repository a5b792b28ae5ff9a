/*
 * Fills in an equip SkillInfo and then removes itself. DesignCustom either rolls a new equipDesign
 * and writes it to adds as a type/index/level string, or parses an existing adds back into
 * equipDesign. Mode 1 rolls the index from a range, mode 2 picks it from lists, and any other mode
 * keeps the assigned design. EquipOracleShow then derives useLevel, the icon and a model name from
 * that design.
 */
using UnityEngine;
using UnitSpace;

public class EquipCustom : MonoBehaviour
{
	public int mode;

	public int[] lists;

	public int minEume;

	public int maxEume;

	public int minLevel;

	public int maxLevel;

	public EquipDesign equipDesign;

	public void DesignCustom()
	{
		SkillInfo component = GetComponent<SkillInfo>();
		component.hitType = "pickUpOracle";
		// An adds string shorter than four characters counts as unset; a written one such as
		// "1/3/2" always has at least five.
		if (component.adds.Length < 4)
		{
			component.race = SkillRace.oracle;
			switch (mode)
			{
			case 1:
				// Integer Random.Range excludes its maximum, so maxEume and maxLevel are never
				// rolled.
				equipDesign.index = Random.Range(minEume, maxEume);
				equipDesign.level = Random.Range(minLevel, maxLevel);
				break;
			case 2:
				equipDesign.index = lists[Random.Range(0, lists.Length)];
				equipDesign.level = Random.Range(minLevel, maxLevel);
				break;
			}
			component.adds = (int)equipDesign.type + "/" + equipDesign.index + "/" + equipDesign.level;
		}
		else
		{
			equipDesign = Skill.SkillAddsToEquip(component.adds)[0];
		}
		EquipOracleShow(component);
		Object.Destroy(this);
	}

	private void EquipOracleShow(SkillInfo skillInfo)
	{
		EquipLevel equipLevel = new EquipLevel();
		// Active and passive designs look up an oracle entry by enum name and level to build the
		// icon path, while property designs only get a model name.
		skillInfo.useLevel = equipLevel.ParamToLevel(equipDesign.type, equipDesign.level);
		switch (equipDesign.type)
		{
		case EquipType.active:
		{
			string activeName = ((EquipActive)equipDesign.index).ToString();
			EquipOracle activeOracle = Data.equipOracle.EquipOracleIndex(activeName, equipDesign.level);
			skillInfo.sprite = (Sprite)Resources.Load("itemIcon/" + activeOracle.iconIndex[equipDesign.level] + activeOracle.imageName, typeof(Sprite));
			EquipModel(skillInfo);
			break;
		}
		case EquipType.passive:
		{
			string passiveName = ((EquipPassive)equipDesign.index).ToString();
			EquipOracle passiveOracle = Data.equipOracle.EquipOracleIndex(passiveName, equipDesign.level);
			skillInfo.sprite = (Sprite)Resources.Load("itemIcon/" + passiveOracle.iconIndex[equipDesign.level] + passiveOracle.imageName, typeof(Sprite));
			EquipModel(skillInfo);
			break;
		}
		case EquipType.property:
			PropertyModel(skillInfo);
			break;
		}
	}

	private void PropertyModel(SkillInfo skillInfo)
	{
		// Levels 0 to 3 give base, 4 to 5 blue, 6 to 7 green and 8 or more red.
		if (equipDesign.level < 4)
		{
			skillInfo.modelName = "rock1_base";
		}
		else if (equipDesign.level < 6)
		{
			skillInfo.modelName = "rock1_blue";
		}
		else if (equipDesign.level < 8)
		{
			skillInfo.modelName = "rock1_green";
		}
		else
		{
			skillInfo.modelName = "rock1_red";
		}
	}

	private void EquipModel(SkillInfo skillInfo)
	{
		// Only levels 2, 3 and 4 map to a coloured model; all others, 5 included, use the base
		// model.
		switch (equipDesign.level)
		{
		case 2:
			skillInfo.modelName = "rock1_blue";
			break;
		case 3:
			skillInfo.modelName = "rock1_green";
			break;
		case 4:
			skillInfo.modelName = "rock1_red";
			break;
		default:
			skillInfo.modelName = "rock1_base";
			break;
		}
	}
}
