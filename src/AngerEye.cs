/*
 * While the owner's health is below a threshold share, this passive skill doubles an attack buff
 * and a defence buff on them. AngerEye turns the skill level into attack, defence and threshold
 * values and registers with an AngerEyeMono on the owner's trigger controller. AngerEyeMono keeps
 * every registered source and uses the highest-level one. It also owns both buff objects and
 * checks health every 0.2 seconds, switching the buff values between base and doubled.
 */
using UnityEngine;
using UnitSpace;
using System.Linq;
using System.Collections.Generic;
public class AngerEye : MonoBehaviour
{
    public string fileName = "HeroPassive";
    public int curParms;
    public bool isSubjoin;
    public int subjoinParms;
    public int desIndex = 5;
    public int addKey = 2;
    public int maxParms = 4;
    public int atkKey;
    public int[] atkList = { 8, 16, 24, 32, 40 };
    int atk;
    public int defKey = 1;
    public float[] defList = { 3f, 4f, 5f, 6f, 8f };
    float def;
    public int hpRateKey = 2;
    public float[] hpRateList = { 20f, 20f, 20f, 20f, 20f };
    float hpRate;
    /// <summary>
    /// AssignSpeSkillParms must run before AddSource, which reads curParms and the Atk and Def
    /// values it leaves behind.
    /// </summary>
    void AddSpecialPassivity(GameObject unit)
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        SpellTarget spellTarget = GetComponent<SpellTarget>();
        skillInfo.unitType = spellTarget.unitType;
        skillInfo.relaType = spellTarget.relaType;
        skillInfo.spellType = spellTarget.spellType;
        AssignSpeSkillParms();
        State state = unit.GetComponent<State>();
        GameObject manager = state.triggerCtrl.gameObject;
        AngerEyeMono mono = manager.GetComponent<AngerEyeMono>();
        if (!mono)
        {
            mono = manager.AddComponent<AngerEyeMono>();
        }
        mono.AddSource(gameObject, this);
    }
    void RemoveSpecialPassivity(GameObject unit)
    {
        State state = unit.GetComponent<State>();
        AngerEyeMono mono = state.triggerCtrl.GetComponent<AngerEyeMono>();
        mono.RemoveSource(gameObject);
    }
    void SubjoinParms(int level)
    {
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }
    void AssignSpeSkill()
    {
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.AddPassivitySpeSkill(gameObject);
        if (!skillInfo.sprite && Resources.Load("skillIcon/" + GetType().Name))
        {
            skillInfo.sprite = (Sprite)Resources.Load("skillIcon/" + GetType().Name, typeof(Sprite));
        }
        if (skillInfo.skillType == SkillType.soul)
        {
            skillInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }
    /// <summary>
    /// Caps a pinned level at maxParms minus one, so with maxParms 4 a level of 9 becomes 3.
    /// </summary>
    void AssignSubjoinParms(int level)
    {
        if (level < maxParms)
        {
            subjoinParms = level;
        }
        else
        {
            subjoinParms = maxParms - 1;
        }
    }
    /// <summary>
    /// The capped level indexes all three five-entry lists; for example, level 2 gives attack 24,
    /// defence 5 and threshold 20. If an owned skill's level changes, it re-registers so it can
    /// take over the shared component.
    /// </summary>
    void AssignSpeSkillParms()
    {
        int oldParms = curParms;
        if (isSubjoin)
        {
            curParms = subjoinParms;
        }
        else
        {
            curParms = transform.parent.GetComponent<SkillInfo>().parms;
        }
        if (curParms > maxParms)
        {
            curParms = maxParms;
        }
        hpRate = hpRateList[curParms];
        atk = atkList[curParms];
        def = defList[curParms];
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        if (skillInfo.owner && oldParms != curParms)
        {
            AngerEyeMono mono = skillInfo.owner.GetComponent<State>().triggerCtrl.GetComponent<AngerEyeMono>();
            if (mono)
            {
                mono.AddSource(gameObject, this);
            }
        }
    }
    /// <summary>
    /// The keys pick the slot each value fills, so hpRateKey, atkKey and defKey must be distinct
    /// and within 0 to 2.
    /// </summary>
    void UploadSpeSkillPasDes()
    {
        AssignSpeSkillParms();
        string[] parames = new string[3];
        parames[hpRateKey] = hpRate.ToString();
        parames[atkKey] = atk.ToString();
        parames[defKey] = def.ToString();
        SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
        skillInfo.skillPassiveDes = skillInfo.skillPassiveDes + Data.CommonDescribe(skillInfo, GetComponent<SkillAddition>(), parames, fileName, desIndex.ToString());
    }
    /// <summary>
    /// The threshold is stored as a percentage and returned as a fraction after adding any
    /// SkillAddition bonus: 20 plus a bonus of 5 returns 0.25.
    /// </summary>
    public float HPRate
    {
        get
        {
            float data = hpRate;
            SkillAddition addKeyMono = GetComponent<SkillAddition>();
            if (addKeyMono)
            {
                SkillInfo skillInfo = transform.parent.GetComponent<SkillInfo>();
                data += addKeyMono.AddData(skillInfo.owner.GetComponent<State>(), addKey);
            }
            return data * 0.01f;
        }
    }
    public float Def
    {
        get
        {
            return def;
        }
    }
    public float Atk
    {
        get
        {
            return atk;
        }
    }
}
public class AngerEyeMono : MonoBehaviour
{
    /// <summary>
    /// Seconds between health checks.
    /// </summary>
    float interval = 0.2f;
    float atk;
    float def;
    AngerEye angerEye;
    float runTime;
    State state;
    GameObject fitUnits;
    GameObject atkBuff;
    GameObject defBuff;
    /// <summary>
    /// True while the buffs hold doubled values.
    /// </summary>
    bool onBuff;
    /// <summary>
    /// oldParms records the level at which the buffs were last doubled; -1 means they are not
    /// doubled, so the next low-health check doubles them.
    /// </summary>
    int curParms = -1;
    int oldParms = -1;
    //技能集
    public GameObject[] skillSource = new GameObject[0];
    GameObject curSource;
    /// <summary>
    /// Relies on state and angerEye, which ResetCurSourceData sets when AddSource is called right
    /// after the component is added. The health share is HP over HPBase plus HPMagic: 150 of 800
    /// plus 200 gives 0.15, below a 0.2 threshold. oldParms makes doubling happen once per level,
    /// so a level change triggers a fresh doubling of the new values on the next low-health check.
    /// </summary>
    void Update()
    {
        if (!state.IsAidoing)
        {
            return;
        }
        if (curSource && Time.time > runTime + interval)
        {
            runTime = Time.time;
            if ((state.HP / (state.HPBase + state.HPMagic)) < angerEye.HPRate)
            {
                if (oldParms != curParms)
                {
                    onBuff = true;
                    oldParms = curParms;
                    angerEye = curSource.GetComponent<AngerEye>();
                    BuffInfo buffInfo = atkBuff.GetComponent<BuffInfo>();
                    buffInfo.data = atk * 2;
                    state.ResetBuffEffect(buffInfo);
                    buffInfo = defBuff.GetComponent<BuffInfo>();
                    buffInfo.data = def * 2;
                    state.ResetBuffEffect(buffInfo);
                }
            }
            else if(onBuff)
            {
                // Health is back above the threshold, so the base values return and oldParms is
                // cleared for the next drop.
                onBuff = false;
                oldParms = -1;
                BuffInfo buffInfo = atkBuff.GetComponent<BuffInfo>();
                buffInfo.data = atk;
                state.ResetBuffEffect(buffInfo);
                buffInfo = defBuff.GetComponent<BuffInfo>();
                buffInfo.data = def;
                state.ResetBuffEffect(buffInfo);
            }
        }
    }
    /// <summary>
    /// The first call creates both buffs from Resources, parents them under this component and adds
    /// them to the State. Later calls only write base values back, which drops a doubled buff to
    /// base even at low health. The next low-health check doubles it again once oldParms differs
    /// from curParms.
    /// </summary>
    void ResetCurSourceData(GameObject source, AngerEye mono)
    {
        atk = mono.Atk;
        def = mono.Def;
        angerEye = source.GetComponent<AngerEye>();
        state = transform.parent.GetComponent<State>();
        if (!atkBuff)
        {
            atkBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/angerEye_atk"));
            atkBuff.name = "angerEye";
            atkBuff.transform.parent = transform;
            atkBuff.transform.localPosition = Vector3.zero;
            BuffInfo buffInfo = atkBuff.GetComponent<BuffInfo>();
            // Only the attack buff gets BaseData with the owner and source.
            buffInfo.BaseData(state.gameObject, source);
            SkillMagic skillMagic = atkBuff.GetComponent<SkillMagic>();
            if (skillMagic)
            {
                skillMagic.AddTargetMagic(transform.parent.gameObject);
            }
            buffInfo.data = atk;
            state.AddUnitBuff(atkBuff);
            defBuff = (GameObject)Instantiate(Resources.Load("BuffMagic/angerEye_def"));
            defBuff.name = "angerEye_def";
            defBuff.transform.parent = transform;
            defBuff.transform.localPosition = Vector3.zero;
            buffInfo = defBuff.GetComponent<BuffInfo>();
            buffInfo.data = def;
            state.AddUnitBuff(defBuff);
        }
        else
        {
            BuffInfo buffInfo = atkBuff.GetComponent<BuffInfo>();
            buffInfo.data = atk;
            state.ResetBuffEffect(buffInfo);
            buffInfo = defBuff.GetComponent<BuffInfo>();
            buffInfo.data = def;
            state.ResetBuffEffect(buffInfo);
        }
    }
    /// <summary>
    /// Replaces curSource when none is running or the new level is strictly higher, then adds the
    /// source to skillSource unless it is already there.
    /// </summary>
    public void AddSource(GameObject source, AngerEye mono)
    {
        if (!curSource || mono.curParms > curParms)
        {
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource, mono);
        }
        foreach (GameObject source_ in skillSource)
        {
            if (source_ && source_ == source)
            {
                return;
            }
        }
        List<GameObject> source__ = new List<GameObject>();
        source__ = skillSource.ToList<GameObject>();
        source__.Add(source);
        skillSource = new GameObject[source__.Count];
        source__.CopyTo(skillSource);
    }
    /// <summary>
    /// Rebuilds skillSource without the removed and destroyed entries and picks the highest
    /// remaining level. oldParms is cleared so the new values are doubled again if health is still
    /// low. With no sources left, both buffs are deleted from the State and this component is
    /// destroyed.
    /// </summary>
    public void RemoveSource(GameObject source)
    {
        List<GameObject> source_ = new List<GameObject>();
        if (source == curSource)
        {
            curSource = null;
            curParms = -1;
        }
        AngerEye mono;
        foreach (GameObject iteration in skillSource)
        {
            if (iteration && iteration != source)
            {
                source_.Add(iteration);
                mono = iteration.GetComponent<AngerEye>();
                if (mono.curParms > curParms)
                {
                    curSource = iteration;
                    curParms = mono.curParms;
                }
            }
        }
        if (source_.Count > 0)
        {
            skillSource = new GameObject[source_.Count];
            source_.CopyTo(skillSource);
            oldParms = -1;
            ResetCurSourceData(curSource, curSource.GetComponent<AngerEye>());
        }
        else
        {
            state.DeleteSelectBuff(atkBuff);
            state.DeleteSelectBuff(defBuff);
            Destroy(this);
        }
    }
}
