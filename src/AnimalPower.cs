/*
 * Supplies the level values for a passive that deals extra damage on every Nth qualifying attack.
 * It registers itself with a single AnimalPowerMono kept on the owner unit's trigger controller
 * object. AssignSpeSkillParms takes the level from the parent SkillInfo or from a subjoined level,
 * caps it to the table and loads count and damage. AddSpecialPassivity and RemoveSpecialPassivity
 * add this object to that shared component or drop it. Damage adds any SkillAddition bonus when it
 * is read, so the shared component gets a current value each time damage lands.
 */
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

/// <summary>
/// FileName       UnitPassive.txt
/// DesIndex       2
/// AddKey         1
/// MaxParms       4
/// damageKey      1
/// damageList                30 35 40 45 50
/// countKey       0
/// countList                 5  5  5  5  5 
/// </summary>

public class AnimalPower : MonoBehaviour
{
    public string fileName = "UnitPassive";
    public int desIndex = 2;
    public int addKey = 1;

    private int maxParms = 4;
    public int curParms;

    public int damageKey = 1;
    /// <summary>
    /// Indexed by level. The Damage getter adds a SkillAddition bonus on top, so the 30 at level 0
    /// can be higher in play.
    /// </summary>
    public float[] damageList = new float[] { 30, 35, 40, 45, 50 };

    public int countKey = 0;
    /// <summary>
    /// Attacks needed per proc at each level. The length of this table also sets the level cap in
    /// AssignSpeSkillParms.
    /// </summary>
    public int[] countList = new int[] { 5, 5, 5, 5, 5 };

    private int count;
    private float damage;

    public bool isSubjoin;
    public int subjoinParms;

    /// <summary>
    /// Level values are loaded first because AddSource compares curParms and reads Count. The
    /// shared component is created on the trigger controller object when this is the first source.
    /// </summary>
    private void AddSpecialPassivity(GameObject unit)
    {
        AssignSpeSkillParms();
        State state = unit.GetComponent<State>();
        AnimalPowerMono mono = state.triggerCtrl.GetComponent<AnimalPowerMono>();
        if (!mono)
        {
            var group = state.triggerCtrl.gameObject;
            mono = group.AddComponent<AnimalPowerMono>();
        }
        mono.AddSource(gameObject, this);
    }

    private void RemoveSpecialPassivity(GameObject unit)
    {
        State state = unit.GetComponent<State>();
        AnimalPowerMono mono = state.triggerCtrl.GetComponent<AnimalPowerMono>();
        if (mono)
        {
            mono.RemoveSource(gameObject);
        }
    }

    /// <summary>
    /// Marks the level as coming from outside, so AssignSpeSkillParms uses subjoinParms instead of
    /// SkillInfo.parms.
    /// </summary>
    private void SubjoinParms(int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.AddPassivitySpeSkill(gameObject);
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + (GetType()).Name))
        {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + (GetType()).Name, typeof(Sprite));
        }
        if (skillInfo.skillType == SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }

    void AssignSpeSkillParms()
    {
        // The cap follows the table length. With five entries, a level of 7 becomes 4, which gives
        // count 5 and damage 50.
        maxParms = countList.Length;
        int lastParms = curParms;
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        if (curParms >= maxParms)
        {
            curParms = maxParms - 1;
        }

        count = countList[curParms];
        damage = damageList[curParms];

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // Like WorkTogether, this checks skillInfo.owner first, so a level change before the
        // owner is set does not throw.
        if (skillInfo.owner && lastParms != curParms)
        {
            // Offering this source again lets the shared component switch to it when the new level
            // beats its current one. AddSource does not add it to the list a second time.
            AnimalPowerMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<AnimalPowerMono>();
            if (mono)
            {
                mono.AddSource(gameObject, this);
            }
        }
    }

    void UploadSpeSkillPasDes()
    {
        AssignSpeSkillParms();

        string[] speParm = new string[2];
        // The keys set the slots, so the count goes to index 0 and the damage to index 1 of the
        // description parameters.
        speParm[countKey] = count.ToString();
        speParm[damageKey] = damage.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();

        string skillStr = string.Empty;
        if (GetComponent<SkillOracle>())
        {
            // A SkillOracle on this object puts a marker in front of the description line.
            skillStr = "◆ ";
        }
        skillInfo.skillPassiveDes += skillStr + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), speParm, fileName, desIndex.ToString());
    }

    public int Count
    {
        get
        {
            return count;
        }
    }

    public float Damage
    {
        get
        {
            // Read at hit time, so the SkillAddition bonus follows the owner's current State.
            float passData = damage;
            SkillAddition skillAdd = GetComponent<SkillAddition>();

            if (skillAdd)
            {
                SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
                passData += skillAdd.AddData(skillInfo.owner.GetComponent<State>(), addKey);
            }
            return passData;
        }
    }
}
