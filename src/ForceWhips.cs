/*
 * Configures a per-level skill that, when cast, gives a target unit an attack-speed value and an
 * HP value through a ForceWhipsMono on its trigger controller. AssignSpeSkillParms picks the level
 * from SkillInfo.parms, or from the level pinned by SubjoinParms. It caps that level at maxParms
 * and copies that row of the tables into atkSpd, hp and delayTime. SpellSpecialSkillEffect,
 * AddSpecialInitiative and UploadSpeSkillIniDes each call it. AssignSpeSkill registers the skill
 * object, icon and name on the parent's SkillInfo.
 */
using UnityEngine;

[RequireComponent(typeof(SpellTarget), typeof(SpellDeploy), typeof(SpellParms))]
public class ForceWhips : MonoBehaviour {

    public string fileName = "HeroActive";
    public int desIndex = 11;

    /// <summary>
    /// Index passed to SkillAddition.AddData; the returned bonus is added to the attack-speed
    /// value.
    /// </summary>
    public int addKey;
    public int maxParms = 4;
    /// <summary>
    /// 攻击速度数值，百分之数
    /// </summary>
    public float[] atkSpdList = new float[] { 100, 125, 150, 175, 200 };
    /// <summary>
    /// 恢复数值,百分之数
    /// </summary>
    public int hpKey = 1;
    public int[] hpList = new int[] { 3, 3, 3, 3, 3 };
    public int delayTimeKey = 2;
    public float[] delayTimeList = new float[] { 5, 5, 5, 5, 5 };

    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;

    /// <summary>
    /// atkSpdKey defaults to 0. Together with hpKey and delayTimeKey it must pick distinct slots 0
    /// to 2 in the array UploadSpeSkillIniDes builds.
    /// </summary>
    public int atkSpdKey;
    private float atkSpd;
    private int hp;
    private float delayTime;

    public void SpellSpecialSkillEffect(GameObject unit)
    {
        State state = unit.GetComponent<State>();
        AssignSpeSkillParms();
        float atkSpdData = atkSpd;
        SkillAddition skillAdd = GetComponent<SkillAddition>();
        if (skillAdd)
            atkSpdData += skillAdd.AddData(state, addKey);
        GameObject prefab = state.triggerCtrl.gameObject;
        ForceWhipsMono mono = prefab.GetComponent<ForceWhipsMono>();
        if (!mono)
            mono = prefab.AddComponent<ForceWhipsMono>();
        // The HP value is hp percent of the target's HPBase plus HPMagic, for example 3 * 0.01 *
        // (1000 + 200) = 36.
        mono.BaseData(this.gameObject, delayTime, atkSpdData, hp * 0.01f *
            (state.HPBase + state.HPMagic));
    }

    void AddSpecialInitiative(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = GetComponent<SpellTarget>();
        skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
        skillInfo.spellType = spellTarget.spellType;
        AssignSpeSkillParms();
    }

    /// <summary>
    /// Pins the level so AssignSpeSkillParms uses it instead of SkillInfo.parms.
    /// </summary>
    private void SubjoinParms(int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    private void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (!skillInfo.skillActive)
        {
            skillInfo.skillActive = this.gameObject;
            skillInfo.scriptName = this.GetType().Name;
        }
        if (!skillInfo.sprite)
            if (Resources.Load("skillIcon/" + this.GetType().Name))
                skillInfo.sprite = Resources.Load("skillIcon/" + this.GetType().Name,
                    typeof(Sprite)) as Sprite;
        if (skillInfo.skillType == UnitSpace.SkillType.soul)
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
    }

    private void AssignSpeSkillParms()
    {
        if (isSubjoin)
            curParms = subjoinParms;
        else
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        // Levels above maxParms use the last row, e.g. parms 7 reads entry 4 when maxParms is 4.
        if (curParms > maxParms) curParms = maxParms;
        hp = hpList[curParms];
        atkSpd = atkSpdList[curParms];
        delayTime = delayTimeList[curParms];
    }

    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        string[] data = new string[3];
        data[hpKey] = hp.ToString();
        data[atkSpdKey] = atkSpd.ToString();
        data[delayTimeKey] = delayTime.ToString();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParm = GetComponent<SpellParms>();
        // Shows the SpellParms row for the level AssignSpeSkillParms chose at the top of this
        // method.
        if (spellParm)
            skillInfo.currParms = spellParm.levelParms[this.curParms];
        string oracleMark = string.Empty;
        if (GetComponent<SkillOracle>())
            oracleMark = "◆ ";
        // Appends instead of replacing, so each call adds another description to skillActiveDes.
        // The oracle mark goes in front of it when a SkillOracle is present.
        skillInfo.skillActiveDes += oracleMark + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(),
            data, fileName, desIndex.ToString());
    }
}
