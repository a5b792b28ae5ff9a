/*
 * Active skill that heals the caster, plus nearby units that pass the SkillInfo filters, by a
 * fixed amount plus any bonus. It also strips their debuffs except halo effects. Each healed unit
 * shows a green floating number. AssignSpeSkillParms refreshes the values from the per-level lists
 * before the effect runs. AddSpecialInitiative copies into SkillInfo the targeting filters that
 * the range search uses.
 */
using UnityEngine;
using UnitSpace;

[RequireComponent (typeof(SpellTarget))]
[RequireComponent (typeof(SpellDeploy))]
[RequireComponent (typeof(SpellParms))]
public class Metamorphosis : MonoBehaviour
{
	public string fileName = "HeroActive";
	public int desIndex = 30;
	public int curParms = 0;
	public bool isSubjoin = false;
	public int subjoinParms = 0;

	public int addKey = 1;
	public int maxParms = 4;
	public int rangeKey = 0;
	/// <summary>
	/// Search radius around the caster, not around the spell point.
	/// </summary>
	public float[] rangeList = {125f, 175f, 225f, 275f, 325f}; // 生命恢复最大范围
	private float range = 0f; // 生命恢复最大范围
	public int dataKey = 1;
	public int[] dataList = {100, 150, 200, 250, 300}; // 恢复hp数
	private int data = 0;				   // 恢复hp数

	public void SpellSpecialSkillEffect(GameObject unit) // 技能主动释放时的技能效果
	{
		AssignSpeSkillParms();

		// The caster is both the source of the heal and its first recipient.
		MetamorphosisEffect(unit, transform.parent.GetComponent<SkillInfo>());
	}

	private void MetamorphosisEffect(GameObject source, SkillInfo skillInfo)
	{
		Skill.EffectUnit(source, "s_metamorphosis", "headtop");
		// The level's amount plus a SkillAddition bonus based on the caster; e.g. 150 plus 12.7
		// heals 162.7.
		float datas = data;
		SkillAddition addition = GetComponent<SkillAddition>();
		if(addition)
			datas += addition.AddData(source.GetComponent<State>(), addKey);

		State state = source.GetComponent<State>();
		state.AddHP(datas);
		// The shown number is floored: 162.7 displays as +162.
		Data.CreateFloat3DText("+" + Mathf.FloorToInt(datas).ToString(), state.damagePoint.position,
		                                new Vector3(0f, 8f, 3f), Color.green, 0.4f, source.transform.position.y);

		for(int i = 0; i < state.buffList.Length; i ++)
		{
			if(state.buffList[i])
			{
				BuffInfo buffInfo = state.buffList[i].GetComponent<BuffInfo>();
				// Halo debuffs are kept; every other debuff is removed.
				if(buffInfo.isDeBuff && buffInfo.skillEffect != SkillEffect.halo)
				{
					GameObject buff = state.buffList[i];
					SkillMagic skillMagic = buffInfo.GetComponent<SkillMagic>();
					if(skillMagic)
						skillMagic.RemoveSkillMagic();
					// The slot is cleared before ResetBuffEffect, and Destroy waits until the end
					// of the frame, so buffInfo is still readable in that call.
					state.buffList[i] = null;
					Destroy(buff);
					state.ResetBuffEffect(buffInfo);
				}
			}
		}

		// Units within range of the caster's position that pass the SkillInfo unit and relation
		// filters.
		GameObject[] units = Unit.GetRangeUnits(source, range, skillInfo.unitType, skillInfo.relaType);

		foreach(GameObject obj in units)
		{
			// Entries can be null and are skipped.
			if(obj)
			{
				state = obj.GetComponent<State>();
				state.AddHP(datas);
				Data.CreateFloat3DText("+" + Mathf.FloorToInt(datas).ToString(), state.damagePoint.position,
				                                new Vector3(0f, 8f, 3f), Color.green, 0.4f, obj.transform.position.y);
				
				// Same debuff purge as for the caster.
				for(int i = 0; i < state.buffList.Length; i ++)
				{
					if(state.buffList[i])
					{
						BuffInfo buffInfo = state.buffList[i].GetComponent<BuffInfo>();
						if(buffInfo.isDeBuff && buffInfo.skillEffect != SkillEffect.halo)
						{
							GameObject buff = state.buffList[i];
							SkillMagic skillMagic = buffInfo.GetComponent<SkillMagic>();
							if(skillMagic)
								skillMagic.RemoveSkillMagic();
							state.buffList[i] = null;
							Destroy(buff);
							state.ResetBuffEffect(buffInfo);
						}
					}
				}
			}
		}
	}

	private void AddSpecialInitiative(GameObject unit) // 技能被动初始化
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		SpellTarget spellTarget = GetComponent<SpellTarget>();
		skillInfo.unitType = spellTarget.unitType; skillInfo.relaType = spellTarget.relaType; skillInfo.spellType = spellTarget.spellType;
		AssignSpeSkillParms();
	}

	private void SubjoinParms(int level)
	{
		isSubjoin = true;
		curParms = subjoinParms = level;
	}

	private void AssignSpeSkill() // 装备初始化
	{
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		if(!skillInfo.skillActive)
		{
			skillInfo.skillActive = gameObject;
			skillInfo.scriptName = GetType().Name;
		}
		if(!skillInfo.sprite && Resources.Load("skillIcon/"+GetType().Name))
			skillInfo.sprite = (Sprite)Resources.Load("skillIcon/"+GetType().Name, typeof(Sprite));
		if(skillInfo.skillType == UnitSpace.SkillType.soul)
			skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
	}

	private void AssignSpeSkillParms() // 技能参数赋值
	{
		if(isSubjoin)
			curParms = subjoinParms;
		else
			curParms = transform.parent.GetComponent<SkillInfo>().parms;
		// Only the top is clamped: level 5 uses index 4.
		if(curParms > maxParms)
			curParms = maxParms;

		data = dataList[curParms];
		range = rangeList[curParms];
	}
	
	private void UploadSpeSkillIniDes() // 上传技能初始描述
	{
		AssignSpeSkillParms();
		
		// dataKey and rangeKey index this two-slot array, so they must be 0 and 1 in some order.
		string[] datas = new string[2];
		datas[dataKey] = data.ToString();
		datas[rangeKey] = range.ToString();
		
		SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
		
		SpellParms spellParms = GetComponent<SpellParms>();
		if(spellParms)
			skillInfo.currParms = spellParms.levelParms[curParms];
		
		string middle = string.Empty;
		if(GetComponent<SkillOracle>())
			middle = "◆ ";
		skillInfo.skillActiveDes = skillInfo.skillActiveDes + middle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), datas, fileName, desIndex.ToString());
	}
}
