/*
 * Holds the per-level values of a passive that summons helper units when the owner's health runs
 * low, and passes them to the LoyalMilitiaMono on the owner's trigger control object.
 * AssignSpeSkillParms picks the level from subjoinParms or from the parent SkillInfo, copies each
 * list's entry into private fields, and notifies the mono again when the level has changed.
 * AddSpecialPassivity gives the mono the summon names before registering, so they are set before
 * any summon can happen. RemoveSpecialPassivity unregisters. UploadSpeSkillPasDes writes the five
 * values into description slots.
 */
using UnityEngine;

public class LoyalMilitia : MonoBehaviour
{

    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;

    public string fileName = "HeroPassive";
    public int desIndex = 17;
    public int rateKey;
    public int addKey = 2;
    /// <summary>
    /// Unlike the lists, this is not taken from their length. AssignSpeSkillParms allows levels up
    /// to maxParms itself, while AssignSubjoinParms caps at maxParms - 1.
    /// </summary>
    public int maxParms = 4;
    public float[] rateList = new float[] { 50, 50, 50, 50, 50 };
    private float rate;
    public int lastKey = 1;
    public float[] lastList = new float[] { 30, 30, 30, 30, 30 };
    private float last;
    public int cdKey = 2;
    public float[] cdList = new float[] { 36, 33, 30, 27, 24 };
    private float cd;
    /// <summary>
    /// Unit names summoned once each per trigger, in this order.
    /// </summary>
    public string[] typesName = new string[] { "持刀民兵", "持棍民兵" };
    public int hpKey = 3;
    public int[] hpList = new int[] { 15, 25, 35, 45, 55 };
    private int hp;
    public int atkKey = 4;
    public int[] atkList = new int[] { 0, 10, 20, 30, 40 };
    private int atk;

    private void AddSpecialPassivity(GameObject unit)
    {
        AssignSpeSkillParms();
        GameObject trigger = unit.GetComponent<State>().triggerCtrl.gameObject;
        LoyalMilitiaMono mono = trigger.GetComponent<LoyalMilitiaMono>();
        if (!mono)
            mono = trigger.AddComponent<LoyalMilitiaMono>();
        mono.TypesName = typesName;
        mono.AddSource(gameObject, this);
    }

    private void RemoveSpecialPassivity(GameObject unit)
    {
        LoyalMilitiaMono mono = unit.GetComponent<State>().triggerCtrl.GetComponent<LoyalMilitiaMono>();
        mono.RemoveSource(gameObject);
    }    

    private void SubjoinParms(int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    private void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.AddPassivitySpeSkill(gameObject);
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name))
        {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        if (skillInfo.skillType == UnitSpace.SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }

    private void AssignSubjoinParms(int level)
    {
        if (level < maxParms)
        {
            subjoinParms = level;    
        }
        else
        {
            subjoinParms = maxParms - 1;
        }
    }

    private void AssignSpeSkillParms()
    {
        int _parms = curParms;
        if (isSubjoin)
            curParms = subjoinParms;
        else
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        // A level of 6 becomes 4 and reads the last of the five default entries, e.g. cdList[4] =
        // 24.
        if (curParms > maxParms)
            curParms = maxParms;
        rate = rateList[curParms];
        last = lastList[curParms];
        cd = cdList[curParms];
        hp = hpList[curParms];
        atk = atkList[curParms];
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        // Re-registering only repeats the level comparison in the mono; the source is not listed
        // twice.
        if (skillInfo.owner && _parms != curParms)
        {
            LoyalMilitiaMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<LoyalMilitiaMono>();
            if (mono)
            {
                mono.AddSource(gameObject, this);
            }
        }
    }

    private void UploadSpeSkillPasDes()
    {
        AssignSpeSkillParms();
        // Keys 0 to 4 fill the five slots. The description shows the base cd, not the reduced CD.
        string[] temp = new string[5];
        temp[rateKey] = rate.ToString();
        temp[lastKey] = last.ToString();
        temp[cdKey] = cd.ToString();
        temp[hpKey] = hp.ToString();
        temp[atkKey] = atk.ToString();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.skillPassiveDes += Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(),
                                     temp, fileName, desIndex.ToString());
    }

    public float CD
    {
        get
        {
            // Cooldown after the SkillAddition reduction for addKey, with a floor of 10. For
            // example, 24 minus a bonus of 16 gives 8, which is raised to 10.
            float res = cd;
            SkillAddition addition = GetComponent<SkillAddition>();
            if (addition)
            {
                SkillInfo si = transform.parent.GetComponent<SkillInfo>();
                res -= addition.AddData(si.owner.GetComponent<State>(), addKey);
            }
            if (res < 10)
                res = 10;
            return res;
        }
    }

    public float Rate
    {
        get
        {
            return rate;
        }
    }

    public float Last
    {
        get
        {
            return last;
        }
    }

    public float HP
    {
        get
        {
            return hp;
        }
    }

    public float Atk
    {
        get
        {
            return atk;
        }
    }

}
