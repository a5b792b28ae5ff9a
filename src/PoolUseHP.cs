/*
 * Heals Data.meshManage.firendTarget, not the unit passed to SpellSpecialSkillEffect, by a
 * percentage of the level's pool value. The heal happens only if that target's HP is below HPBase
 * plus HPMagic and the infoShow pool check succeeds; otherwise the cooldown display is reset.
 * AssignSpeSkillParms picks and clamps the level, then caches data, rate and the derived restore
 * used in the description. Default values run from 100 HP at level 0 to 500 HP at level 4.
 */
using UnityEngine;
using UnitSpace;

public class PoolUseHP: MonoBehaviour
{
  public int addKey; // 加成技能中用到的value标签
  public int curParms; // 技能当前升级等级

  public int maxParms = 4; // 技能升级的最大等级
  public bool isSubjoin;
  public int subjoinParms;
  public string fileName = "UnitActive";
  public int desIndex = 11;
  // 数值
  public int dataKey; //数值在技能描述中对应的标签
  public int[] dataList = new int[] {2000, 4000, 6000, 8000, 10000};
  int data;
  // 回复比
  public int rateKey = 1; //回复比在技能描述中对应的标签
  public int[] rateList = new int[] {5, 5, 5, 5, 5};
  int rate;
  // 回复数
  public int restoreKey = 2; //回复数在技能描述中对应的标签
  int restore;

  // 激活技能设置：按键触发技能
  public void SpellSpecialSkillEffect(GameObject unit)
  {
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    // The target comes from Data.meshManage, so the unit argument is not used in this method.
    State targetState = Data.meshManage.firendTarget.GetComponent<State>();
    // Example at level 4: 10000 * 5 = 50000, and times 0.01 that floors to 500.
    int addHP = Mathf.FloorToInt(data * rate * 0.01f);
    // Because && short-circuits, PoolHPFillAmount is called only when the target is below full HP.
    if (targetState.HP < targetState.HPBase + targetState.HPMagic && skillInfo.infoShow.PoolHPFillAmount(addHP))
    {
      Skill.EffectUnit(Data.meshManage.firendTarget, "regainHPOnce", "chest");
      targetState.AddHP(addHP);
    }
    else {
      // With full HP or a failed pool check no healing happens; instead the cooldown image is
      // reset and a CoolDelayReset component is attached.
      skillInfo.CoolImageReset();
      skillInfo.coolDelay.gameObject.AddComponent<CoolDelayReset>();
    }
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
    // isSubjoin makes later calls to AssignSpeSkillParms prefer this level over SkillInfo.parms.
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
    if (!skillInfo.sprite && Resources.Load("skillIcon/" + this.GetType().Name)) skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + this.GetType().Name, typeof(Sprite));
    if (skillInfo.skillType == SkillType.soul) skillInfo.typeName = Data.LoadSkillName(this.fileName, this.desIndex.ToString());
  }

  // 分配特别技能参数：设置技能参数
  void AssignSpeSkillParms()
  {
    if (this.isSubjoin) this.curParms = this.subjoinParms;
    else this.curParms = this.transform.parent.GetComponent<SkillInfo>().parms;
    // A level above maxParms reads the last of the five default entries.
    if (curParms > maxParms) curParms = maxParms;
    this.data = this.dataList[curParms];
    this.rate = this.rateList[curParms];
    // restore is the same amount a cast heals, kept for the description text.
    this.restore = Mathf.FloorToInt(data * rate * 0.01f);
  }

  // 上传技能初始化描述
  void UploadSpeSkillIniDes()
  {
    this.AssignSpeSkillParms();
    // Three slots, each filled once by the default keys 0, 1 and 2.
    string[] skillDes = new string[3];
    skillDes[this.dataKey] = this.data.ToString();
    skillDes[this.rateKey] = this.rate.ToString();
    skillDes[this.restoreKey] = this.restore.ToString();
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    SpellParms spellParms = GetComponent<SpellParms>();
    if (spellParms) skillInfo.currParms = spellParms.levelParms[this.curParms];
    string symbolMeaning = string.Empty;
    if (GetComponent<SkillOracle>()) symbolMeaning = "◆ ";
    // A SkillOracle component adds the diamond prefix, and the text is appended to any earlier
    // description.
    skillInfo.skillActiveDes += symbolMeaning + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), skillDes, fileName, desIndex.ToString());
  }
}
