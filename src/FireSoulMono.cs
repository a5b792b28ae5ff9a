/*
 * Drives the fire soul halo on one unit. Every interval seconds it damages each unit the halo
 * reports and heals the unit by a share of the total damage dealt. It tracks every FireSoul source
 * on the unit, uses the highest-level one and copies its values in ResetCurSourceData. AddSource
 * must run before Start, since Start needs speller and curSource to build the halo.
 * FireSoul.AddSpecialPassivity calls it right after AddComponent, and Unity runs Start later.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class FireSoulMono : MonoBehaviour {
    public float rate;
    public float data;
    public float range;
    public float interval;

    public float runTime = 0.0f;

    public State state;
    public BuffHaloUnit haloUnit;
    public GameObject skillHalo;
    public GameObject speller;
    public UnitSpace.DamageType damageType;
    public UnitSpace.SkillType skillType;
    public bool[] unitType;
    public bool[] relaType;
    
    private GameObject[] skillSource = new GameObject[ 0 ];
    public GameObject curSource;
    private int curParms = 0;

    void Start () {
        state = speller.GetComponent< State >();
        // The halo is parented to the unit's halo group, and its BuffHalo receives the radius and
        // an empty one-element data array.
        skillHalo = (GameObject)Instantiate(Resources.Load("BuffMagic/soulFireHalo" ) , speller.transform.position , speller.transform.rotation ); 
        skillHalo.name = "soulFireHalo";
        BuffHalo buffHalo = skillHalo.GetComponent<BuffHalo>();
        buffHalo.BaseData ( speller , curSource , range , new float[1] );
        skillHalo.transform.parent = state.haloGroup;
    }

    void Update () {
        if( !state.IsAidoing )  return;
        // runTime starts at 0, so the first tick comes as soon as game time passes interval.
        if ( curSource && Time.time > ( runTime + interval ) ) {
            data = curSource.GetComponent< FireSoul >().Valu();
            FireSoulEffect( speller );
            runTime = Time.time;
        }
    }

    void FireSoulEffect( GameObject unit ){
        if ( state.IsDead ) return;
        // The halo unit is fetched lazily from the halo's first buff and cached.
        if( !haloUnit ){
            BuffHalo buffHalo = skillHalo.GetComponent<BuffHalo>();
            haloUnit = buffHalo.buffs[ 0 ].GetComponent<BuffHaloUnit>();
        }

        GameObject[] targets = haloUnit.Targets();
        if ( targets.Length == 0 ) return;
        float totalHarm = 0.0f;
        foreach (GameObject target in haloUnit.Targets()) {
            totalHarm += Unit.SkillDamage( unit , target , data , damageType , skillType );
        }
        // rate is already a fraction. With Rate 10 and two targets taking 30 each, the unit
        // regains 60 * 0.1 = 6 HP.
        state.AddHP( totalHarm * rate );
    }

    void ResetCurSourceData( GameObject source , FireSoul mono ){
        SkillInfo info = source.transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = source.GetComponent<SpellTarget>();
        damageType = spellTarget.damageType;
        skillType = info.skillType;
        unitType = info.unitType;
        relaType = info.relaType;
        speller = info.owner;
        // Converts the percentage to a fraction, for example 14 to 0.14.
        rate = mono.Rate * 0.01f;
        range = mono.Range;
        interval = mono.Interval;

        // On first registration the halo does not exist yet, and Start builds it with these
        // values.
        if ( skillHalo ) {
            skillHalo.GetComponent<BuffHalo>().BaseData( speller , curSource , range , new float[1] );
        }
    }

    public void AddSource( GameObject source , FireSoul mono ) {
        if ( !curSource || mono.curParms > curParms ) {
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData( curSource , mono );
        }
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
            curSource = null;
            // Setting -1 lets any remaining source win the search below, which keeps the highest
            // level.
            curParms = -1;
        }
        FireSoul mono;
        foreach ( GameObject skill in skillSource ) {
            if( skill && skill != source ){
                newSource.Add( skill );
                mono = skill.GetComponent<FireSoul>();
                if( mono.curParms > curParms ){
                    curSource = skill;
                    curParms = mono.curParms;
                }
            }
        }
        if ( newSource.Count>0 ) {
            skillSource = new GameObject[ newSource.Count ];
            newSource.CopyTo( skillSource );
            ResetCurSourceData ( curSource , curSource.GetComponent< FireSoul > () );
        } else {
            // With no sources left, the halo is destroyed together with this component.
            Destroy ( skillHalo );
            Destroy ( this );
        }
    }
}
