/*
 * Defines a self-buff skill whose per-level values come from parallel arrays indexed by the
 * current level. On cast, SpellSpecialSkillEffect reads the level, adds any SkillAddition bonus to
 * the attack value, and passes attack, bloor and duration to a KnifeShadowMono on the caster's
 * triggerCtrl. The remaining methods fill the parent SkillInfo with targeting, icon, name and the
 * level's description text.
 */
using UnityEngine;
using UnitSpace;

public class KnifeShadow : MonoBehaviour
{
    // spe parms
    public string fileName = "HeroActive";
    /// <summary>
    /// desIndex selects this skill's entry in the fileName text data, for both the name and the
    /// description.
    /// </summary>
    public int desIndex = 18;
    public int maxParms = 4;
    /// <summary>
    /// curParms is the level index into every list below; five entries give valid indices 0 to 4,
    /// which matches maxParms.
    /// </summary>
    public int curParms = 0;

    /// <summary>
    /// When SubjoinParms sets this flag, the fixed subjoinParms level replaces the level held by
    /// SkillInfo.
    /// </summary>
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    public float[] atkList = new float[] { 8f, 16f, 24f, 32f, 40f };
    /// <summary>
    /// The Key fields are slot positions in the description array built by UploadSpeSkillIniDes;
    /// addKey is what SkillAddition.AddData receives.
    /// </summary>
    public int atkKey = 0;
    public int addKey = 1;
    private float atk;

    public float[] bloorList = new float[] { 10f, 15f, 20f, 25f, 30f };
    public int bloorKey = 1;
    private float bloor;

    public float[] delayTimeList = new float[] { 8f, 8f, 8f, 8f, 8f };
    public int delayTimeKey = 2;
    private float delayTime;

    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        AssignSpeSkillParms();
        float adData = atk;
        SkillAddition additionDamage = GetComponent<SkillAddition>();
        if (additionDamage)
        {
            // Only the attack value gets the bonus; for example, level 2 gives atk 24, and a bonus
            // of 6 makes 30.
            adData += additionDamage.AddData(skillInfo.owner.GetComponent<State>(), addKey);
        }
        State state = skillInfo.owner.GetComponent<State>();
        // One KnifeShadowMono per caster is reused, so a recast refreshes the existing buffs
        // rather than adding more.
        KnifeShadowMono knifeMono = state.triggerCtrl.GetComponent<KnifeShadowMono>();
        if (!knifeMono)
        {
            knifeMono = state.triggerCtrl.gameObject.AddComponent<KnifeShadowMono>();
        }
        knifeMono.BaseData(gameObject, delayTime, adData, bloor);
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
        // Levels above maxParms are clamped, so parms 7 becomes 4; negative levels are not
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
        // There are three slots, one per key, so each key must stay below 3.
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
            // Skills that also carry a SkillOracle get a marker in front of their description.
            prefix = "◆ ";
        }
        // The text is appended, so each call adds to skillActiveDes.
        skillInfo.skillActiveDes += prefix + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
    }
}
