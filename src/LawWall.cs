/*
 * Casts a wall at the spell point. It builds a box collider that is turned along the line from the
 * caster to that point, gives the collider a LawWallUnits that holds the poison and slow values
 * and the wall's lifetime, and parents it under the "lawWall" effect. The per-level values come
 * from parallel arrays indexed by the current level. Reading the level also writes that level's
 * cast distance into SpellParms.
 */
using UnityEngine;
using UnitSpace;

public class LawWall : MonoBehaviour
{
    // spe parms
    public string fileName = "HeroActive";
    public int desIndex = 91;
    public int maxParms = 4;
    /// <summary>
    /// curParms indexes every list below; five entries give valid indices 0 to 4.
    /// </summary>
    public int curParms = 0;

    public bool isSubjoin = false;
    public int subjoinParms = 0;

    public float[] delayList = new float[] { 10f, 10f, 10f, 10f, 10f };
    public int delayKey = 0;
    private float delay;

    public int[] atkSpdList = new int[] { 15, 20, 25, 30, 35 };
    public int atkSpdKey = 1;
    private int atkSpd;

    public int[] movSpdList = new int[] { 50, 50, 50, 50, 50 };
    public int movSpdKey = 2;
    private int movSpd;

    public int[] dataList = new int[] { 20, 30, 40, 50, 60 };
    public int dataKey = 3;
    /// <summary>
    /// addKey equals dataKey, so the bonus is asked for the same slot that shows the damage value.
    /// </summary>
    public int addKey = 3;
    private int data;

    public float[] poisonList = new float[] { 5f, 5f, 5f, 5f, 5f };
    public int poisonKey = 4;
    private float poison;

    public int[] distanceList = new int[] { 350, 350, 350, 350, 350 };
    public int distanceKey = 5;
    private int distance;

    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

        AssignSpeSkillParms();

        // Only data gets the bonus; for example, level 1 gives 30, and a bonus of 8 makes 38.
        float dataValue = data;
        SkillAddition additionDamage = GetComponent<SkillAddition>();
        if (additionDamage)
        {
            // The bonus is computed against the State of the unit passed in.
            dataValue += additionDamage.AddData(unit.GetComponent<State>(), addKey);
        }

        GameObject colliderGo = (GameObject)Instantiate(Resources.Load("BuffCollider/colliderBox"), skillInfo.spellPoint, Quaternion.identity);
        // Turns the collider to follow the line from the unit's position to the spell point.
        Unit.TransformDirectionRotation(colliderGo.transform, unit.transform.position, skillInfo.spellPoint);
        ColliderBox col = colliderGo.GetComponent<ColliderBox>();
        // The box is Data.YardToRange(450) long, 2 high and 0.5 thick.
        col.BaseData(unit, new Vector3(Data.YardToRange(450f), 2f, 0.5f), GetComponent<SpellTarget>(), "LawWall");

        LawWallUnits wallUnits = colliderGo.AddComponent<LawWallUnits>();
        // poison becomes the poison duration on each unit hit, and delay becomes the lifetime of
        // the whole wall.
        wallUnits.BaseData(gameObject, dataValue, atkSpd, movSpd, poison, delay);

        GameObject effectGo = Skill.EffectOnPoint(skillInfo.spellPoint, "lawWall");

        // The effect takes the collider's rotation before the collider is parented to it;
        // LawWallUnits later hands this effect object to EffectDelete.
        effectGo.transform.rotation = colliderGo.transform.rotation;
        colliderGo.transform.parent = effectGo.transform;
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
        // Levels above maxParms are clamped, so parms 5 becomes 4.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        delay = delayList[curParms];
        atkSpd = atkSpdList[curParms];
        movSpd = movSpdList[curParms];
        data = dataList[curParms];
        poison = poisonList[curParms];
        distance = distanceList[curParms];

        SpellParms skillParms = GetComponent<SpellParms>();
        // Each time the level is read, its cast range is written back into SpellParms, so the
        // range follows the level.
        skillParms.levelParms[curParms].distance = distance;
    }

    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // There are five slots for keys 0 to 4; distance has key 5 but is not put in the
        // description.
        string[] parms = new string[5];
        parms[delayKey] = delay.ToString();
        parms[atkSpdKey] = atkSpd.ToString();
        parms[movSpdKey] = movSpd.ToString();
        parms[dataKey] = data.ToString();
        parms[poisonKey] = poison.ToString();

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
        skillInfo.skillActiveDes += prefix + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), parms, fileName, desIndex.ToString());
    }
}
