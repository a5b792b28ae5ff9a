/*
 * Defines a self-buff skill with per-level values taken from parallel arrays indexed by the
 * current level. On cast, SpellSpecialSkillEffect reads the level, adds any SkillAddition bonus to
 * the bloor value, and passes duration, attack and bloor to a LatentShootMono on the caster's
 * triggerCtrl. The other private methods fill the parent SkillInfo with targeting, icon, name and
 * the level's description.
 */
using UnityEngine;
using UnitSpace;

/// <summary>
/// Unity adds the required SpellTarget, SpellDeploy and SpellParms together with this component,
/// and AddSpecialInitiative reads SpellTarget without a check.
/// </summary>
[RequireComponent(typeof(SpellTarget), typeof(SpellDeploy), typeof(SpellParms))]
public class LatentShoot : MonoBehaviour
{
    // spe parms
    public string fileName = "HeroActive";
    public int desIndex = 4;
    public int maxParms = 4;
    /// <summary>
    /// curParms indexes every list below; five entries give valid indices 0 to 4, which matches
    /// maxParms.
    /// </summary>
    public int curParms = 0;

    /// <summary>
    /// When SubjoinParms sets this flag, subjoinParms replaces the level held by SkillInfo.
    /// </summary>
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    public float[] atkList = new float[] { 80f, 100f, 120f, 140f, 160f };
    /// <summary>
    /// The Key fields are slot positions in the description array; addKey is passed to
    /// SkillAddition.AddData.
    /// </summary>
    public int atkKey = 0;
    public int addKey = 1;
    private float atk;

    public float[] bloorList = new float[] { 40f, 60f, 80f, 100f, 120f };
    public int bloorKey = 1;
    private float bloor;

    public float[] delayTimeList = new float[] { 8f, 8f, 8f, 8f, 8f };
    public int delayTimeKey = 2;
    private float delayTime;

    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        AssignSpeSkillParms();
        // Here the bonus goes to bloor, not to attack; for example, level 0 gives 40, and a bonus
        // of 10 makes 50, while atk 80 passes unchanged.
        float adData = bloor;
        SkillAddition additionDamage = GetComponent<SkillAddition>();
        if (additionDamage)
        {
            adData += additionDamage.AddData(skillInfo.owner.GetComponent<State>(), addKey);
        }
        State state = skillInfo.owner.GetComponent<State>();
        // One LatentShootMono per caster is reused, so a recast refreshes its buffs.
        LatentShootMono latentShoot = state.triggerCtrl.GetComponent<LatentShootMono>();
        if (!latentShoot)
        {
            latentShoot = state.triggerCtrl.gameObject.AddComponent<LatentShootMono>();
        }
        // The argument order is duration, attack, bloor.
        latentShoot.BaseData(gameObject, delayTime, atk, adData);
    }

    private void AddSpecialInitiative(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget target = GetComponent<SpellTarget>();
        skillInfo.unitType = target.unitType;
        skillInfo.relaType = target.relaType;
        skillInfo.spellType = target.spellType;
        AssignSpeSkillParms();
    }

    private void SubjoinParms(int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    // 赋值技能描述
    private void AssignSpeSkill()
    {
        SkillInfo skill = transform.parent.GetComponent<SkillInfo>();
        if (!skill.skillActive)
        {
            // Only the first skill script to run claims skillActive and scriptName.
            skill.skillActive = gameObject;
            skill.scriptName = GetType().Name;
        }
        // The icon is loaded only when none is set and the resource exists.
        if (!skill.sprite && Resources.Load("skillIcon/" + GetType().Name))
        {
            skill.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        if (skill.skillType == SkillType.soul)
        {
            skill.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }

    private void AssignSpeSkillParms()
    {
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        // Levels above maxParms are clamped, so parms 6 becomes 4; negative levels are not
        // checked.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        atk = atkList[curParms];
        bloor = bloorList[curParms];
        delayTime = delayTimeList[curParms];
    }

    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // There are three slots, so each key must stay below 3.
        string[] parms = new string[3];
        parms[atkKey] = atk.ToString();
        parms[bloorKey] = bloor.ToString();
        parms[delayTimeKey] = delayTime.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms)
        {
            skillInfo.currParms = spellParms.levelParms[curParms];
        }
        string prefix = string.Empty;
        if (GetComponent<SkillOracle>())
        {
            prefix = "◆ ";
        }
        // The text is appended to skillActiveDes, with the marker prefix when a SkillOracle is
        // present.
        skillInfo.skillActiveDes += prefix + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
    }
}
