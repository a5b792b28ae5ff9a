/*
 * Applies timed status effects to game units and decides whether one unit may target another.
 * Nearly every effect method takes the same path: read the target's State, look for the effect's
 * component on the GameObject that State.triggerCtrl belongs to, add one only when none is found,
 * copy any options onto it, then call its start method. Repeated calls on a unit therefore reuse
 * the component this code added, and values stored on it by an earlier call stay until something
 * overwrites them. Options such as Speller, IsNoMagic, FileType and BuffType are assigned before
 * the start call, so the component holds them when the effect begins. AllowTarget filters by the
 * target's unit type and by the RelaType that RelationState derives from the shared
 * Unit.playerTeam.playerSet tables.
 */
using UnityEngine;
using UnitSpace;

public class UnitBuff  : UnitBase
{

    /// <summary>
    /// Starts a timed damage immunity. The Unity truth test returns early for a null or destroyed
    /// target; a live target is then expected to carry a State whose triggerCtrl is set, since both
    /// are used directly.
    /// </summary>
    public static void ImmuneDamageUnit(GameObject target, float time)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        // Effect components live on the triggerCtrl object rather than on the target itself, so a
        // second call finds the component the first call added instead of adding another.
        UnitImmuneMono script = state.triggerCtrl.GetComponent<UnitImmuneMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitImmuneMono>();

        // BuffTime passes the new duration to the reused component; how it combines with time left
        // from an earlier call is decided inside UnitImmuneMono.
        script.BuffTime(time);
    }

    // 禁止回氣
    #region NoRestoreUnit
    public static void NoRestoreUnit(GameObject target)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        // This is the same get-or-add pattern as ImmuneDamageUnit. The three NoRestoreUnit
        // overloads differ only in what they do after the component is found.
        UnitNoRestoreMono script = state.triggerCtrl.GetComponent<UnitNoRestoreMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoRestoreMono>();

        // This overload starts the effect through BuffEffect, which receives no duration, rather
        // than through BuffTime.
        script.BuffEffect();
    }

    public static void NoRestoreUnit(GameObject target, float time)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoRestoreMono script = state.triggerCtrl.GetComponent<UnitNoRestoreMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoRestoreMono>();

        script.BuffTime(time);
    }
    /// <summary>
    /// The speller is stored before the timer starts. Because the component is reused, this
    /// replaces any speller kept from an earlier call, while the overloads without a speller leave
    /// a stored one unchanged.
    /// </summary>
    public static void NoRestoreUnit(GameObject speller, GameObject target, float time)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoRestoreMono script = state.triggerCtrl.GetComponent<UnitNoRestoreMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoRestoreMono>();


        script.Speller = speller;
        script.BuffTime(time);
    }
    #endregion


    // 禁止回生命
    #region NoHPRestoreUnit
    public static void NoHPRestoreUnit(GameObject target)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        // This mirrors NoRestoreUnit with UnitNoHPRestoreMono: no duration goes through
        // BuffEffect, and a duration goes through BuffTime.
        UnitNoHPRestoreMono script = state.triggerCtrl.GetComponent<UnitNoHPRestoreMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoHPRestoreMono>();

        script.BuffEffect();
    }

    public static void NoHPRestoreUnit(GameObject target, float time)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoHPRestoreMono script = state.triggerCtrl.GetComponent<UnitNoHPRestoreMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoHPRestoreMono>();

         script.BuffTime(time);
    }
    /// <summary>
    /// As in the other speller overloads, Speller is assigned first, so the component already knows
    /// the caster when BuffTime runs.
    /// </summary>
    public static void NoHPRestoreUnit(GameObject speller, GameObject target, float time)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoHPRestoreMono script = state.triggerCtrl.GetComponent<UnitNoHPRestoreMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoHPRestoreMono>();

        script.Speller = speller;
        script.BuffTime(time);
    }
    #endregion


    // 禁止回法力
    #region NoMPRestoreUnit 
    public static void NoMPRestoreUnit(GameObject target)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        // This mirrors NoRestoreUnit with UnitNoMPRestoreMono and the same three overload shapes.
        UnitNoMPRestoreMono script = state.triggerCtrl.GetComponent<UnitNoMPRestoreMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoMPRestoreMono>();

        script.BuffEffect();
    }

    public static void NoMPRestoreUnit(GameObject target, float time)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoMPRestoreMono script = state.triggerCtrl.GetComponent<UnitNoMPRestoreMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoMPRestoreMono>();

        script.BuffTime(time);
    }
    public static void NoMPRestoreUnit(GameObject speller, GameObject target, float time)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoMPRestoreMono script = state.triggerCtrl.GetComponent<UnitNoMPRestoreMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoMPRestoreMono>();


        // Setting Speller before BuffTime keeps the order the other speller overloads use.
        script.Speller = speller;
        script.BuffTime(time);
    }
    #endregion


    // 禁止回行動力
    #region NoAPRestoreUnit
    public static void NoAPRestoreUnit(GameObject target)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        // This mirrors NoRestoreUnit with UnitNoAPRestoreMono and the same three overload shapes.
        UnitNoAPRestoreMono script = state.triggerCtrl.GetComponent<UnitNoAPRestoreMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoAPRestoreMono>();

        script.BuffEffect();
    }

    public static void NoAPRestoreUnit(GameObject target, float time)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoAPRestoreMono script = state.triggerCtrl.GetComponent<UnitNoAPRestoreMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoAPRestoreMono>();

        script.BuffTime(time);
    }
    public static void NoAPRestoreUnit(GameObject speller, GameObject target, float time)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoAPRestoreMono script = state.triggerCtrl.GetComponent<UnitNoAPRestoreMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoAPRestoreMono>();

        // Speller is assigned before BuffTime, so it replaces any speller left on the reused
        // component.
        script.Speller = speller;
        script.BuffTime(time);
    }
    #endregion

    // 防禦改變
    public static void DefendUnit(GameObject unit, float def, float time)
    {
        // Here the guard is on HP rather than on the GameObject. A unit at zero or negative HP
        // gets no defend component, while unit itself is expected to be non-null and to carry a
        // State.
        State state = unit.GetComponent<State>();

        if (state.HP <= 0)
            return;

        UnitDefendMono mono = state.triggerCtrl.GetComponent<UnitDefendMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitDefendMono>();

        // The last argument is 1, the slot the four-argument overload fills with maxLay, so this
        // call is the single-layer case of DefendDelayTime.
        mono.DefendDelayTime(def, time, 1);
    }

    // 防禦改變
    public static void DefendUnit(GameObject unit, float def, float time, int maxLay)
    {
        State state = unit.GetComponent<State>();

        if (state.HP <= 0)
            return;

        UnitDefendMono mono = state.triggerCtrl.GetComponent<UnitDefendMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitDefendMono>();

        // maxLay is forwarded unchanged; for example, DefendUnit(u, 5, 10, 3) ends in
        // DefendDelayTime(5, 10, 3).
        mono.DefendDelayTime(def, time, maxLay);
    }

    // 隱形
    #region CloakingUnit
    public static void CloakingUnit(GameObject unit, GameObject source, float lastTime)
    {
        // Each shorter overload fills the missing values (delayTime 0, isPause false, an empty
        // atkTrigger) and forwards to the six-argument version, which does all the work.
        CloakingUnit(unit, source, lastTime, 0, false , string.Empty);
    }

    public static void CloakingUnit(GameObject unit, GameObject source, float lastTime, float delayTime)
    {
        CloakingUnit(unit, source, lastTime, delayTime,false, string.Empty);
    }

    public static void CloakingUnit(GameObject unit, GameObject source, float lastTime , float delayTime, string atkTrigger)
    {
        CloakingUnit(unit, source, lastTime, delayTime,false, atkTrigger);
    }

    public static void CloakingUnit(GameObject unit, GameObject source, float lastTime, float delayTime, bool isPause, string atkTrigger)
    {
        State state = unit.GetComponent<State>();

        // A unit whose HP is zero or below is skipped before any component is looked up or added.
        if (state.HP <= 0)
            return;

        UnitCloakingMono mono = state.triggerCtrl.GetComponent<UnitCloakingMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitCloakingMono>();

        // AtkTrigger is written on every call, so calling through an overload without atkTrigger
        // replaces a trigger name stored earlier with the empty string passed in.
        mono.AtkTrigger = atkTrigger;
        // AtkTrigger is set first so the component already has it when CloakingUnitTime starts the
        // effect with the source, duration, delay and pause flag.
        mono.CloakingUnitTime(source, lastTime, delayTime, isPause);
    }
    #endregion



    // 昏眩
    #region StuneUnit

    public static void StuneUnit(GameObject speller, GameObject target, float time)
    {
        State state = target.GetComponent<State>();

        // Dead targets get no stun. Note that this guard reads State before any null check on
        // target.
        if (state.HP <= 0)
            return;

        UnitStuneMono mono = state.triggerCtrl.GetComponent<UnitStuneMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitStuneMono>();

        // MagicTypeBase is called here instead of assigning MagicType. A MagicType set by the
        // string overload stays on the reused component unless something like this call resets it.
        mono.MagicTypeBase();
        mono.StuneUnitTime(speller, time);
    }

    public static void StuneUnit(GameObject speller, GameObject target, string magicType, float time)
    {
        State state = target.GetComponent<State>();

        if (state.HP <= 0)
            return;

        UnitStuneMono mono = state.triggerCtrl.GetComponent<UnitStuneMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitStuneMono>();

        // The caller's magicType replaces whatever the component held before StuneUnitTime starts
        // the stun.
        mono.MagicType = magicType;
        mono.StuneUnitTime(speller, time);
    }

    public static void StuneUnit(GameObject speller,GameObject target, float time, SpellTarget spellTarget)
    {
        // The target is first checked against the spell's unit-type and relation filters; a
        // refused target gets no stun and no component.
        if (!AllowTarget(speller, target, spellTarget.unitType, spellTarget.relaType))
            return;

        StuneUnit(speller,target, time);
    }

    /// <summary>
    /// This is the same as the SpellTarget overload, with the two filter arrays passed in directly.
    /// </summary>
    public static void StuneUnit(GameObject speller, GameObject target, float time , bool[] unitType, bool[] relaType)
    {
        if (!AllowTarget(speller,target, unitType, relaType))
            return;

        StuneUnit(speller, target, time);
    }

    #endregion

    // 無敵
    #region UnrivaledUnit
    public static void UnrivaledDone(GameObject unit)
    {
        // This uses the same component as the timed overloads but starts it with a duration of 0.
        State state = unit.GetComponent<State>();

        if (state.HP <= 0)
            return;

        UnitUnrivaledMono mono = state.triggerCtrl.GetComponent<UnitUnrivaledMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitUnrivaledMono>();

        mono.UnrivaledUnitTime(0);
    }

    public static void UnrivaledUnit(GameObject unit, float time)
    {
        State state = unit.GetComponent<State>();

        if (state.HP <= 0)
            return;

        UnitUnrivaledMono mono = state.triggerCtrl.GetComponent<UnitUnrivaledMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitUnrivaledMono>();

        // No option is assigned here, so IsNoMagic, FileType and BuffType keep whatever an earlier
        // call stored on the reused component.
        mono.UnrivaledUnitTime(time);
    }

    public static void UnrivaledUnit(GameObject unit, float time, bool isNoMagic)
    {
        State state = unit.GetComponent<State>();

        if (state.HP <= 0)
            return;

        UnitUnrivaledMono mono = state.triggerCtrl.GetComponent<UnitUnrivaledMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitUnrivaledMono>();

        // IsNoMagic stays on the component after this call and carries over into later calls that
        // don't set it.
        mono.IsNoMagic = isNoMagic;
        mono.UnrivaledUnitTime(time);
    }

    public static void UnrivaledUnit(GameObject unit, float time, string buffType)
    {
        State state = unit.GetComponent<State>();

        if (state.HP <= 0)
            return;

        UnitUnrivaledMono mono = state.triggerCtrl.GetComponent<UnitUnrivaledMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitUnrivaledMono>();

        // Only BuffType is replaced; a FileType stored by the four-argument overload remains on
        // the component.
        mono.BuffType = buffType;
        mono.UnrivaledUnitTime(time);
    }

    public static void UnrivaledUnit(GameObject unit, float time, string fileType, string buffType)
    {
        State state = unit.GetComponent<State>();

        if (state.HP <= 0)
            return;

        UnitUnrivaledMono mono = state.triggerCtrl.GetComponent<UnitUnrivaledMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitUnrivaledMono>();

        // Both strings are set before UnrivaledUnitTime so the component sees them when the effect
        // starts.
        mono.FileType = fileType;
        mono.BuffType = buffType;
        mono.UnrivaledUnitTime(time);
    }

    //取消無敵
    public static void UnrivaledCancel(GameObject unit)
    {
        State state = unit.GetComponent<State>();

        if (state.HP <= 0)
            return;

        UnitUnrivaledMono mono = state.triggerCtrl.GetComponent<UnitUnrivaledMono>();
        // If the unit has no invincibility component yet, one is added only so that CancelEffect
        // can run on it.
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitUnrivaledMono>();

        mono.CancelEffect();
    }

    #endregion

    // 禁末技
    #region NoUseSkillUnit
    public static void NoUseSkillUnit(GameObject unit, float time)
    {
        State state = unit.GetComponent<State>();

        // This method has neither a null nor an HP guard, so a dead unit still receives the
        // effect, and unit is expected to carry a State.
        UnitNoUseSkill script = state.triggerCtrl.GetComponent<UnitNoUseSkill>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoUseSkill>();

        // NoUseSkillTime receives the duration; its stacking and expiry are handled inside
        // UnitNoUseSkill.
        script.NoUseSkillTime(time);
    }
    #endregion


    // 禁止攻擊
    #region NoAtkUnit

    public static void NoAtkUnit(GameObject speller, GameObject target, float time)
    {
        State state = target.GetComponent<State>();

        // IsBuffTarget decides from the State whether the no-attack effect may apply. A refused
        // unit returns before any component is added.
        if (!IsBuffTarget(state))
            return;

        UnitNoAtkMono script = state.triggerCtrl.GetComponent<UnitNoAtkMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoAtkMono>();


        // Speller is stored before BuffTime, so NoAtkUnitDelete can later find a live Speller on
        // this component.
        script.Speller = speller;
        script.BuffTime(time);
    }

    public static void NoAtkUnit(GameObject speller, GameObject target, float time, bool isNoMagic)
    {
        State state = target.GetComponent<State>();

        if (!IsBuffTarget(state))
            return;

        UnitNoAtkMono script = state.triggerCtrl.GetComponent<UnitNoAtkMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoAtkMono>();

        script.Speller = speller;
        // IsNoMagic is set alongside Speller, and both persist on the reused component for later
        // calls.
        script.IsNoMagic = isNoMagic;
        script.BuffTime(time);
    }

    public static void NoAtkUnitDelete(GameObject speller, GameObject target)
    {
        State state = target.GetComponent<State>();

        if (!IsBuffTarget(state))
            return;

        UnitNoAtkMono script = state.triggerCtrl.GetComponent<UnitNoAtkMono>();
        // The effect is removed only when a component exists and its Speller is set and not
        // destroyed. No component is ever added just to delete one.
        if (script && script.Speller)
        {
            script.DeleteBuff();
        }
    }


    public static void NoAtkUnit(GameObject target, float time)
    {
        State state = target.GetComponent<State>();

        if (!IsBuffTarget(state))
            return;

        UnitNoAtkMono script = state.triggerCtrl.GetComponent<UnitNoAtkMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoAtkMono>();

        // No Speller is assigned here, so the component keeps any speller a previous call stored.
        script.BuffTime(time);
    }

    public static void NoAtkUnit(GameObject target, float time, bool isNoMagic)
    {
        State state = target.GetComponent<State>();

        if (!IsBuffTarget(state))
            return;

        UnitNoAtkMono script = state.triggerCtrl.GetComponent<UnitNoAtkMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoAtkMono>();

        // IsNoMagic is overwritten on every call of this overload, whether true or false.
        script.IsNoMagic = isNoMagic;
        script.BuffTime(time);
    }


    public static void NoAtkUnit(GameObject target, float time, string buffType)
    {
        State state = target.GetComponent<State>();

        if (!IsBuffTarget(state))
            return;

        UnitNoAtkMono script = state.triggerCtrl.GetComponent<UnitNoAtkMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoAtkMono>();

        // Only BuffType changes here; any FileType stored earlier remains on the component.
        script.BuffType = buffType;
        script.BuffTime(time);
    }

    public static void NoAtkUnit(GameObject target, float time, string fileType, string buffType)
    {
        State state = target.GetComponent<State>();

        if (!IsBuffTarget(state))
            return;

        UnitNoAtkMono script = state.triggerCtrl.GetComponent<UnitNoAtkMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoAtkMono>();

        // Both strings are written before BuffTime starts the effect.
        script.FileType = fileType;
        script.BuffType = buffType;
        script.BuffTime(time);

    }


    #endregion


    // 禁止移動
    #region NoMoveUnit 禁止移動
    public static void NoMoveUnit(GameObject speller, GameObject target, float time)
    {
        // The no-move overloads guard on the GameObject being null or destroyed, not on
        // IsBuffTarget or HP as the no-attack overloads do.
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoMoveMono script = state.triggerCtrl.GetComponent<UnitNoMoveMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoMoveMono>();


        // Speller is recorded first so NoMoveUnitDelete can later pass its Speller test.
        script.Speller = speller;
        script.BuffTime(time);
    }
    
    public static void NoMoveUnitDelete(GameObject speller, GameObject target)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();

        UnitNoMoveMono script = state.triggerCtrl.GetComponent<UnitNoMoveMono>();
        // As in NoAtkUnitDelete, the effect is cleared only when a component exists and holds a
        // Speller that is set and not destroyed.
        if (script && script.Speller)
        {
            script.DeleteBuff();
        }
    }
    
    public static void NoMoveUnit(GameObject target, float time)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoMoveMono script = state.triggerCtrl.GetComponent<UnitNoMoveMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoMoveMono>();


        // This overload sets no options, so it starts the timer with whatever the reused component
        // already holds.
        script.BuffTime(time);
    }

    public static void NoMoveUnit(GameObject target, float time , bool isNoMagic)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoMoveMono script = state.triggerCtrl.GetComponent<UnitNoMoveMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoMoveMono>();

        // IsNoMagic is written before BuffTime and stays set for later calls.
        script.IsNoMagic = isNoMagic;
        script.BuffTime(time);
    }

    public static void NoMoveUnit(GameObject target, float time ,string buffType)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoMoveMono script = state.triggerCtrl.GetComponent<UnitNoMoveMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoMoveMono>();

        // Only BuffType is replaced; FileType keeps its earlier value.
        script.BuffType = buffType;
        script.BuffTime(time);
    }

    public static void NoMoveUnit(GameObject target, float time,string fileType, string buffType)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();
        UnitNoMoveMono script = state.triggerCtrl.GetComponent<UnitNoMoveMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoMoveMono>();

        // Both strings are assigned before the timer starts.
        script.FileType = fileType;
        script.BuffType = buffType;
        script.BuffTime(time);
    }

    #endregion


    // 禁包包
    #region NoItemUnit

    public static void NoItemUnit(GameObject unit, float time)
    {
        if (!unit)
            return;

        // This follows the get-or-add pattern with a null guard; dead units are not filtered here.
        State state = unit.GetComponent<State>();
        UnitNoItemMono script = state.triggerCtrl.GetComponent<UnitNoItemMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoItemMono>();

        script.NoItemUnitTime(time);
    }

    public static void NoItemUnit(GameObject unit, float time, string buffType)
    {
        if (!unit)
            return;

        State state = unit.GetComponent<State>();
        UnitNoItemMono script = state.triggerCtrl.GetComponent<UnitNoItemMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoItemMono>();

        // BuffType is stored before NoItemUnitTime starts the effect.
        script.BuffType = buffType;
        script.NoItemUnitTime(time);
    }

    public static void NoItemUnit(GameObject unit, float time, string fileType, string buffType)
    {
        if (!unit)
            return;

        State state = unit.GetComponent<State>();
        UnitNoItemMono script = state.triggerCtrl.GetComponent<UnitNoItemMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoItemMono>();

        // FileType and BuffType are both overwritten before the effect starts.
        script.FileType = fileType;
        script.BuffType = buffType;
        script.NoItemUnitTime(time);
    }
    #endregion



    // 禁魔法
    #region NoSpellUnit
    public static void NoSpellUnit(GameObject unit, float time)
    {
        if (!unit)
            return;

        // This is the same get-or-add pattern on UnitNoSpellMono, with a null guard and no HP
        // check.
        State state = unit.GetComponent<State>();
        UnitNoSpellMono script = state.triggerCtrl.GetComponent<UnitNoSpellMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoSpellMono>();

        script.NoSpellUnitTime(time);
    }

    public static void NoSpellUnit(GameObject unit, float time, string buffType)
    {
        if (!unit)
            return;

        State state = unit.GetComponent<State>();
        UnitNoSpellMono script = state.triggerCtrl.GetComponent<UnitNoSpellMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoSpellMono>();

        // BuffType is stored before NoSpellUnitTime starts the effect.
        script.BuffType = buffType;
        script.NoSpellUnitTime(time);
    }

    public static void NoSpellUnit(GameObject unit, float time, string fileType, string buffType)
    {
        if (!unit)
            return;

        State state = unit.GetComponent<State>();
        UnitNoSpellMono script = state.triggerCtrl.GetComponent<UnitNoSpellMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoSpellMono>();

        // FileType and BuffType are both written first.
        script.FileType = fileType;
        script.BuffType = buffType;
        script.NoSpellUnitTime(time);
    }
    #endregion


    // 禁武器
    #region NoWeaponUnit 
    public static void NoWeaponUnit(GameObject unit, float time)
    {
        if (!unit)
            return;

        // This is the same get-or-add pattern on UnitNoWeaponMono, with a null guard and no HP
        // check.
        State state = unit.GetComponent<State>();
        UnitNoWeaponMono script = state.triggerCtrl.GetComponent<UnitNoWeaponMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoWeaponMono>();

        script.NoWeaponUnitTime(time);
    }

    public static void NoWeaponUnit(GameObject unit, float time,string buffType)
    {
        if (!unit)
            return;

        State state = unit.GetComponent<State>();
        UnitNoWeaponMono script = state.triggerCtrl.GetComponent<UnitNoWeaponMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoWeaponMono>();

        // BuffType is stored before NoWeaponUnitTime starts the effect.
        script.BuffType = buffType;
        script.NoWeaponUnitTime(time);
    }

    public static void NoWeaponUnit(GameObject unit, float time, string fileType, string buffType)
    {
        if (!unit)
            return;

        State state = unit.GetComponent<State>();
        UnitNoWeaponMono script = state.triggerCtrl.GetComponent<UnitNoWeaponMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitNoWeaponMono>();

        // FileType and BuffType are both written before the effect starts.
        script.FileType = fileType;
        script.BuffType = buffType;
        script.NoWeaponUnitTime(time);
    }
    #endregion


    // 減速
    #region RetardUnit
    public static void RetardUnit(GameObject speller, GameObject target, float damage, float delayTime)
    {

    }

    public static void RetardUnit(State state, float atkSpd, float delayTime)
    {
        // This State overload checks neither null nor HP and passes 0 for movSpd, so only an
        // attack-speed change is given.
        UnitRetardMono mono = state.triggerCtrl.GetComponent<UnitRetardMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitRetardMono>();

        // For example, RetardUnit(s, 0.3f, 4) becomes RetardDelayTime(0.3f, 0, 4).
        mono.RetardDelayTime(atkSpd, 0, delayTime);
    }

    public static void RetardUnit(State state, float atkSpd, float movSpd, float delayTime)
    {
        // Unlike the three-argument State overload, this one skips units at zero or negative HP.
        if (state.HP <= 0)
            return;

        UnitRetardMono mono = state.triggerCtrl.GetComponent<UnitRetardMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitRetardMono>();

        mono.RetardDelayTime(atkSpd, movSpd, delayTime);
    }

    public static void RetardUnit(GameObject target, float atkSpd, float delayTime)
    {

        // The GameObject overloads add a null or destroyed check before reading State. This one
        // does not check HP, and it passes movSpd 0.
        if (!target)
            return;

        State state = target.GetComponent<State>();

        UnitRetardMono mono = state.triggerCtrl.GetComponent<UnitRetardMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitRetardMono>();

        mono.RetardDelayTime(atkSpd, 0, delayTime);
    }

    public static void RetardUnit(GameObject target, float atkSpd, float movSpd, float delayTime)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();

        // This overload guards both null and dead targets before adding the slow component.
        if (state.HP <= 0)
            return;

        UnitRetardMono mono = state.triggerCtrl.GetComponent<UnitRetardMono>();
        if (!mono)
            mono = state.triggerCtrl.gameObject.AddComponent<UnitRetardMono>();

        mono.RetardDelayTime(atkSpd,movSpd,delayTime);
    }

    #endregion


    // 中毒
    #region PoisonUnit
    public static void PoisonUnit(GameObject source, GameObject target, float data, float delayTime)
    {
        // Poison overloads check only for a null or destroyed target, so a dead unit still gets
        // the component.
        if (!target)
            return;

        State state = target.GetComponent<State>();

        UnitPoisonMono script = state.triggerCtrl.GetComponent<UnitPoisonMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitPoisonMono>();

        // Missing values are filled as atkSpd 0, movSpd 0 and overlay 1; for example,
        // PoisonUnit(s, t, 20, 5) calls PoisonDelayTime(s, 20, 0, 0, 1, 5).
        script.PoisonDelayTime(source, data, 0, 0, 1, delayTime);
    }

    public static void PoisonUnit(GameObject source, GameObject target, float data, float movSpd , float delayTime)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();

        UnitPoisonMono script = state.triggerCtrl.GetComponent<UnitPoisonMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitPoisonMono>();

        // Only atkSpd is filled with 0 and overlay with 1; movSpd comes from the caller.
        script.PoisonDelayTime(source, data, 0, movSpd, 1, delayTime);
    }

    public static void PoisonUnit(GameObject source, GameObject target, float data,float atkSpd, float movSpd, float delayTime)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();

        UnitPoisonMono script = state.triggerCtrl.GetComponent<UnitPoisonMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitPoisonMono>();
        
        // overlay defaults to 1, so this overload never asks for more than one layer.
        script.PoisonDelayTime(source, data, atkSpd, movSpd,1, delayTime);
    }

    public static void PoisonUnit(GameObject source, GameObject target, float data, float atkSpd, float movSpd , int overlay, float delayTime)
    {
        if (!target)
            return;

        State state = target.GetComponent<State>();

        UnitPoisonMono script = state.triggerCtrl.GetComponent<UnitPoisonMono>();
        if (!script)
            script = state.triggerCtrl.gameObject.AddComponent<UnitPoisonMono>();
        
        // All values, including the overlay count, are forwarded unchanged to PoisonDelayTime.
        script.PoisonDelayTime(source, data, atkSpd, movSpd, overlay, delayTime);
    }
    #endregion


    //淨化負面效果
    #region PurgeDebuffUnit
    public static void PurgeDebuffUnit(GameObject target)
    {
        if (!target)
            return;
        // A new Action_PurgeDeBuff is added directly to target, not to triggerCtrl, and without
        // checking for an existing one, so two calls add two components.
        target.AddComponent<Action_PurgeDeBuff>();
    }

    #endregion

    // 改變隊伍
    #region OwnerChange
    public static void OwnerChange(State state, int newOwner)
    {
        // playerId is set first so the screen reset, enemy search and radar mark below all read
        // the new owner.
        state.playerId = newOwner;

        state.onScreen.ResetOnScreen();

        // A SearchUpdateEnemy component is added on every call, with no check for one already
        // present.
        state.gameObject.AddComponent<SearchUpdateEnemy>();
        // search and raderMark are optional; a unit without them simply skips that update.
        if (state.search)
        {
            state.search.UpdateEnemy();
        }
        if(state.raderMark)
        {
            state.raderMark.UpdateMark();
        }
    }
    #endregion


    // 關係判斷
    #region AllowTarget

    public static bool AllowTarget(GameObject unit, GameObject target, SpellTarget spellTarget)
    {
        // The GameObject and SpellTarget overloads only fetch State components and unpack unitType
        // and relaType, then reach one of the two core overloads.
        State state =  unit.GetComponent<State>();
        State stateTarget = target.GetComponent<State>();
        return AllowTarget(state, stateTarget, spellTarget.unitType, spellTarget.relaType);
    }


    public static bool AllowTarget(GameObject unit, GameObject target, bool[] unitType, bool[] relaType)
    {
        State state = unit.GetComponent<State>();
        State stateTarget = target.GetComponent<State>();
        return AllowTarget(state, stateTarget, unitType, relaType);
    }

    public static bool AllowTarget(State self, GameObject target, SpellTarget spellTarget)
    {
        State stateTarget = target.GetComponent<State>();
        return AllowTarget(self, stateTarget, spellTarget.unitType, spellTarget.relaType);
    }

    public static bool AllowTarget(State self, GameObject target, bool[] unitType, bool[] relaType)
    {
        State stateTarget = target.GetComponent<State>();
        return AllowTarget(self, stateTarget, unitType, relaType);
    }

    public static bool AllowTarget(State self, State target, bool[] unitType, bool[] relaType)
    {
        bool retUnit = false;
        // Only unit-type values below 2 are looked up in unitType. Any higher value leaves retUnit
        // false, so the target is refused and, because of &&, relaType is never indexed.
        if((int)target.unitType < 2)
        {
            retUnit = unitType[(int)target.unitType];
        }

        // relaType is indexed by the RelaType value, so it needs an entry for every value
        // RelationState can return, including self and destruct. For example, a type-0 friend
        // passes only if unitType[0] and relaType[(int)RelaType.friend] are both true.
        return (retUnit && relaType[(int)RelationState(self,target)]);
    }


    public static bool AllowTarget(int self, GameObject target, bool[] unitType, bool[] relaType)
    {
        State stateTarget = target.GetComponent<State>();
        return AllowTarget(self, stateTarget, unitType, relaType);
    }

   
    /// <summary>
    /// This works like the State version, but the relation comes from the player-id overload, which
    /// never yields self or destruct; a target of the same player counts as friend.
    /// </summary>
    public static bool AllowTarget(int self, State target, bool[] unitType, bool[] relaType)
    {
        bool retUnit = false;
        if ((int)target.unitType < 2)
        {
            retUnit = unitType[(int)target.unitType];
        }

        return (retUnit && relaType[(int)RelationState(self, target)]);
    }
   


    #endregion

    // 關係判斷
    #region RelationState
    public static UnitSpace.RelaType RelationState(GameObject self, GameObject target)
    {
        // The GameObject overloads fetch State components and defer to RelationState(State,
        // State).
        State stateS = self.GetComponent<State>();
        State stateT = target.GetComponent<State>();
        return RelationState(stateS,stateT);
    }

    public static UnitSpace.RelaType RelationState(GameObject self, State stateT)
    {
        State stateS = self.GetComponent<State>();
        return RelationState(stateS, stateT);
    }

    public static UnitSpace.RelaType RelationState(State stateS, GameObject target)
    {     
        State stateT = target.GetComponent<State>();
        return RelationState(stateS, stateT);
    }

    public static UnitSpace.RelaType RelationState(State stateS, State stateT)
    {
        // Destruct is tested before identity, so a destruct-type unit compared with itself is
        // destruct, not self.
        if (stateT.unitType == UnitSpace.UnitType.destruct)
            return RelaType.destruct;

        // Identity is compared by GameObject, so two State references on the same object also
        // count as self.
        if (stateS.gameObject == stateT.gameObject)
            return RelaType.self;

        // 同一隊
        if (stateS.playerId == stateT.playerId)
        {
            // The same playerId always means friend, before any relation list is consulted.
            return RelaType.friend;
        }
        // Lists are read only from the source player's entry, so a relation can be one-sided.
        // Enemies are checked before friends, so an id listed in both enemys and friends counts as
        // enemy.
        foreach (int eI in Unit.playerTeam.playerSet[stateS.playerId].enemys)
        {
            if (eI == stateT.playerId)
            {
                return RelaType.enemy;
            }
        }
        foreach (int fI in Unit.playerTeam.playerSet[stateS.playerId].friends)
        {
            if (fI == stateT.playerId)
            {
                return RelaType.friend;
            }
        }

        // A match in neutrals returns the same value as the fallback below.
        foreach (int nI in Unit.playerTeam.playerSet[stateS.playerId].neutrals)
        {
            if (nI == stateT.playerId)
            {
                return RelaType.neutral;
            }
        }

        // An id found in no list is treated as neutral.
        return RelaType.neutral;
    }

    /// <summary>
    /// These overloads compare player ids only, through the int version, so self and destruct are
    /// never returned.
    /// </summary>
    public static UnitSpace.RelaType RelationState(State stateS, int playerId)
    {
        return RelationState(stateS.playerId, playerId);
    }

    public static UnitSpace.RelaType RelationState(int playerId, State stateT)
    {
        return RelationState(playerId , stateT.playerId);
    }

    public static UnitSpace.RelaType RelationState(int playerId, GameObject target)
    {
        State stateT = target.GetComponent<State>();
        return RelationState(playerId, stateT.playerId);
    }

    /// <summary>
    /// This follows the same order as the State version minus the destruct and self checks. playerS
    /// must be a valid index into playerSet; for example, playerS 2 with playerT 2 returns friend
    /// without touching the lists.
    /// </summary>
    public static UnitSpace.RelaType RelationState(int playerS, int playerT)
    {      
        // 同一隊
        if (playerS == playerT)
        {
            return RelaType.friend;
        }
        // For example, if player 1 lists 4 among its enemys, RelationState(1, 4) is enemy even if
        // 4 also appears in player 1's friends.
        foreach (int eI in Unit.playerTeam.playerSet[playerS].enemys)
        {
            if (eI == playerT)
            {
                return RelaType.enemy;
            }
        }
        foreach (int fI in Unit.playerTeam.playerSet[playerS].friends)
        {
            if (fI == playerT)
            {
                return RelaType.friend;
            }
        }

        foreach (int nI in Unit.playerTeam.playerSet[playerS].neutrals)
        {
            if (nI == playerT)
            {
                return RelaType.neutral;
            }
        }

        // Ids missing from all three lists default to neutral, like the State version.
        return RelaType.neutral;
    }

    #endregion


}
