/*
 * Implements a skill that arms the caster's next attack. Casting adds any SkillAddition amount to
 * the level's attack bonus and hands it, with the stun time and buff duration, to a SnakeLanceMono
 * on the owner's trigger controller, which applies a stun when an attack ends. Per-level values
 * are read from five-entry tables by the clamped skill level, and the same values fill the
 * description slots chosen by the Key fields.
 */
using UnityEngine;
using UnitSpace;

[RequireComponent(typeof(SpellTarget),typeof(SpellDeploy),typeof(SpellParms))]
public class SnakeLance : MonoBehaviour
{
    //------技能描述参数------
    public string fileName = "HeroActive";
    public int desIndex = 12;
    public int addKey = 0;
    public int curParms = 0;
    public int maxParms = 4;
    public int atkKey = 0;
    public float[] atkList = { 20f, 40f, 60f, 80f, 100f };
    public int stuneTimeKey = 1;
    public float[] stuneTimeList = { 2f, 2f, 2f, 2f, 2f };
    public int delayTimeKey = 2;
    public float[] delayTimeList = { 8f, 8f, 8f, 8f, 8f };

    //------继承等级相关------
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    //------技能参数------
    private float atk = 0f;
    private float stuneTime = 0f;
    private float delayTime = 0f;

    //施法释放技能(部分可使用)
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        AssignSpeSkillParms();
        // Example: level 3 gives atk 80 plus the AddData result, while the stun stays 2 and
        // delayTime stays 8 at every level.
        float atkInspire = atk;
        SkillAddition addition = GetComponent<SkillAddition>();
        if (addition)
        {
            atkInspire += addition.AddData(info.owner.GetComponent<State>(), addKey);
        }
        State ownerState = info.owner.GetComponent<State>();
        // The component is reused if present; BaseData takes its arguments in the order source,
        // delay, attack, stun.
        SnakeLanceMono mono = ownerState.triggerCtrl.GetComponent<SnakeLanceMono>();
        if (!mono)
        {
            mono = ownerState.triggerCtrl.gameObject.AddComponent<SnakeLanceMono>();
        }
        mono.BaseData(gameObject, delayTime, atkInspire, stuneTime);
    }

    private void AddSpecialInitiative(GameObject unit)
    {
        // Copies the targeting settings from SpellTarget into SkillInfo before loading the level
        // values.
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        SpellTarget target = GetComponent<SpellTarget>();
        info.unitType = target.unitType;
        info.relaType = target.relaType;
        info.spellType = target.spellType;
        AssignSpeSkillParms();
    }

    //继承子类技能
    private void SubjoinParms(int level)
    {
        // Once this is called, its level overrides SkillInfo.parms in AssignSpeSkillParms.
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    //赋予技能相关
    private void AssignSpeSkill()
    {
        // The first skill to register becomes the active one; the icon is loaded only when
        // missing, and the display name only for soul skills.
        SkillInfo selfInfo = transform.parent.GetComponent<SkillInfo>();
        if (!selfInfo.skillActive)
        {
            selfInfo.skillActive = this.gameObject;
            selfInfo.scriptName = this.GetType().Name;
        }
        if (!selfInfo.sprite && Resources.Load("skillIcon/" + this.GetType().Name) != null)
        {
            selfInfo.sprite = Resources.Load("skillIcon/" + this.GetType().Name, typeof(Sprite)) as Sprite;
        }
        if (selfInfo.skillType == SkillType.soul)
        {
            selfInfo.typeName = Data.LoadSkillName(fileName, desIndex.ToString());
        }
    }

    //赋予技能参数
    private void AssignSpeSkillParms()
    {
        // The level comes from SubjoinParms when it has been set, else from SkillInfo.parms; only
        // values above maxParms are clamped, so 6 becomes 4 and gives atk 100.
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
        atk = atkList[curParms];
        stuneTime = stuneTimeList[curParms];
        delayTime = delayTimeList[curParms];
    }

    //上传技能说明文字
    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // There are three slots, so atkKey, stuneTimeKey and delayTimeKey must be distinct and
        // below 3.
        string[] para = new string[3];
        para[atkKey] = atk.ToString();
        para[stuneTimeKey] = stuneTime.ToString();
        para[delayTimeKey] = delayTime.ToString();

        SkillInfo selfInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms)
        {
            selfInfo.currParms = spellParms.levelParms[curParms];
        }
        string skillControl = string.Empty;
        if (GetComponent<SkillOracle>())
        {
            skillControl = "◆ ";
        }
        // Appends to skillActiveDes, so repeated calls repeat the text.
        selfInfo.skillActiveDes += skillControl + Data.CommonDescribe(selfInfo, GetComponent<SkillAddition>(), para, fileName, desIndex.ToString());
    }
}
