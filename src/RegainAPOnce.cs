/*
 * Adds a fixed AP amount, chosen by skill level, to the spell target stored in SkillInfo, while
 * the visual effect plays on the unit passed in. AssignSpeSkillParms takes the level from a
 * subjoin value or SkillInfo.parms, clamps it to maxParms and caches ap. AddSpecialInitiative and
 * UploadSpeSkillIniDes both call it, and until one of them does, ap stays 0.
 */
using UnityEngine;
using UnitSpace;

public class RegainAPOnce: MonoBehaviour
{
  public int addKey; // 加成技能中用到的value标签
  public int curParms; // 技能当前升级等级

  public int maxParms = 4; // 技能升级的最大等级
  public bool isSubjoin;
  public int subjoinParms;
  public string fileName = "UnitActive";
  public int desIndex = 7;
  // 数值
  public int apKey; //数值在技能描述中对应的标签
  public float[] apList = new float[] {20, 40, 60, 80, 100};
  float ap;

  // 激活技能设置：按键触发技能
  public void SpellSpecialSkillEffect(GameObject unit)
  {
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    // The AP goes to SkillInfo.spellTarget, which can differ from the unit that receives the
    // effect.
    State targetState = skillInfo.spellTarget.GetComponent<State>();
    Skill.EffectUnit(unit, "regainAPOnce", "chest");
    // Example: at level 1 the default apList adds 40 AP.
    targetState.AddAP(ap);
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
    // isSubjoin makes later calls to AssignSpeSkillParms use this level in place of
    // SkillInfo.parms.
    this.isSubjoin = true;
    this.curParms = level;
    this.subjoinParms = level;
  }

  // 添加特别技能：添加技能的使用关系
  void AssignSpeSkill()
  {
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    // Only the first skill to register on SkillInfo stays the active one.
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
    // The level is clamped to maxParms, so apList must hold an entry for every level up to it.
    if (this.isSubjoin) this.curParms = this.subjoinParms;
    else this.curParms = this.transform.parent.GetComponent<SkillInfo>().parms;
    if (this.curParms > this.maxParms) this.curParms = this.maxParms;
    this.ap = this.apList[curParms];
  }

  // 上传技能初始化描述
  void UploadSpeSkillIniDes()
  {
    this.AssignSpeSkillParms();
    // There is a single slot, so apKey must be 0.
    string[] skillDes = new string[1];
    // A whole float value prints without decimals, so 40 appears as 40 in the description.
    skillDes[this.apKey] = this.ap.ToString();
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    SpellParms spellParms = GetComponent<SpellParms>();
    if (spellParms) skillInfo.currParms = spellParms.levelParms[this.curParms];
    string symbolMeaning = string.Empty;
    if (GetComponent<SkillOracle>()) symbolMeaning = "◆ ";
    skillInfo.skillActiveDes += symbolMeaning + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), skillDes, fileName, desIndex.ToString());
  }
}
