/*
 * A passive skill whose level picks an interval, radius, damage value and heal percentage, which
 * it passes to one FireSoulMono on the owning unit's trigger controller object. The mono drains
 * nearby units on a timer and heals the owner. This class resolves per-level values, builds the
 * skill description and supplies current damage through Valu. The getters are valid only after
 * AssignSpeSkillParms has run.
 */
using UnityEngine;

[RequireComponent(typeof(SpellTarget))]
public class FireSoul : MonoBehaviour {
    public string fileName = "HeroPassive";
    public int desIndex = 1;

    public int addKey = 2;
    public int maxParms = 4;  //技能升级最大级

    public int curParms = 0;
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    public int intervalKey = 0;
    /// <summary>
    /// Lists are indexed by curParms after it is clamped to maxParms, so each needs maxParms + 1
    /// entries. The Key fields place each value in the description array.
    /// </summary>
    public float[] intervalList= { 1.0f , 1.0f , 1.0f , 1.0f , 1.0f };
    private float interval;

    public int rangeKey = 1;
    public float[] rangeList = { 225.0f , 250.0f , 275.0f , 300.0f , 325.0f };
    private float range;

    public int dataKey = 2;
    public float[] dataList= { 20.0f , 30.0f , 40.0f , 50.0f , 60.0f };
    private float data;

    public int rateKey = 3;
    public int[] rateList = { 10 , 12 , 14 , 16 , 18 };
    private int rate;

    /// <summary>
    /// SpellTarget is guaranteed by RequireComponent. Its targeting flags are copied to the parent
    /// SkillInfo before the mono is found or created and this skill is registered.
    /// </summary>
    void AddSpecialPassivity( GameObject unit ) {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget parentSpell = GetComponent<SpellTarget>();
        skillInfo.unitType = parentSpell.unitType;
        skillInfo.relaType = parentSpell.relaType;
        skillInfo.spellType = parentSpell.spellType;

        AssignSpeSkillParms ();
        GameObject source = unit.GetComponent< State > ().triggerCtrl.gameObject;
        FireSoulMono mono = source.GetComponent<FireSoulMono>();
        if (!mono) {
            mono = source.AddComponent<FireSoulMono>();
        }
        mono.AddSource( gameObject , this );
    }

    void RemoveSpecialPassivity( GameObject unit ) {
        FireSoulMono mono = unit.GetComponent< State > ().triggerCtrl.GetComponent<FireSoulMono>();
        mono.RemoveSource( gameObject );
    }

    /// <summary>
    /// Fixes the level; afterwards AssignSpeSkillParms ignores the parent SkillInfo level.
    /// </summary>
    void SubjoinParms( int level ) {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    void AssignSpeSkill(){
        SkillInfo skillInfo = transform.parent.GetComponent< SkillInfo >();
        skillInfo.AddPassivitySpeSkill( gameObject );
        if( !skillInfo.sprite && Resources.Load( "skillIcon/" + GetType().Name )){
            skillInfo.sprite = (Sprite)Resources.Load( "skillIcon/" + GetType().Name , typeof( Sprite ));
        }

        if( skillInfo.skillType == UnitSpace.SkillType.soul ){
            skillInfo.typeName = Data.LoadSkillName (fileName, desIndex.ToString ());
        }
    }

    /// <summary>
    /// Caps at maxParms - 1, so with maxParms 4 any level from 4 up becomes 3.
    /// </summary>
    void AssignSubjoinParms( int level ){
        if( level < maxParms ){
            subjoinParms = level;
        } else {
            subjoinParms = maxParms - 1;
        }
    }

    void AssignSpeSkillParms(){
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

        // At level 2 this gives interval 1, range 275, data 40 and rate 14.
        interval = intervalList[ curParms ];
        range = rangeList[ curParms ];
        data = dataList[ curParms ];
        rate = rateList[ curParms ];

        SkillInfo skillInfo = transform.parent.GetComponent< SkillInfo >();
        // Re-registering lets the mono reload range, interval and rate when the level changed
        // while the skill is owned.
        if( skillInfo.owner && pCurParms != curParms ){
            FireSoulMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<FireSoulMono>();
            if( mono ){
                mono.AddSource( gameObject , this );
            }
        }
    }

    void UploadSpeSkillPasDes(){
        AssignSpeSkillParms ();

        // Four slots, one per key; keys 0 to 3 must stay distinct.
        string[] valu = new string[ 4 ];

        valu[ intervalKey ] = interval.ToString ();
        valu[ rangeKey ] = range.ToString ();
        valu[ dataKey ] = data.ToString ();
        valu[ rateKey ] = rate.ToString ();

        SkillInfo skillInfo = transform.parent.GetComponent< SkillInfo >();
        skillInfo.skillPassiveDes += Data.CommonDescribe ( skillInfo, GetComponent<SkillAddition> (), valu, fileName, desIndex.ToString ());
    }

    /// <summary>
    /// Per-tick damage is the dataList value plus a SkillAddition bonus for addKey when that
    /// component exists.
    /// </summary>
    public float Valu() {
        float final = data;
        SkillAddition addition = GetComponent<SkillAddition>();
        if (addition) {
            SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
            final += addition.AddData( skillInfo.owner.GetComponent<State>() , addKey );
        }
        return final;
    }

    public int Rate{
        get{
            return rate;
        }
    }

    public float Range{
        get{
            return range;
        }
    }

    public float Interval{
        get{
            return interval;
        }
    }
}
