/*
 * Summons a timed spring building at the spell point and attaches a halo buff to it that carries
 * the level's range and HP/MP values. Per-level values come from the parallel lists.
 * AssignSpeSkillParms selects them from either a subjoin level or the parent SkillInfo's parms,
 * clamped to maxParms. AddSpecialInitiative, UploadSpeSkillIniDes and SpellSpecialSkillEffect each
 * refresh those values before reading them, so the fields reflect the current level at use. The
 * halo's LifeSpringHalo component destroys it when the spring dies or its time runs out.
 */
using UnityEngine;
using UnitSpace;

public class LifeSpring : MonoBehaviour 
{
    /// <summary>
    /// fileName and desIndex together select the name and description text loaded through Data.
    /// </summary>
    public string fileName = "HeroActive";//*** Instruction & Instruction

    //*** specified paramss
    public int desIndex = 67;//corespond its instruction datas
    public int addKey = 3;
    public int curParms;
    public int maxParms = 4;
    public string springName = "活力之泉";
    public string springHalo = "lifeSpring_halo";//buff halo                   
    /// <summary>
    /// Each list has five entries, one per level index 0 to 4, and curParms is capped at maxParms
    /// so index 4 is the highest used. The *Key fields are slot positions in the description
    /// parameter array.
    /// </summary>
    public float[] rangeList = new float[]{ 400, 400, 400, 400, 400 };
    public int rangeKey = 0;
    public float[] hpList = new float[] { 1, 1.5f, 2, 1.5f, 3 };
    public int hpKey = 1;
    public float[] mpList = new float[] { 1, 1.5f, 2, 1.5f, 3 };
    public int mpKey = 2;
    public float[] delayTimeList = new float[] { 8, 10, 12, 14, 16 };
    public int delayTimeKey = 3;
    public float[] distanceList = new float[] { 350, 350, 350, 350, 350 };
    public int distanceKey = 0;
    //*** skill parms
    public bool isSubjoin;
    public int subjoinParms;

    private float range;
    private float hp;
    private float mp;
    private float delayTime;
    private float distance;

    //******** SkillActive examplize ********s

    ///<summary>
    ///the effective method for SkillAvtive.
    ///</summary>
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        State state = unit.GetComponent<State>();
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();

        AssignSpeSkillParms();
        float _delayTime = delayTime;
        // cal. the number assignd by levelUp add parms
        SkillAddition skillAdd = GetComponent<SkillAddition>();
        if(skillAdd)
        {
            // The SkillAddition bonus for slot addKey is computed from the caster's State and
            // lengthens the spring's lifetime. It must be read before state is reassigned to the
            // spring below.
            _delayTime += skillAdd.AddData(state, addKey);
        }

        Vector3 point = Data.ApplyForPoint(unit.transform.position, info.spellPoint);
        // The summoned building lasts _delayTime, e.g. 14 at level index 3 plus any bonus.
        GameObject spring = Unit.SummonBuilding(springName, state.playerId, point, 0, _delayTime);

        state = spring.GetComponent<State>();
        state.deathTime = 1;
        //summon effect
        GameObject buff = (GameObject)Instantiate(Resources.Load("BuffMagic/" + springHalo), info.spellPoint, Quaternion.identity);
        buff.transform.parent = spring.transform;
        BuffHalo halo = buff.GetComponent<BuffHalo>();
        // hp and mp are passed together as a two-element array in that order.
        halo.BaseData(unit, gameObject, range, new float[] { hp, mp });
        buff.AddComponent<LifeSpringHalo>();
        
        SummonUnit summon = spring.GetComponent<SummonUnit>();
        summon.IsDeathEvent();
        // Message points at the halo object, whose LifeSpringHalo has the SummonDeath and
        // SummonOver handlers that destroy it.
        summon.Message = buff;
    }
    /// <summary>
    /// skill initiative paramss
    /// </summary>
    /// <param name="unit"></param>
    private void AddSpecialInitiative( GameObject unit )
    {
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellData = GetComponent<SpellTarget>();
        // Targeting rules from SpellTarget are copied onto SkillInfo before the level values are
        // refreshed.
        info.unitType = spellData.unitType;
        info.relaType = spellData.relaType;
        info.spellType = spellData.spellType;

        AssignSpeSkillParms();
    }

    ////**** attach on differernt upgrade time
    private void SubjoinParms(int level)
    {
        // Pins a fixed level: once set, AssignSpeSkillParms ignores SkillInfo.parms and uses this
        // level.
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
        // Only the high end is capped; e.g. a parms of 7 becomes 4, giving range 400, hp 3 and
        // delay 16.
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }

        range = rangeList[curParms];
        hp = hpList[curParms];
        mp = mpList[curParms];
        delayTime = delayTimeList[curParms];
        distance = distanceList[curParms];

        SpellParms spell = GetComponent<SpellParms>();
        // Only the current level's entry in SpellParms.levelParms receives range and distance.
        spell.levelParms[curParms].range = range;
        spell.levelParms[curParms].distance = distance;
    }
    /// <summary>
    /// upload initiative descript.
    /// </summary>
    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // The four slots match rangeKey 0, hpKey 1, mpKey 2 and delayTimeKey 3. distanceKey shares
        // slot 0, but distance is not written here.
        string[] paramArray = new string[4];
        paramArray[rangeKey] = range.ToString();
        paramArray[hpKey] = hp.ToString();
        paramArray[mpKey] = mp.ToString();
        paramArray[delayTimeKey] = delayTime.ToString();

        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        //*** assign persist
        SpellParms spellData = GetComponent<SpellParms>();
        if (spellData)
        {
            skillInfo.currParms = spellData.levelParms[curParms];
        }

        string oracle = string.Empty;
        if (GetComponent<SkillOracle>())
        {
            // A SkillOracle component marks the description with a diamond prefix.
            oracle = "◆ ";
        }
        // The text is appended, so each call adds another description to skillActiveDes rather
        // than replacing it.
        skillInfo.skillActiveDes += oracle + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), paramArray, fileName, desIndex.ToString());
    }
}
