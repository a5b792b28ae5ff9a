/*
 * Stuns units that stay near this object long enough, using the settings of the strongest
 * GraspSituation skill feeding it. AddSource starts it and picks the source with the highest
 * curParms, whose range, interval, rate, maxRate and stune are copied in. RemoveSource drops a
 * source, picks again, and destroys this component once no source is left. Each frame CheakEnemy
 * places newly found units into the slots of inRangeEnemy, and every interval seconds Update
 * raises each slot's meter in startTimes, stunning the unit and freeing its slot once the meter
 * passes maxRate.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class GraspSituationMono : MonoBehaviour {
    public float range;
    public float interval;
    public float rate;
    public float maxRate;
    public float stune;
    public float cd;
    public float time = 0;
    public bool isStarted = false;

    /// <summary>
    /// The slots are used as a ring written at count, so a new unit overwrites whatever unit that
    /// slot held.
    /// </summary>
    public GameObject[] inRangeEnemy = new GameObject[ 0 ];
    public float[] startTimes = Utility.InitArray ( 20 , 0.0f );
    public int count = 0;
    
    private GameObject[] skillSource = new GameObject[ 0 ];
    public GameObject curSource;
    private int curParms = 0;

	void Update () {
        if( !isStarted )    return;
        CheakEnemy ();

        // Meters rise once per interval, not once per frame.
        if ( Time.time > ( interval + time ) ) {
            for ( int i = 0; i < inRangeEnemy.Length; i++ ) {
                GameObject unit = inRangeEnemy[ i ];
                if ( unit ) {
                    // The meter is indexed by the slot of the unit being checked.
                    if ( unit.GetComponent< State >().IsDead ||
                        Vector3.Distance( transform.position , unit.transform.position ) > range  ) {
                        // A unit that died or left range loses its slot and its progress, so it
                        // starts again from zero if it comes back.
                        inRangeEnemy[ i ] = null;
                        startTimes[i] = 0.0f;
                    } else {
                        // For example, with rate 1 and maxRate 3 the meter reads 1, 2, 3, then 4
                        // on successive ticks, and the unit is stunned on the fourth tick because
                        // the test is strictly greater.
                        startTimes[i] += rate;
                        if ( startTimes[i] > maxRate ) {
                            GraspSituationEffect( unit );
                            // If the stunned unit is still in range, CheakEnemy can take it in
                            // again with a fresh meter.
                            inRangeEnemy[ i ] = null;
                            startTimes[i] = 0.0f;
                        }
                    }
                } else {
                    startTimes[i] = 0.0f;
                }
                if ( ++count > inRangeEnemy.Length - 1 ) {
                    count = 0;
                }
                time = Time.time;
            }
        }
	}
    void CheakEnemy(){
        GameObject[] enemies = Unit.GetRangeUnits( gameObject , range );

        foreach ( GameObject unit in enemies ) {
            bool exist = false;
            if ( unit ) {
                foreach ( GameObject temp in inRangeEnemy ) {
                    if ( unit == temp ) {
                        exist = true;
                        break;
                    }
                }
                // Only units not already held are added, so a unit that is already held keeps its
                // meter.
                if ( !exist ) {
                    inRangeEnemy[ count ] = unit;
                    startTimes[count] = 0.0f;
                    if ( ++count > inRangeEnemy.Length - 1 ) {
                        count = 0;
                    }
                }
            }
        }
    }

    void GraspSituationEffect( GameObject unit ){
        SkillInfo skillInfo = curSource.transform.parent.GetComponent<SkillInfo>();
        UnitBuff.StuneUnit( unit , stune );
    }

    void ResetCurSourceData( GameObject source , GraspSituation mono ){
        range = mono.Range;
        interval = mono.Interval;
        rate = mono.Rate;
        maxRate = mono.MaxRate;
        stune = mono.Stune;
        cd = mono.CD;
    }

    public void AddSource( GameObject source , GraspSituation mono ) {
        isStarted = true;

        // A source with equal curParms does not replace the current one.
        if ( !curSource || mono.curParms > curParms ) {
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData( curSource , mono );
        }
        // Each source is listed once, however often it is added.
        foreach ( GameObject skill in skillSource ) {
            if ( skill == source ) {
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
            curSource = null;
            // Setting -1 lets any remaining source with curParms of 0 or more take over in the
            // loop below.
            curParms = -1;
        }
        GraspSituation mono;
        foreach ( GameObject skill in skillSource ) {
            // Sources destroyed in the meantime are dropped from the list here.
            if( skill && skill != source ){
                newSource.Add( skill );
                mono = skill.GetComponent< GraspSituation > ();
                if( mono.curParms > curParms ){
                    curSource = skill;
                    curParms = mono.curParms;
                }
            }
        }
        if ( newSource.Count>0 ) {
            skillSource = new GameObject[ newSource.Count ];
            newSource.CopyTo( skillSource );
            ResetCurSourceData( curSource , curSource.GetComponent<GraspSituation>() );
        } else {
            isStarted = false;
            Destroy ( this );
        }
    }
}
