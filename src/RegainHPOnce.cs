/*
 * Heals the spell target stored in SkillInfo by a fixed amount chosen by skill level, while the
 * visual effect plays on the unit passed in. AssignSpeSkillParms takes the level from a subjoin
 * value or SkillInfo.parms, clamps it and caches hp, which stays 0 until it runs.
 * UploadSpeSkillIniDes puts that amount in the single description slot and appends the text to
 * SkillInfo.
 */
using UnityEngine;
using UnitSpace;

public class RegainHPOnce: MonoBehaviour
{
  public int addKey; // 加成技能中用到的value标签
  public int curParms; // 技能当前升级等级

  public int maxParms = 4; // 技能升级的最大等级
  public bool isSubjoin;
  public int subjoinParms;
  public string fileName = "UnitActive";
  public int desIndex = 5;
  // 数值
  public int hpKey; //数值在技能描述中对应的标签
  public float[] hpList = new float[] {500, 750, 1000, 1250, 1500};
  float hp;

  // 激活技能设置：按键触发技能
  public void SpellSpecialSkillEffect(GameObject unit)
  {
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    // The HP goes to SkillInfo.spellTarget, which can differ from the unit that shows the effect.
    State targetState = skillInfo.spellTarget.GetComponent<State>();
    Skill.EffectUnit(unit, "regainHPOnce", "chest");
    // Example at level 2: the default hpList heals 1000.
    targetState.AddHP(hp);
  }

  // 添加特别主动：添加技能施法条件
  void AddSpecialInitiative(GameObject unit)
  {
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    SpellTarget spellTarget = GetComponent<SpellTarget>();
    skillInfo.unitType = spellTarget.unitType;
    skillInfo.relaType = spellTarget.relaType;
    skillInfo.spellType = spellTarget.spellType;
    // 施法的以下步骤（施法正式开始）中（如设置技能目标）的条件控制已经内置到技能框架中
    this.AssignSpeSkillParms(); // 进入冷却之后进行赋值
  }

  // 添加随附参数
  void SubjoinParms(int level)
  {
    // isSubjoin makes AssignSpeSkillParms prefer this level over SkillInfo.parms.
    this.isSubjoin = true;
    this.curParms = level;
    this.subjoinParms = level;
  }

  // 添加特别技能：添加技能的使用关系
  void AssignSpeSkill()
  {
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    if (!skillInfo.skillActive) {
      skillInfo.skillActive = this.gameObject;
      skillInfo.scriptName = this.GetType().Name;
    }
    // The icon is loaded only when none is set and a resource exists under skillIcon/ plus the
    // class name.
    if (!skillInfo.sprite && Resources.Load("skillIcon/" + this.GetType().Name)) skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + this.GetType().Name, typeof(Sprite));
    if (skillInfo.skillType == SkillType.soul) skillInfo.typeName = Data.LoadSkillName(this.fileName, this.desIndex.ToString());
  }

  // 分配特别技能参数：设置技能参数
  void AssignSpeSkillParms()
  {
    // The clamp to maxParms keeps a level of 5 or more on the last entry of the five-entry hpList.
    if (this.isSubjoin) this.curParms = this.subjoinParms;
    else this.curParms = this.transform.parent.GetComponent<SkillInfo>().parms;
    if (this.curParms > this.maxParms) this.curParms = this.maxParms;
    this.hp = this.hpList[curParms];
  }

  // 上传技能初始化描述
  void UploadSpeSkillIniDes()
  {
    this.AssignSpeSkillParms();
    // There is one slot, so hpKey must be 0.
    string[] skillDes = new string[1];
    skillDes[this.hpKey] = this.hp.ToString();
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    SpellParms spellParms = GetComponent<SpellParms>();
    // SkillInfo takes the SpellParms entry for the clamped level when that component is present.
    if (spellParms) skillInfo.currParms = spellParms.levelParms[this.curParms];
    string symbolMeaning = string.Empty;
    if (GetComponent<SkillOracle>()) symbolMeaning = "◆ ";
    skillInfo.skillActiveDes += symbolMeaning + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), skillDes, fileName, desIndex.ToString());
  }
}
