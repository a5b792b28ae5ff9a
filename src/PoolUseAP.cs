/*
 * Restores a share of a pooled value as AP to the unit passed in. This happens only when that
 * unit's AP is below APBase plus APMagic and the pool check on infoShow succeeds; otherwise the
 * cooldown display is reset. AssignSpeSkillParms selects the level, clamps it to maxParms and
 * caches data, rate and the derived restore amount, which UploadSpeSkillIniDes writes into the
 * description slots. With the default lists the restore grows from 20 AP at level 0 to 60 AP at
 * level 4.
 */
using UnityEngine;
using UnitSpace;

public class PoolUseAP: MonoBehaviour
{
  public int addKey; // 加成技能中用到的value标签
  public int curParms; // 技能当前升级等级

  public int maxParms = 4; // 技能升级的最大等级
  public bool isSubjoin;
  public int subjoinParms;
  public string fileName = "UnitActive";
  public int desIndex = 12;
  // 数值
  public int dataKey; //数值在技能描述中对应的标签
  public int[] dataList = new int[] {200, 300, 400, 500, 600};
  int data;
  // 回复比
  public int rateKey = 1; //回复比在技能描述中对应的标签
  public int[] rateList = new int[] {10, 10, 10, 10, 10};
  int rate;
  // 回复数
  public int restoreKey = 2; //回复数在技能描述中对应的标签
  int restore;

  // 激活技能设置：按键触发技能
  public void SpellSpecialSkillEffect(GameObject unit)
  {
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    State targetState = unit.GetComponent<State>();
    // data and rate are multiplied as ints before the percent scale is applied; at level 2, 400 *
    // 10 * 0.01 gives 40.
    int addAP = Mathf.FloorToInt(data * rate * 0.01f);
    // Because && short-circuits, the pool check runs only when AP is below its cap.
    if (targetState.AP < targetState.APBase + targetState.APMagic && skillInfo.infoShow.PoolAPillAmount(addAP))
    {
      Skill.EffectUnit(unit, "regainAPOnce", "chest");
      targetState.AddAP(addAP);
    }
    else {
      // With a full AP bar or a failed pool check no AP is added; instead the cooldown image is
      // reset and a CoolDelayReset is attached to the coolDelay object.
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
    this.isSubjoin = true;
    // From here on AssignSpeSkillParms uses this level in place of SkillInfo.parms.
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
    if (curParms > maxParms) curParms = maxParms;
    this.data = this.dataList[curParms];
    this.rate = this.rateList[curParms];
    // restore repeats the cast formula so the description shows the amount a cast adds.
    this.restore = Mathf.FloorToInt(data * rate * 0.01f);
  }

  // 上传技能初始化描述
  void UploadSpeSkillIniDes()
  {
    this.AssignSpeSkillParms();
    // Three slots for the three keys; the defaults 0, 1 and 2 fill each slot once.
    string[] skillDes = new string[3];
    skillDes[this.dataKey] = this.data.ToString();
    skillDes[this.rateKey] = this.rate.ToString();
    skillDes[this.restoreKey] = this.restore.ToString();
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    SpellParms spellParms = GetComponent<SpellParms>();
    // SkillInfo takes the SpellParms entry for the clamped level when that component exists.
    if (spellParms) skillInfo.currParms = spellParms.levelParms[this.curParms];
    string symbolMeaning = string.Empty;
    if (GetComponent<SkillOracle>()) symbolMeaning = "◆ ";
    // The result is appended, so repeated calls add further text to skillActiveDes.
    skillInfo.skillActiveDes += symbolMeaning + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), skillDes, fileName, desIndex.ToString());
  }
}
