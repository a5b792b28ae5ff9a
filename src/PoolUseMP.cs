/*
 * Restores MP to the unit passed in by a percentage of the level's pool value. This happens only
 * if the unit's MP is below MPBase plus MPMagic and the infoShow pool check succeeds; otherwise
 * the cooldown display is reset. AssignSpeSkillParms picks and clamps the level and caches data,
 * rate, the derived restore and a reduce value. reduce appears only in the description; nothing in
 * this class applies it. The defaults give 100 MP at level 0 up to 500 MP at level 4.
 */
using UnityEngine;
using UnitSpace;

public class PoolUseMP: MonoBehaviour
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
  public int[] dataList = new int[] {1000, 2000, 3000, 4000, 5000};
  int data;
  // 回复比
  public int rateKey = 1; //回复比在技能描述中对应的标签
  public int[] rateList = new int[] {10, 10, 10, 10, 10};
  int rate;
  // 回复数
  public int restoreKey = 2; //回复数在技能描述中对应的标签
  int restore;
  // 减消耗
  public int reduceKey = 3; //减消耗在技能描述中对应的标签
  public int[] reduceList = new int[] {1, 1, 1, 1, 1};
  int reduce;
  // 激活技能设置：按键触发技能

  public void SpellSpecialSkillEffect(GameObject unit)
  {
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    State targetState = unit.GetComponent<State>();
    // Example at level 2: 3000 * 10 * 0.01 floors to 300.
    int addMP = Mathf.FloorToInt(data * rate * 0.01f);
    // Because && short-circuits, the pool check is skipped when MP is already at its cap.
    if (targetState.MP < targetState.MPBase + targetState.MPMagic && skillInfo.infoShow.PoolMPillAmount(addMP))
    {
      Skill.EffectUnit(unit, "regainMPOnce", "chest");
      targetState.AddMP(addMP);
    }
    else {
      // On full MP or a failed pool check nothing is restored; instead the cooldown image resets
      // and a CoolDelayReset is attached.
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
    // isSubjoin makes AssignSpeSkillParms use this level instead of SkillInfo.parms.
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
    // A level of 5 or more is held at index 4 of each five-entry list.
    if (curParms > maxParms) curParms = maxParms;
    this.data = this.dataList[curParms];
    this.rate = this.rateList[curParms];
    this.restore = Mathf.FloorToInt(data * rate * 0.01f);
    // reduce is read here only to fill its description slot.
    this.reduce = this.reduceList[curParms];
  }

  // 上传技能初始化描述
  void UploadSpeSkillIniDes()
  {
    this.AssignSpeSkillParms();
    // Four slots match the default keys 0 to 3; a key of 4 or more would throw.
    string[] skillDes = new string[4];
    skillDes[this.dataKey] = this.data.ToString();
    skillDes[this.rateKey] = this.rate.ToString();
    skillDes[this.restoreKey] = this.restore.ToString();
    skillDes[this.reduceKey] = this.reduce.ToString();
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    SpellParms spellParms = GetComponent<SpellParms>();
    // SkillInfo takes the SpellParms entry for the clamped level when that component is present.
    if (spellParms) skillInfo.currParms = spellParms.levelParms[this.curParms];
    string symbolMeaning = string.Empty;
    if (GetComponent<SkillOracle>()) symbolMeaning = "◆ ";
    skillInfo.skillActiveDes += symbolMeaning + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), skillDes, fileName, desIndex.ToString());
  }
}
