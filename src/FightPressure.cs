/*
 * A passive skill that resolves its level into per-level values and hands itself to one
 * FightPressureMono on the owning unit's trigger controller object. The values are a trigger
 * period, range, damage, attack and move slow, and slow duration, and the mono does the actual
 * work. Several copies of the skill on one unit share that mono, which follows the highest-level
 * copy. The getters only hold data after AssignSpeSkillParms has run. AddSpecialPassivity and
 * UploadSpeSkillPasDes both call it first, and it re-registers with the mono whenever the level
 * changes.
 */
using UnityEngine;

public class FightPressure : MonoBehaviour {
    public string fileName = "HeroPassive";
    public int desIndex = 11;

    public int addKey = 2;
    public int maxParms = 4; // 技能升级最大级

    public int curParms = 0;
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    /// <summary>
    /// Each per-level list is indexed by curParms, so it needs at least maxParms + 1 entries. The
    /// matching Key field is the slot that value takes in the description array.
    /// </summary>
    public int[] timeList = { 8 , 7, 6, 5, 4 };
    private int time;
    public int timeKey = 0;

    public int rangeKey = 1;
    public float[] rangeList = { 225.0f , 225.0f , 225.0f , 225.0f , 225.0f };
    private float range;

    public int valuKey = 2;
    public float[] valuList = { 75f , 75.0f , 75.0f , 75.0f , 75.0f };
    private float valu;

    public int atkSpdKey = 3;
    public float[] atkSpdList= { 8.0f , 12.0f , 16.0f , 20.0f , 24.0f };
    private float atkSpd;

    public int movSpdKey = 4;
    public float[] movSpdList= { 12.0f , 14.0f , 16.0f , 18.0f , 20.0f };
    private float movSpd;

    public int delayTimeKey = 5;
    public float[] delayTimeList = { 3.0f , 3.0f , 3.0f , 3.0f , 3.0f };
    private float delayTime;

    /// <summary>
    /// Copies targeting flags from SpellTarget onto the parent SkillInfo and resolves the values.
    /// It then finds or creates the shared mono on the unit's trigger controller object and
    /// registers this skill as a source.
    /// </summary>
    void AddSpecialPassivity( GameObject unit ){
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget parentSpell = GetComponent<SpellTarget>();
        skillInfo.unitType = parentSpell.unitType;
        skillInfo.relaType = parentSpell.relaType;
        skillInfo.spellType = parentSpell.spellType;

        AssignSpeSkillParms ();
        GameObject source = unit.GetComponent< State > ().triggerCtrl.gameObject;
        FightPressureMono mono = source.GetComponent<FightPressureMono>();
        if (!mono) {
            mono = source.AddComponent<FightPressureMono>();
        }
        mono.AddSource( gameObject , this );
    }

    void RemoveSpecialPassivity( GameObject unit ) {
        FightPressureMono mono = unit.GetComponent< State > ().triggerCtrl.GetComponent<FightPressureMono>();
        mono.RemoveSource( gameObject );
    }

    /// <summary>
    /// Switches to a fixed level, so AssignSpeSkillParms reads subjoinParms instead of the parent
    /// SkillInfo level.
    /// </summary>
    void SubjoinParms( int level ) {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    void AssignSpeSkill(){
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.AddPassivitySpeSkill( gameObject );
        if( !skillInfo.sprite && Resources.Load( "skillIcon/" + GetType().Name )){
            skillInfo.sprite = (Sprite)Resources.Load( "skillIcon/" + GetType().Name , typeof( Sprite ));
        }

        if( skillInfo.skillType == UnitSpace.SkillType.soul ){
            skillInfo.typeName = Data.LoadSkillName (fileName, desIndex.ToString ());
        }
    }

    /// <summary>
    /// Caps the fixed level one below maxParms; for example, level 7 with maxParms 4 gives 3.
    /// </summary>
    void AssignSubjoinParms( int level ){
        if( level < maxParms ){
            subjoinParms = level;
        } else {
            subjoinParms = maxParms - 1;
        }
    }

    void AssignSpeSkillParms(){
        // Kept so a level change can be detected at the end.
        int pCurParms = curParms;
        if( isSubjoin ){
            curParms = subjoinParms;
        } else {
            curParms = transform.parent.GetComponent< SkillInfo >().parms;
        }

        //技能等级大于其可升最大级时，按其最大升级属性执行 20151213
        if (curParms > maxParms) {
            curParms = maxParms;
        }

        // curParms must be non-negative for these lookups. With parms 6 it is clamped to 4, and
        // time becomes timeList[4], which is 5.
        time = timeList[ curParms ];
		range = rangeList [curParms];
        valu = valuList[ curParms ];
        atkSpd = atkSpdList[ curParms ];
        movSpd = movSpdList[ curParms ];
        delayTime = delayTimeList[ curParms ];

        SkillInfo skillInfo = transform.parent.GetComponent< SkillInfo >();
        // Only an owned skill whose level changed is pushed again. The mono reloads these values
        // only if this level now beats its current source.
        if( skillInfo.owner && pCurParms != curParms ){
            FightPressureMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<FightPressureMono>();
            if( mono ){
                mono.AddSource( gameObject , this );
            }
        }
    }

    void UploadSpeSkillPasDes(){
        AssignSpeSkillParms ();

        // Each value goes to the slot named by its key, so the six keys must be distinct and below
        // 6 for the description to line up.
        string[] valu = new string[ 6 ];

        valu[ timeKey ] = time.ToString ();
        valu[ rangeKey ] = range.ToString ();
        valu[ valuKey ] = this.valu.ToString ();
        valu[ atkSpdKey ] = atkSpd.ToString ();
        valu[ movSpdKey ] = movSpd.ToString ();
        valu[ delayTimeKey ] = delayTime.ToString ();

        SkillInfo skillInfo = transform.parent.GetComponent< SkillInfo >();
        skillInfo.skillPassiveDes += Data.CommonDescribe ( skillInfo, GetComponent<SkillAddition> (), valu, fileName, desIndex.ToString ());
    }

    /// <summary>
    /// Damage per pulse is the level value plus any SkillAddition bonus for addKey. That bonus
    /// needs the parent SkillInfo to have an owner with a State.
    /// </summary>
    public float Valu() {
        float final = valu;
        SkillAddition addition = GetComponent<SkillAddition>();
        if (addition) {
            SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
            final += addition.AddData( skillInfo.owner.GetComponent<State>() , addKey );
        }
        return final;
    }

    public int Time{
        get{
            return time;
        }
    }

    public float Range{
        get{
            return range;
        }
    }

    public float AtkSpd{
        get{
            return atkSpd;
        }
    }

    public float MovSpd{
        get{
            return movSpd;
        }
    }

    public float DelayTime{
        get{
            return delayTime;
        }
    }
}
