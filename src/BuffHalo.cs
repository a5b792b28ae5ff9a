/*
 * Creates one buff child per entry in buffNames and grants those buffs to units that enter its
 * sphere trigger, taking them away again on exit. BaseData must run before Start, because Start
 * reads speller, datas, haloEffect and deleteTime from it and destroys the halo when no speller
 * was set. Each child gets a BuffHaloUnit that records which units it reaches and passes the buff
 * on to each unit's BuffHaloManage. ResetHaloData changes strengths and radius in place.
 * Destroying the halo clears the buff from every target unless Data.isReadLoad is set.
 */
using UnityEngine;

public class BuffHalo : MonoBehaviour
{
    public string fileName = "BuffMagic";

    private string haloEffect;
    public string[] buffNames = new string[0];
    public GameObject[] buffs = new GameObject[0];
    /// <summary>
    /// One strength value per buff, in the same order as buffNames; Start and ResetHaloData read
    /// datas[i] for each buff, so it needs at least as many entries.
    /// </summary>
    private float[] datas = new float[0];
    /// <summary>
    /// Held in collider units after Data.YardToRange and mirrored into the SphereCollider radius.
    /// </summary>
    private float radius = 10f;

    /// <summary>
    /// Zero keeps each BuffHaloUnit's own default; any other value is passed on as how long a buff
    /// lingers after a unit leaves.
    /// </summary>
    private float deleteTime = 0f;

    private GameObject source;
    private GameObject speller;
    /// <summary>
    /// The halo-wide target filters, copied from this object's SpellTarget in Start and checked on
    /// every trigger entry.
    /// </summary>
    private bool[] unitType;
    private bool[] relaType;

    public string HaloEffect
    {
        get { return haloEffect; }
    }

    public float DeleteTime
    {
        set { deleteTime = value; }
    }

    void Start()
    {
        // Only BaseData sets speller, so a halo that got no BaseData call before its first frame,
        // or whose speller is already destroyed, goes to the else branch.
        if (speller)
        {
            SpellTarget spellTarget = GetComponent<SpellTarget>();
            unitType = spellTarget.unitType;
            relaType = spellTarget.relaType;

            buffs = new GameObject[buffNames.Length];
            for (int i = 0; i < buffNames.Length; i++)
            {
                buffs[i] = (GameObject)Instantiate(Resources.Load(fileName + "/" + buffNames[i]),
                    transform.position, Quaternion.identity);
                // Only the first buff takes the halo effect name, and only when one was given; the
                // overloads pass string.Empty when no effect is supplied.
                if ((i == 0) && (haloEffect.Length > 0))
                {
                    buffs[i].name = haloEffect;
                }
                // BuffHaloManage finds the halo effect through the buff's parent BuffHalo, so each
                // buff must stay parented here.
                buffs[i].transform.parent = transform;
                BuffHaloUnit bhu = buffs[i].AddComponent<BuffHaloUnit>();

                SkillMagic skillMagic = buffs[i].GetComponent<SkillMagic>();
                if (skillMagic)
                {
                    skillMagic.AddSpellerMagic(speller);
                }

                BuffInfo buffInfo = buffs[i].GetComponent<BuffInfo>();
                // The key is the halo's object name plus the property type, e.g. a halo named
                // "Aura" with a type printing "Atk" gives "AuraAtk"; buffs that share a key do not
                // stack on one target.
                bhu.BuffKey = gameObject.name + buffInfo.propertyType.ToString();
                if (deleteTime != 0)
                {
                    bhu.DeleteTime = deleteTime;
                }
                buffInfo.skillEffect = UnitSpace.SkillEffect.halo;
                buffInfo.data = datas[i];
                buffInfo.BaseData(speller, source);
            }

            // The trigger is switched on only after every buff exists, so units that are already
            // inside get OnTriggerEnter with the buffs ready.
            SphereCollider sc = GetComponent<SphereCollider>();
            sc.enabled = true;
        }
        else
        {
            // A halo without a speller never spawns buffs and removes itself.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Each shorter overload feeds the full form: a missing delete becomes 0, which keeps the
    /// default linger time, and a missing effect becomes empty, which means no rename and no added
    /// component.
    /// </summary>
    public void BaseData(GameObject unit, GameObject mono, float range, params float[] data)
    {
        BaseData(unit, mono, range, data, 0f, string.Empty);
    }

    public void BaseData(GameObject unit, GameObject mono, float range, float[] data, float delete)
    {
        BaseData(unit, mono, range, data, delete, string.Empty);
    }

    public void BaseData(GameObject unit, GameObject mono, float range, float[] data, string effect)
    {
        BaseData(unit, mono, range, data, 0f, effect);
    }

    public void BaseData(GameObject unit, GameObject mono, float range, float[] data, float delete, string effect)
    {
        datas = data;
        speller = unit;
        source = mono;
        // The range is converted by Data.YardToRange before it reaches the collider.
        radius = Data.YardToRange(range);
        SphereCollider sc = GetComponent<SphereCollider>();
        sc.radius = radius;
        deleteTime = delete;
        haloEffect = effect;
    }

    /// <summary>
    /// Replaces the strength values and re-applies each buff's effect on the units it already
    /// reaches; no buff is added or removed, so data must still cover buffs.Length.
    /// </summary>
    public void ResetHaloData(float[] data)
    {
        datas = data;
        BuffInfo buffInfo;
        BuffHaloUnit bhu;
        for (int i = 0; i < buffs.Length; i++)
        {
            buffInfo = buffs[i].GetComponent<BuffInfo>();
            buffInfo.data = datas[i];
            bhu = buffs[i].GetComponent<BuffHaloUnit>();
            bhu.ResetAllUnitBuff();
        }
    }

    /// <summary>
    /// Updates strengths first and then resizes the trigger sphere through the same range
    /// conversion that BaseData uses.
    /// </summary>
    public void ResetHaloData(float[] data, float range)
    {
        ResetHaloData(data);
        radius = Data.YardToRange(range);
        SphereCollider sc = GetComponent<SphereCollider>();
        sc.radius = radius;
    }

    public void ClearAllBuff()
    {
        foreach (GameObject buff in buffs)
        {
            BuffHaloUnit bhu = buff.GetComponent<BuffHaloUnit>();
            bhu.ClearAllUnitBuff();
        }
    }

    void OnDestroy()
    {
        // While Data.isReadLoad is set, destroying the halo leaves the targets' buffs untouched.
        if (!Data.isReadLoad)
        {
            ClearAllBuff();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!UnitBase.IsUnit(other.gameObject))
        {
            return;
        }
        // A unit is accepted only if it passes the halo-wide unit and relation filters relative to
        // the speller.
        if (UnitBuff.AllowTarget(speller, other.gameObject, unitType, relaType))
        {
            AddBuffToUnit(other.gameObject);
        }
    }

    /// <summary>
    /// Each buff has a second filter: a buff with its own SpellTarget goes only to units that also
    /// pass that filter, and a buff without one goes to every unit the halo accepted.
    /// </summary>
    private void AddBuffToUnit(GameObject unit)
    {
        foreach (GameObject buff in buffs)
        {
            SpellTarget spellTarget = buff.GetComponent<SpellTarget>();
            BuffHaloUnit bhu = buff.GetComponent<BuffHaloUnit>();
            if (!spellTarget)
            {
                bhu.AddToUnit(unit);
                continue;
            }
            if (UnitBuff.AllowTarget(speller, unit, spellTarget.unitType, spellTarget.relaType))
            {
                bhu.AddToUnit(unit);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (!UnitBase.IsUnit(other.gameObject))
        {
            return;
        }
        // No filter is checked on exit; for a unit that never got the buff, the BuffHaloUnit finds
        // no entry to time out.
        RemoveBuffFromUnit(other.gameObject);
    }

    private void RemoveBuffFromUnit(GameObject unit)
    {
        foreach (GameObject buff in buffs)
        {
            // Destroyed buff children are skipped.
            if (!buff)
            {
                continue;
            }
            BuffHaloUnit bhu = buff.GetComponent<BuffHaloUnit>();
            bhu.RemoveFromUnit(unit);
        }
    }
}
