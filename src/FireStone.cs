/*
 * Deals damage, equal to the skill's level value plus any SkillAddition bonus, to every unit
 * within range of the spell target. It either applies that damage at once or, when a SpellMissile
 * component is present, when the spawned missile arrives. AssignSpeSkillParms picks the level from
 * a subjoin value or SkillInfo.parms, clamps it and caches data, range and distance; until it runs
 * those cached fields stay 0. AddSpecialInitiative copies the targeting filters that
 * FireStoneEffect later hands to Unit.GetRangeUnits. UploadSpeSkillIniDes feeds the level values
 * into the skill description.
 */
using UnityEngine;
using UnitSpace;

[RequireComponent(typeof(SpellTarget), typeof(SpellDeploy), typeof(SpellParms))]
public class FireStone: MonoBehaviour
{
  public int addKey; // 加成技能中用到的value标签
  public int curParms; // 技能当前升级等级

  public int maxParms = 4; // 技能升级的最大等级
  public bool isSubjoin;
  public int subjoinParms;
  public string fileName = "UnitActive";
  public int desIndex = 24;
  // 属性
  public DamageType damageType;
  // 数值
  public int dataKey; //数值在技能描述中对应的标签
  public int[] dataList;
  int data;
  // 范围
  public int rangeKey; //范围在技能描述中对应的标签
  public int[] rangeList;
  int range;
  // 距离
  public int distanceKey; //距离在技能描述中对应的标签
  public int[] distanceList;
  int distance;

  // 激活技能设置：按键触发技能
  public void SpellSpecialSkillEffect(GameObject unit)
  {
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    // With a SpellMissile component the damage waits for the missile's arrival; without one it is
    // applied during this call.
    SpellMissile fireStone = GetComponent<SpellMissile>();
    if (fireStone) {
      // The missile is built from the spell target's State when the missile settings mark it as
      // targeted, and otherwise from the State of the unit passed in.
      if (fireStone.sm.isTarget) skillInfo.missile = fireStone.MissileUnit(skillInfo.spellTarget.GetComponent<State>());
      else skillInfo.missile = fireStone.MissileUnit(unit.GetComponent<State>());
      skillInfo.missile.AddComponent<MissileFly>();
      Missile missile = skillInfo.missile.GetComponent<Missile>();
      // The cached range travels on the missile, because FireStoneMissle reads it back from the
      // missile rather than from this component.
      missile.range = range;
      // The string matches the name of the FireStoneMissle method below.
      missile.SpellUnitMissile(skillInfo.owner, skillInfo.spellTarget, this.gameObject, "FireStoneMissle");
    }
    else FireStoneEffect(unit, skillInfo.spellTarget, range, null);
  }

  /*    导弹类投射特效绑定方法    */
  void FireStoneMissle(GameObject missle)
  {
    Missile missile = missle.GetComponent<Missile>();
    // Nothing is damaged if the speller or the target is missing or destroyed by the time this
    // runs.
    if (!missile.speller || !missile.target) return;
    FireStoneEffect(missile.speller, missile.target, missile.range, missile);
  }

  void FireStoneEffect(GameObject source, GameObject target, float misRange, Missile missile)
  {
    // Example: with data 300 and AddData returning 50 for addKey, each unit in range takes 350
    // damage of damageType.
    float damage = data;
    SkillAddition skillAdd = GetComponent<SkillAddition>();
    if (skillAdd) damage += skillAdd.AddData(source.GetComponent<State>(), addKey);
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    // Units are gathered around the target's position and filtered by the unitType and relaType
    // that AddSpecialInitiative copied into SkillInfo.
    GameObject[] units = Unit.GetRangeUnits(source, target.transform, misRange, skillInfo.unitType, skillInfo.relaType);
    foreach (GameObject unit in units) Unit.SkillDamage(source, unit, damage, damageType, skillInfo.skillType);
    if (missile)
    {
      // 导弹结束后播放要放在最后，否则导弹可能在停止播放后被强制销毁，此时导弹停止播放的前提结束函数将无法调用
      if (missile.EndEffect.Length > 0)
      {
        // Hit units are stored on the missile so its end effect can use them; on the direct path
        // they go to SkillInfo.spellTargets instead.
        missile.spellTargets = units;
        missile.TriggerMethod(missile.EndEffect);
      }
    }
    else skillInfo.spellTargets = units;
  }

  // 添加特别主动：添加技能施法条件
  void AddSpecialInitiative(GameObject unit)
  {
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    SpellTarget spellTarget = GetComponent<SpellTarget>();
    // These are the filters FireStoneEffect passes to Unit.GetRangeUnits when it collects the
    // units to damage.
    skillInfo.unitType = spellTarget.unitType;
    skillInfo.relaType = spellTarget.relaType;
    skillInfo.spellType = spellTarget.spellType;
    // 施法的以下步骤（施法正式开始）中（如设置技能目标）的条件控制已经内置到技能框架中
    this.AssignSpeSkillParms(); // 进入冷却之后进行赋值
  }

  // 添加随附参数
  void SubjoinParms(int level)
  {
    // isSubjoin makes AssignSpeSkillParms use this level instead of SkillInfo.parms; the level is
    // clamped only there, not here.
    this.isSubjoin = true;
    this.curParms = level;
    this.subjoinParms = level;
  }

  // 添加特别技能：添加技能的使用关系
  void AssignSpeSkill()
  {
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    // Only the first skill to register becomes the active one; a later skill keeps the earlier
    // entry.
    if (!skillInfo.skillActive) {
      skillInfo.skillActive = this.gameObject;
      skillInfo.scriptName = this.GetType().Name;
    }
    // The icon is loaded from Resources at skillIcon/ plus the class name, and only when no sprite
    // is set yet and that resource exists.
    if (!skillInfo.sprite && Resources.Load("skillIcon/" + this.GetType().Name)) skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + this.GetType().Name, typeof(Sprite));
    if (skillInfo.skillType == SkillType.soul) skillInfo.typeName = Data.LoadSkillName(this.fileName, this.desIndex.ToString());
  }

  // 分配特别技能参数：设置技能参数
  void AssignSpeSkillParms()
  {
    if (this.isSubjoin) this.curParms = this.subjoinParms;
    else this.curParms = this.transform.parent.GetComponent<SkillInfo>().parms;
    // Example: a level of 6 with maxParms 4 reads index 4 of each list.
    if (this.curParms > this.maxParms) this.curParms = this.maxParms;
    // curParms indexes dataList, rangeList, distanceList and levelParms after the clamp, so
    // each needs an entry for every level up to maxParms.
    this.data = this.dataList[curParms];
    this.range = this.rangeList[curParms];
    this.distance = this.distanceList[curParms];
    SpellParms spellParms = GetComponent<SpellParms>();
    // The level's range and distance are also written into the matching SpellParms entry; that
    // entry is the only place distance is used in this class.
    spellParms.levelParms[curParms].range = range;
    spellParms.levelParms[curParms].distance = distance;
  }

  // 上传技能初始化描述
  void UploadSpeSkillIniDes()
  {
    this.AssignSpeSkillParms();
    // dataKey and rangeKey must be 0 and 1 in some order; any other value either throws or leaves
    // one slot empty.
    string[] skillDes = new string[2];
    skillDes[this.dataKey] = this.data.ToString();
    skillDes[this.rangeKey] = this.range.ToString();
    SkillInfo skillInfo = this.transform.parent.GetComponent<SkillInfo>();
    SpellParms spellParms = GetComponent<SpellParms>();
    if (spellParms) skillInfo.currParms = spellParms.levelParms[this.curParms];
    string symbolMeaning = string.Empty;
    // A SkillOracle component marks the description with a diamond prefix.
    if (GetComponent<SkillOracle>()) symbolMeaning = "◆ ";
    // The text is appended, so each call adds another description to skillActiveDes.
    skillInfo.skillActiveDes += symbolMeaning + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), skillDes, fileName, desIndex.ToString());
  }
}
