/*
 * Pools Catapult sources on one unit's trigger controller and, after each attack, starts a damage
 * chain from the unit just attacked, using the highest-level source's values. The pool follows the
 * same rules as the other passive monos: no duplicates, a higher level wins, and removal rescans
 * the rest. The chain is a jump-frame sphere collider with a CatapultUnit that takes its starting
 * damage from the trigger controller's last value.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class CatapultMono : MonoBehaviour
{
    //群组
    private float range;
    private int time;
    private int rate;

    //放置数据
    private TriggerCtrl triggerCtrl;
    private UnitSpace.DamageType damageType;

    //计算数据
    private GameObject speller;
    private bool[] unitType;
    private bool[] relaType;

    //埋藏池
    private GameObject curSource;
    private int curParms;
    /// <summary>
    /// Entries can be destroyed objects; rescans skip them.
    /// </summary>
    public GameObject[] skillSource = new GameObject[0];



    /// <summary>
    /// 数据汇报
    /// </summary>
    public float Range { get { return range; } }
    public int Time { get { return time; } }
    public int Rate { get { return rate; } }

    public bool[] UnitType { get { return unitType; } }
    public bool[] RelaType { get { return relaType; } }

    /// <summary>
    /// 开始线
    /// </summary>
    private void Start()
    {
        triggerCtrl = GetComponent<TriggerCtrl>();

        triggerCtrl.AddEventString(ref triggerCtrl.atkEndEvent, "Catapult");
    }

    private void CatapultTrigger()
    {
        // The collider starts at the attacked unit's chest point but, unlike the missile path, is
        // not parented to it; the effect point is parented to the collider instead.
        Vector3 pos = Unit.FindBuffPoint(triggerCtrl.attacked, "chest").position;

        GameObject obj = (GameObject)Instantiate(Resources.Load("BuffCollider/colliderSphereJumpFrame"));
        obj.transform.position = pos;

        GameObject attaackPoint = Skill.EffectUnitPoint(triggerCtrl.attacked, "catapult", "chest");
        attaackPoint.transform.parent = obj.transform;

        ColliderSphereFit collider = obj.GetComponent<ColliderSphereFit>();
        collider.BaseData(speller, range, unitType, relaType);
        ColliderSphereJumpFrame jump = obj.GetComponent<ColliderSphereJumpFrame>();
        jump.BaseData(triggerCtrl.attacked, attaackPoint, time, 6);
        CatapultUnit buff = obj.AddComponent<CatapultUnit>();
        // lastFloat becomes the damage that starts the chain.
        buff.BaseData(speller, triggerCtrl.lastFloat, rate);
    }

    /// <summary>
    /// 覆盖数据
    /// </summary>
    /// <param name="source"></param>
    /// <param name="mono"></param>
    private void ResetCurSourceData(GameObject source, Catapult mono)
    {
        SpellTarget target = source.GetComponent<SpellTarget>();
        unitType = target.unitType;
        relaType = target.relaType;

        // The speller is the unit owning this trigger controller, not taken from the skill's
        // SkillInfo.
        speller = transform.parent.gameObject;
        range = mono.Range;
        time = mono.Time;
        rate = mono.Rate;
    }

    /// <summary>
    /// 添加技能
    /// </summary>
    /// <param name="source"></param>
    /// <param name="mono"></param>
    public void AddSource(GameObject source, Catapult mono)
    {
        // A later source replaces the held one only with a strictly higher level; on a tie the
        // first source stays.
        if (!curSource)
        {
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource, mono);
        }
        else
        {
            if (mono.curParms > curParms)
            {
                curSource = source;
                curParms = mono.curParms;
                ResetCurSourceData(curSource, mono);
            }
        }

        foreach (GameObject i in skillSource)
        {
            if (i && i == source)
            {
                return;
            }
        }

        List<GameObject> list = new List<GameObject>();
        list = skillSource.ToList<GameObject>();
        list.Add(source);
        skillSource = new GameObject[list.Count];
        list.CopyTo(skillSource);
    }

    /// <summary>
    /// 移除技能
    /// </summary>
    /// <param name="source"></param>
    public void RemoveSource(GameObject source)
    {
        List<GameObject> list = new List<GameObject>();

        if (source == curSource)
        {
            curSource = null;
            // Setting -1 lets any remaining source win the rescan. For example, removing the
            // level-4 source from sources at levels 2 and 4 makes the level-2 one current.
            curParms = -1;
        }
        Catapult mono;
        foreach (GameObject i in skillSource)
        {
            if (i && i != source)
            {
                list.Add(i);
                mono = i.GetComponent<Catapult>();
                if (mono.curParms > curParms)
                {
                    curSource = i;
                    curParms = mono.curParms;
                }
            }
        }


        if (list.Count > 0)
        {
            skillSource = new GameObject[list.Count];
            list.CopyTo(skillSource);
            ResetCurSourceData(curSource, curSource.GetComponent<Catapult>());
        }
        else
        {
            Destroy(this);
        }
    }
}
