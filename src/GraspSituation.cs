/*
 * A passive skill that turns its level into a detection radius, stacking interval, per-stack
 * amount, stack cap, stun duration and cooldown. It registers with one GraspSituationMono on the
 * owner's trigger controller object, which builds and spends the stacks. This class resolves
 * per-level values, writes the description and exposes the values through read-only properties.
 * Those properties hold data only after AssignSpeSkillParms has run. Copies on one unit share the
 * mono, which follows the highest level.
 */
using UnityEngine;

public class GraspSituation : MonoBehaviour {
    public string fileName = "HeroPassive";
    public int desIndex = 16;

    public int addKey = 0;
    public int maxParms = 4;

    public int curParms = 0;
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    public int rangeKey = 0;
    /// <summary>
    /// Per-level lists are indexed by the clamped curParms, so each needs maxParms + 1 entries.
    /// Each Key field is that value's slot in the description.
    /// </summary>
    public float[] rangeList= { 450.0f , 450.0f , 450.0f , 450.0f , 450.0f };
    private float range;

    public int intervalKey = 1;
    public float[] intervalList= { 3.0f , 2.5f , 2.0f , 1.5f , 1.0f };
    private float interval;

    public int rateKey = 2;
    public float[] rateList= { 5.0f , 5.0f , 5.0f , 5.0f , 5.0f };
    private float rate;

    public int maxRateKey = 3;
    public float[] maxRateList= { 25.0f , 35.0f , 45.0f , 55.0f , 65.0f };
    private float maxRate;

    public int stuneKey = 4;
    public float[] stuneList= { 1.2f , 1.4f , 1.6f , 1.8f , 2.0f };
    private float stune;

    public int cdKey = 5;
    public float[] cdList= { 3.0f , 3.0f , 3.0f , 3.0f , 3.0f };
    private float cd;

    /// <summary>
    /// Copies unit and relation filters to the parent SkillInfo and resolves values. It then finds
    /// or creates the shared mono and registers this object with it.
    /// </summary>
    void AddSpecialPassivity( GameObject unit ) {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget parentSpell = GetComponent<SpellTarget>();
        skillInfo.unitType = parentSpell.unitType;
        skillInfo.relaType = parentSpell.relaType;

        AssignSpeSkillParms ();
        GameObject source = unit.GetComponent< State > ().triggerCtrl.gameObject;
        GraspSituationMono mono = source.GetComponent<GraspSituationMono>();
        if (!mono) {
            mono = source.AddComponent<GraspSituationMono>();
        }
        mono.AddSource( gameObject , this );
    }

    void RemoveSpecialPassivity( GameObject unit ) {
        GraspSituationMono mono = unit.GetComponent< State > ().triggerCtrl.GetComponent<GraspSituationMono>();
        mono.RemoveSource( gameObject );
    }

    /// <summary>
    /// After this call the level comes from subjoinParms rather than the parent SkillInfo.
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
    /// Level 9 with maxParms 4 is stored as 3.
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
            
        // At level 1 this gives interval 2.5, per-stack 5 and cap 35, so the mono allows 7 stacks.
        range = rangeList[ curParms ];
        interval = intervalList[ curParms ];
        rate = rateList[ curParms ];
        maxRate = maxRateList[ curParms ];
        stune = stuneList[ curParms ];
        cd = cdList[ curParms ];

        SkillInfo skillInfo = transform.parent.GetComponent< SkillInfo >();
        // The mono's AddSource only takes over when this level is higher than its current
        // source's.
        if( skillInfo.owner && pCurParms != curParms ){
            GraspSituationMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<GraspSituationMono>();
            if( mono ){
                mono.AddSource( gameObject , this );
            }
        }
    }

    void UploadSpeSkillPasDes(){
        AssignSpeSkillParms ();

        // Six slots match the six keys, which must be distinct values from 0 to 5.
        string[] valu = new string[ 6 ];

        valu[ rangeKey ] = range.ToString ();
        valu[ intervalKey ] = interval.ToString ();
        valu[ rateKey ] = rate.ToString ();
        valu[ maxRateKey ] = maxRate.ToString ();
        valu[ stuneKey ] = stune.ToString ();
        valu[ cdKey ] = cd.ToString ();

        SkillInfo skillInfo = transform.parent.GetComponent< SkillInfo >();
        skillInfo.skillPassiveDes += Data.CommonDescribe ( skillInfo, GetComponent<SkillAddition> (), valu, fileName, desIndex.ToString ());
    }

    /// <summary>
    /// Read by GraspSituationMono.ResetCurSourceData, as are the properties below.
    /// </summary>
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

    public float Rate{
        get{
            return rate;
        }
    }

    public float MaxRate{
        get{
            return maxRate;
        }
    }

    public float Stune{
        get{
            return stune;
        }
    }

    public float CD{
        get{
            return cd;
        }
    }
}
