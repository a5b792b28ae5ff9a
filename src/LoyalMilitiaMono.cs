/*
 * Runs on a unit's trigger control object. Every half second outside cooldown it checks whether
 * health has fallen below the current source's rate. If it has, it starts the cooldown, applies
 * damage immunity, purges debuffs, and summons each type name near the unit, scaled from the
 * unit's stats and set to follow it. AddSource and RemoveSource register sources and rank them by
 * level, and ResetCurSourceData caches rate, delay and cd from the highest-level one. Start
 * destroys the component unless AddSource has already set state.
 */
using UnityEngine;
using System.Linq;

public class LoyalMilitiaMono : MonoBehaviour
{

    private float rate;
    private float delay;
    private float cd;
    private float hp;
    private float atk;
    private string[] typesName;
    public GameObject[] skillSource = new GameObject[0];
    /// <summary>
    /// Seconds between health checks; runTime holds the time of the last check.
    /// </summary>
    private float interval = 0.5f;
    private float runTime;
    private State state;
    private CoolDelay coolDelay;
    private int border;
    private int curCount;
    private bool haveBorder;
    private bool onCD;
    private string borderStr;
    private SkillInfo skillInfo;
    private GameObject curSource;
    private int curParms;

    public string[] TypesName
    {
        set
        {
            typesName = value;
        }
    }

    private void Start()
    {
        if (!state)
            Destroy(this);
    }

    private void Update()
    {
        if (!state.IsAidoing)
            return;
        
        if (curSource)
        {
            if (coolDelay.OnCoolDelay)
            {
                if (!onCD)
                {
                    onCD = true;
                }
                borderStr = coolDelay.CoolTimeUI;
                skillInfo.BorderUISet(border, borderStr);
            }
            else
            {
                if (Time.time > runTime + interval)
                {
                    runTime = Time.time;
                    // Health is compared against base plus magic HP. With 1000 max and 400
                    // current, 0.4 is below the default rate of 0.5.
                    if (state.HP / (state.HPBase + state.HPMagic) < rate)
                    {
                        coolDelay.StartCoolDelay(cd);
                        UnitBuff.ImmuneDamageUnit(transform.parent.gameObject, 1);
                        UnitBuff.PurgeDebuffUnit(transform.parent.gameObject);
                        LoyalMilitia mono = curSource.GetComponent<LoyalMilitia>();
                        // Summon stats are read from the current source at trigger time, as
                        // percentages. At level 2 that is 35% of 1000 HP = 350 and 20% of 100
                        // attack = 20.
                        hp = mono.HP * 0.01f * (state.HPBase + state.HPMagic);
                        atk = mono.Atk * 0.01f * state.atk;
                        Vector3[] points = Data.ApplyForPoints(transform.position, 1, 2);
                        for (int i = 0; i < typesName.Length; i++)
                        {
                            // Each type uses the point at the same index and receives the cached
                            // delay as the summon call's last argument.
                            GameObject summon = Unit.SummonNormal(typesName[i], state.playerId,
                                                points[i], state.transform.eulerAngles.y, delay);
                            Unit.SummonedAddition(summon, (int)hp, (int) atk, 0, 0, 0);
                            Action_Follow action = summon.GetComponent<Action_Follow>();
                            action.Target = transform.parent;
                        }
                    }
                }
                // Runs after the health check, so the border text is cleared once when a cooldown
                // ends.
                if (onCD)
                {
                    onCD = false;
                    borderStr = string.Empty;
                    skillInfo.BorderUISet(border, borderStr);
                }
            }
        }
    }

    private void ResetCurSourceData(GameObject source, LoyalMilitia mono)
    {
        state = transform.parent.GetComponent<State>();
        skillInfo = source.transform.parent.GetComponent<SkillInfo>();
        border = skillInfo.BorderIndex(source);
        skillInfo.BorderUISet(border, borderStr);
        // The cooldown handle is taken from state once and kept across source changes.
        if (!coolDelay)
            coolDelay = state.AssignCoolDelay("LoyalMilitia");
        // Rate is stored as a fraction, so 50 becomes 0.5. CD already includes the SkillAddition
        // reduction as it stood when this runs.
        rate = mono.Rate * 0.01f;
        delay = mono.Last;
        cd = mono.CD;
    }

    public void AddSource(GameObject source, LoyalMilitia mono)
    {
        // Only a strictly higher level takes over; a tie keeps the current source.
        if (!curSource || mono.curParms > curParms)
        {
            if (curSource)
                skillInfo.BorderUISet(border, string.Empty);
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource, mono);
        }
        foreach (var _source in skillSource)
        {
            if (_source && _source == source)
            {
                return;
            }
        }
        System.Collections.Generic.List<GameObject> sources = new System.Collections.Generic.List<GameObject>();
        sources = skillSource.ToList();
        sources.Add(source);
        skillSource = new GameObject[sources.Count];
        sources.CopyTo(skillSource);
    }

    public void RemoveSource(GameObject source)
    {
        System.Collections.Generic.List<GameObject> sources = new System.Collections.Generic.List<GameObject>();
        // Setting curParms to -1 lets any remaining source win the scan. Null entries are dropped,
        // and among equal levels the first one listed wins.
        if (source == curSource)
        {
            skillInfo.BorderUISet(border, string.Empty);
            curSource = null;
            curParms = -1;
        }
        foreach (var _source in skillSource)
        {
            if (_source && _source != source)
            {
                sources.Add(_source);
                LoyalMilitia skill = _source.GetComponent<LoyalMilitia>();
                if (skill.curParms > curParms)
                {
                    curSource = _source;
                    curParms = skill.curParms;
                }
            }
        }
        if (sources.Count>0)
        {
            skillSource = new GameObject[sources.Count];
            sources.CopyTo(skillSource);
            ResetCurSourceData(curSource, curSource.GetComponent<LoyalMilitia>());
        }
        else
        {
            // With no source left, the component only destroys itself.
            Destroy(this);
        }
    }
}
