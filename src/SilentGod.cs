/*
 * Implements a castable transformation skill. Casting swaps the caster's left-hand weapon model
 * and locks its weapon and animation. For one shared duration it then scales the unit up, applies
 * a damage rate of 100 minus the level's rate and grants split attacks, and it hands the
 * attack-speed and max-HP values to a SilentGodMono on the unit's trigger controller. Per-level
 * values come from five-entry tables indexed by the skill level, clamped to maxParms, and the same
 * lookup fills the description slots named by the Key fields.
 */
using UnityEngine;
using UnitSpace;
using UnityEngine.UI;

public class SilentGod : MonoBehaviour
{
    //------技能描述参数------
    public string fileName = "HeroActive";
    /// <summary>
    /// desIndex and fileName select the name and description template passed to Data.LoadSkillName
    /// and Data.CommonDescribe.
    /// </summary>
    public int desIndex = 71;
    /// <summary>
    /// addKey is the key passed to SkillAddition.AddData, and its result lengthens the effect
    /// duration.
    /// </summary>
    public int addKey = 4;
    public int curParms = 0;
    public int maxParms = 4;
    public int atkSpdKey = 0;
    public float[] atkSpdList = { 50f, 75f, 100f, 125f, 150f };
    public int splitAtkKey = 1;
    public int[] splitAtkList = { 60, 70, 80, 90, 100 };
    public int hpUpperKey = 2;
    public int[] hpUpperList = { 300, 450, 600, 750, 900 };
    public int rateKey = 3;
    public float[] rateList = { 15f, 20f, 25f, 30f, 35f };
    public float scale = 1.5f;
    public int delayTimeKey = 4;
    public float[] delayTimeList = { 15f, 15f, 15f, 15f, 15f };

    //------设定武器模型------
    private string action = "axehand";
    /// <summary>
    /// Filled in Start; SpellSpecialSkillEffect relies on Start having run before the first cast.
    /// </summary>
    private UnitSpace.WeaponBone[] weaponBone;

    //------继承等级相关------
    public bool isSubjoin = false;
    public int subjoinParms = 0;

    //------技能参数------
    private float atkSpd = 0f;
    private int splitAtk = 0;
    private int hpUpper = 0;
    private float rate = 0f;
    private float delayTime = 0f;

    // Use this for initialization
    void Start()
    {
        action = "axehand";
        weaponBone = new UnitSpace.WeaponBone[1];
        weaponBone[0] = new UnitSpace.WeaponBone();
        weaponBone[0].bone = "weaponL";
        weaponBone[0].model = "axehand_c2";
    }

    //施法释放技能(部分可使用)
    public void SpellSpecialSkillEffect(GameObject unit)
    {
        SkillInfo info = transform.parent.GetComponent<SkillInfo>();
        State state = unit.GetComponent<State>();
        // isNoSetWeapo is set true below and is cleared only by SilentGodMono.RemoveEffect in the
        // code shown. A second cast while the effect lasts therefore shows a message, resets the
        // cooldown and does nothing else.
        if (state.isNoSetWeapo)
        {
            Data.meshManage.UITextInfo(unit, Data.LoadUIText("this", "info26"));
            info.coolDelay.ResetCoolDelay();
            return;
        }
        AssignSpeSkillParms();
        // Duration example: at any level this is 15 seconds plus whatever AddData returns for the
        // owner's State and addKey 4.
        float inspireTime = delayTime;
        SkillAddition addition = GetComponent<SkillAddition>();
        if (addition)
        {
            inspireTime += addition.AddData(info.owner.GetComponent<State>(), addKey);
        }
        Unit.ResetHumanoidModel(state, action, weaponBone);
        state.isNoSetWeapo = true;
        state.isNoSetAnima = true;
        Unit.UnitScale(unit, scale, inspireTime);
        // rate is subtracted from 100, so level 2 (rate 25) passes 75.
        Unit.UnitRateDamaged(unit, (100 - rate), inspireTime);
        Unit.UnitSplitAttack(unit, splitAtk, 150f, inspireTime);
        // One SilentGodMono per trigger controller is reused; its BaseData creates the HP and
        // attack-speed buffs on the first call and refreshes them on later calls.
        SilentGodMono mono = state.triggerCtrl.GetComponent<SilentGodMono>();
        if (!mono)
        {
            mono = state.triggerCtrl.gameObject.AddComponent<SilentGodMono>();
        }
        mono.BaseData(gameObject, atkSpd, hpUpper, inspireTime);
    }

    private void AddSpecialInitiative(GameObject unit)
    {
        // Copies the targeting settings from SpellTarget into SkillInfo, then loads the level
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
        // Pins the level: once this runs, AssignSpeSkillParms ignores the SkillInfo level and uses
        // this one.
        isSubjoin = true;
        curParms = level;
        subjoinParms = level;
    }

    //赋予技能相关
    private void AssignSpeSkill()
    {
        // The first skill to register becomes the active object and script name. The icon is
        // loaded from skillIcon plus the class name only when none is set yet, and the display
        // name is set only for soul-type skills.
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
        // The level comes from subjoinParms once SubjoinParms has run, else from the parent
        // SkillInfo's parms. Only the upper bound is clamped; for example, parms 7 becomes 4 and
        // gives atkSpd 150, splitAtk 100, hpUpper 900, rate 35 and delayTime 15.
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
        atkSpd = atkSpdList[curParms];
        splitAtk = splitAtkList[curParms];
        hpUpper = hpUpperList[curParms];
        rate = rateList[curParms];
        delayTime = delayTimeList[curParms];
    }

    //上传技能说明文字
    private void UploadSpeSkillIniDes()
    {
        AssignSpeSkillParms();
        // There are five slots, one per value, and each Key field picks the slot its value fills,
        // so the keys must stay distinct and below 5.
        string[] para = new string[5];
        para[atkSpdKey] = atkSpd.ToString();
        para[splitAtkKey] = splitAtk.ToString();
        para[hpUpperKey] = hpUpper.ToString();
        para[rateKey] = rate.ToString();
        para[delayTimeKey] = delayTime.ToString();

        SkillInfo selfInfo = transform.parent.GetComponent<SkillInfo>();
        SpellParms spellParms = GetComponent<SpellParms>();
        if (spellParms)
        {
            // levelParms is indexed with the clamped level, so it needs at least maxParms + 1
            // entries.
            selfInfo.currParms = spellParms.levelParms[curParms];
        }
        string skillControl = string.Empty;
        if (GetComponent<SkillOracle>())
        {
            skillControl = "◆ ";
        }
        // Appends rather than assigns, so each call adds another description to skillActiveDes;
        // the diamond prefix is added only when a SkillOracle component is present.
        selfInfo.skillActiveDes += skillControl + Data.CommonDescribe(selfInfo, GetComponent<SkillAddition>(), para, fileName, desIndex.ToString());
    }
}
