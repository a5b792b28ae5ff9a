/*
 * Grants a mana shield. Casting puts a MajorShieldMono on the unit's trigger controller and hands
 * it this skill; the mono reads Rate and Offset to split incoming damage against MP. skillStage is
 * 1 while the shield is active and 0 after it is cancelled. CancelSpecialSkillEffect removes the
 * shield only when this skill is still the mono's current source. Level values come from
 * AssignSpeSkillParms, which AddSpecialInitiative and UploadSpeSkillIniDes call first.
 */
using UnityEngine;
using UnitSpace;

public class MajorShield : MonoBehaviour 
{
    public string fileName = "HeroActive";
    //*** specified params
    public int desIndex = 64;//corespond its instruction datas
    public int addKey = 1;
    public int curParms;
    public int maxParms = 4;
    /// <summary>
    /// Rate is a percentage that the mono turns into a fraction; offset grows from 1 to 5 across
    /// level indexes 0 to 4.
    /// </summary>
    public float[] rateList = { 50, 50, 50, 50, 50 };
    public int rateKey = 0;
    public float[] offsetList = { 1, 2, 3, 4, 5 };
    public int offsetKey = 1;
    //*** skill parms
    public bool isSubjoin;
    public int subjoinParms;
    //*** utilize vars
    private float rate;
    private float offset;

    //******** SkillActive examplize ********s
    #region custom method
    ///<summary>
    ///the effective method for SkillAvtive.
    ///</summary>
    private void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        info.skillStage = 1;

        GameObject suspecter = unit.GetComponent<State>().triggerCtrl.gameObject;
        MajorShieldMono mono = suspecter.GetComponent<MajorShieldMono>();
        if (!mono)
        {
            // The mono is created on the first cast and reused, so a second shield source replaces
            // the first.
            mono = suspecter.AddComponent<MajorShieldMono>();
        }

        mono.AddMajorShield(gameObject);
    }
    //..........................................
    ///<summary>
    ///the ditive when targetunit lose effect.
    ///</summary>
    public void CancelSpecialSkillEffect(GameObject unit)
    {
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        info.skillStage = 0;

        GameObject suspecter = unit.GetComponent<State>().triggerCtrl.gameObject;
        MajorShieldMono mono = suspecter.GetComponent<MajorShieldMono>();
        if (mono)
        {
            // The mono ignores this when another MajorShield has since become its source.
            mono.RemoveShieldBuff(gameObject);
        }
    }
    ///<summary>
    ///skill initiative parms.
    ///</summary>
    private void AddSpecialInitiative(GameObject unit)
    {
        AssignSpeSkillParms();
    }

    private void RemoveSpecialInitiative(GameObject unit)
    {
        // Removing the skill cancels the shield the same way an ordinary cancel does.
        CancelSpecialSkillEffect(unit);
    }

    ////**** attach on differernt upgrade time
    private void SubjoinParms(int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }
    //**** INITIALIZE SKILL PARMS ****e
    /// <summary>
    /// assgin skill initiative data.
    /// </summary>
    private void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        //*** AssignSkillInfo
        if (!skillInfo.skillActive)
        {
            skillInfo.skillActive = gameObject;
            skillInfo.scriptName = GetType().Name;
        }
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name))
        {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        //*** load instruction
        if (skillInfo.skillType == SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }
    /// <summary>
    /// parse parms in this level.
    /// </summary>
    private void AssignSubjoinParms(int level)
    {
        // Caps at maxParms - 1, one lower than AssignSpeSkillParms does; e.g. level 6 gives
        // subjoinParms 3.
        if(level < maxParms)
        {
            subjoinParms = level;
        }
        else
        {
            subjoinParms = maxParms - 1;
        }
    }
    /// <summary>
    /// parse parms in conmon.
    /// </summary>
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
        // e.g. parms 8 becomes 4, giving rate 50 and offset 5.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        rate = rateList[curParms];
        offset = offsetList[curParms];
    }
    /// <summary>
    /// upload initiative descript.
    /// </summary>
    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // rateKey 0 and offsetKey 1 fill the two slots.
        string[] paramArray = new string[2];
        paramArray[rateKey] = rate.ToString();
        paramArray[offsetKey] = offset.ToString();
        
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        //*** assign persist
        SpellParms spellData = GetComponent<SpellParms>();
        if(spellData)
        {
            skillInfo.currParms = spellData.levelParms[curParms];
        }
        string oracle = string.Empty;
        if(GetComponent<SkillOracle>())
        {
            oracle = "◆ ";
        }
        // Appended, with a diamond prefix when a SkillOracle is present.
        skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), paramArray, fileName, desIndex.ToString());
    }
    //******** SkillActive examplize ********e
    public float Offset()
    {
        float _offset = offset;
        //*** cal. the number assignd by levelUp add parms
        SkillAddition skillAdd = GetComponent<SkillAddition>();
        if(skillAdd)
        {
            SkillInfo info = transform.parent.GetComponent<SkillInfo>();
            // The bonus is taken from the skill owner's State for slot addKey 1; e.g. offset 3
            // plus a bonus of 0.5 gives 3.5. offset must already have been set by
            // AssignSpeSkillParms.
            _offset += skillAdd.AddData(info.owner.GetComponent<State>(), addKey);
        }
        return _offset;
    }

    /// <summary>
    /// Raw percentage, e.g. 50; MajorShieldMono scales it by 0.01.
    /// </summary>
    public float Rate
    {
        get { return rate; }
    }
    #endregion
}
