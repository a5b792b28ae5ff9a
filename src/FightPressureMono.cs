/*
 * Counts one unit's attack-end events and periodically slows and damages enemies in range. It uses
 * the cached values of the highest-level FightPressure source registered with it. Sources live in
 * skillSource without duplicates, and the current one supplies values through ResetCurSourceData.
 * Its parent SkillInfo's border slot shows the running count. When the last source is removed, the
 * component destroys itself.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class FightPressureMono : MonoBehaviour {
    private int time;
    private float range;
    private float valu;
    private float atkSpd;
    private float movSpd;
    private float delayTime;
    private int border;
    private int curCount = 0;
    private UnitSpace.DamageType damageType;
    
    private SkillInfo skillInfo;
    private GameObject[] skillSource = new GameObject[ 0 ];
    private GameObject curSource;
    private int curParms = 0;

    void Start(){
        State parentState = transform.parent.GetComponent< State >();
        // Hooks the name FightPressure onto the attack-end event list of the trigger controller
        // found through the parent's State.
        parentState.triggerCtrl.AddEventString( ref parentState.triggerCtrl.atkEndEvent , "FightPressure" );
    }

    //攻击事件
    void FightPressureTrigger(){
        // With time 8 the effect fires when curCount reaches 7, and the count restarts at 0.
        // Damage is re-read from the source each time, so SkillAddition bonuses are current.
        curCount++;
        if ( curCount >= time - 1 ) {
            curCount = 0;
            FightPressure fightPressure = curSource.GetComponent< FightPressure >();
            valu = fightPressure.Valu();
            FightPressureEffect( skillInfo );
        }
        skillInfo.BorderUISet( border , curCount.ToString() );
    }

    void FightPressureEffect( SkillInfo skillInfo ){
        // Targets are chosen by the owning SkillInfo's unit and relation filters. Null entries are
        // skipped, and each target is slowed before taking damage.
        GameObject[] enemies = Unit.GetRangeUnits( skillInfo.owner , range , skillInfo.unitType , skillInfo.relaType );
        State enemyState;
        foreach ( GameObject unit in enemies ) {
            if( unit ){
                enemyState = unit.GetComponent< State >();
                UnitBuff.RetardUnit( unit , atkSpd , movSpd , delayTime );
                enemyState.SkillDamage( skillInfo.owner , valu , damageType , skillInfo.skillType );
            }
        }
    }

    void ResetCurSourceData( GameObject source , FightPressure mono ){
        skillInfo = source.transform.parent.GetComponent< SkillInfo >();
        skillInfo.BorderUISet( border , curCount.ToString() );
        time = mono.Time;
        range = mono.Range;
        atkSpd = mono.AtkSpd;
        movSpd = mono.MovSpd;
        delayTime = mono.DelayTime;
        damageType = curSource.GetComponent< SpellTarget>().damageType;
    }

    public void AddSource( GameObject source , FightPressure mono ) {
        border = source.transform.parent.GetComponent< SkillInfo >().BorderIndex( source );
        //优先取等级高的技能效果
        if ( !curSource || mono.curParms > curParms ) {
            if( curSource && border != -1 ){
                skillInfo = curSource.transform.parent.GetComponent< SkillInfo >();
                skillInfo.BorderUISet( border , string.Empty );
            }
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData( curSource , mono );
        }
        // A source already listed is not added again, so a re-registration after a level change
        // only refreshes the cached values.
        foreach ( GameObject skill in skillSource ) {
            if ( skill && skill == source ) {
                return;
            }
        }
        List<GameObject> newSource = new List<GameObject> ();
        newSource = skillSource.ToList ();
        newSource.Add ( source );
        skillSource = new GameObject[ newSource.Count ];
        newSource.CopyTo( skillSource );
    }

    public void RemoveSource( GameObject source ) {
        List<GameObject> newSource = new List<GameObject> ();
        if ( source == curSource ) {
            SkillInfo skillInfo = curSource.transform.parent.GetComponent< SkillInfo >();
            skillInfo.BorderUISet( border , string.Empty );
            curSource = null;
            // Resetting to -1 lets any remaining source, even one at level 0, win the search
            // below. The highest level wins, and ties go to the earlier entry.
            curParms = -1;
        }
        FightPressure mono;
        foreach ( GameObject skill in skillSource ) {
            if( skill && skill != source ){
                newSource.Add( skill );
                mono = skill.GetComponent<FightPressure>();
                if( mono.curParms > curParms ){
                    curSource = skill;
                    curParms = mono.curParms;
                }
            }
        }
        if ( newSource.Count>0 ) {
            skillSource = new GameObject[ newSource.Count ];
            newSource.CopyTo( skillSource );
            ResetCurSourceData( curSource , curSource.GetComponent<FightPressure>() );
        } else {
            Destroy ( this );
        }
    }
}
