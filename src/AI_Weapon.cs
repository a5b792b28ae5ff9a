/*
 * Walks the unit to state.targetLoc. Once within pick-up range it either drops the weapon in
 * state.target at that spot or stores it in the unit's weapon grid, and then stops the unit. The
 * IsDorpWeapon and IsPickWeapon flags on State pick the action, and both are cleared on disable. A
 * configured trigger event runs first, and the action goes ahead only if triggerCtrl.weaponManaged
 * is still set afterwards.
 */
using UnityEngine;

public class AI_Weapon : MonoBehaviour
{
    State state;
    Transform character;

    void Initialization()
    {
        character = transform.parent;
        state = character.GetComponent<State>();
    }
    void OnEnable()
    {
        if (!state)
            Initialization();
    }
    void OnDisable()
    {
        state.IsPickWeapon = false;
        state.IsDorpWeapon = false;
    }

    void LateUpdate()
    {
        // Data.PUCK_UP_RANGE is converted from yards the same way as other ranges.
        if (Vector3.Distance(state.targetLoc, character.position) > Data.YardToRange(Data.PUCK_UP_RANGE))
        {
            // When MoveSupport returns false the order is abandoned; for a drop an info text is
            // shown first.
            if (!state.monoCtrl.MoveSupport(GetType().Name, false))
            {
                if (state.IsDorpWeapon)
                    Data.meshManage.UITextInfo(character.gameObject, "UIText", "info22");

                state.monoCtrl.Stop();
            }
        }
        else
        {
            if (state.IsMove)
                state.IsMove = false;
            Unit.ResetAgentPath(character);
            if (state.IsDorpWeapon)
            {
                if (state.triggerCtrl && state.triggerCtrl.dorpOutWeapon.Length > 0)
                {
                    state.triggerCtrl.weaponManager = state.gameObject;
                    state.triggerCtrl.weaponManaged = state.target;
                    state.triggerCtrl.TriggerMethod(state.triggerCtrl.dorpOutWeapon);
                    // The event receives this unit and the weapon, and it can cancel the drop by
                    // clearing weaponManaged.
                    if (state.triggerCtrl.weaponManaged)
                        DorpWeaponFromGrid(state.target, state.targetLoc);
                }
                else
                    DorpWeaponFromGrid(state.target, state.targetLoc);
            }
            else if (state.IsPickWeapon)
            {
                if (state.IsPickWeapon)
                {
                    if (state.triggerCtrl && state.triggerCtrl.pickUpWeapon.Length > 0)
                    {
                        state.triggerCtrl.weaponManager = state.gameObject;
                        state.triggerCtrl.weaponManaged = state.target;
                        state.triggerCtrl.TriggerMethod(state.triggerCtrl.pickUpWeapon);
                        if (state.triggerCtrl.weaponManaged)
                            SaveWeaponToGrid(state.target);
                    }
                    else
                        SaveWeaponToGrid(state.target);
                }
            }
            // Stop runs after either action and ends the order.
            state.monoCtrl.Stop();
        }
    }
    //装备到武器栏
    public void SaveWeaponToGrid(GameObject weapon)
    {
        if (Data.clickPoint)
            Destroy(Data.clickPoint);

        // The first null slot wins, so slots [A, null, null] put the weapon in slot 1 and record
        // gridId 1, which DorpWeaponFromGrid later uses to free the slot.
        for (int i = 0, l = state.weaponOnGrid.skillInfos.Length; i < l; i++)
        {
            if (state.weaponOnGrid.skillInfos[i] == null)
            {
                SkillInfo si = weapon.GetComponent<SkillInfo>();
                state.weaponOnGrid.skillInfos[i] = si;
                si.gridId = i;
                if (si && si.modelFit)
                    si.modelFit.SetActive(false);
                // The weapon is parented to the grid object at its local origin.
                weapon.transform.parent = state.weaponOnGrid.transform;
                weapon.transform.localPosition = Vector3.zero;
                Skill.WEAPON_ONGRID(state, si);
                // Player units persist their weapon list under their saveListId.
                if (state.ctrlType == UnitSpace.CtrlType.player)
                    SaveHero.SaveUnitWeapon(state, state.saveListId.ToString());
                return;
            }
        }
        // This is reached only when every slot is occupied.
        Data.meshManage.UITextInfo(Data.LoadUIText("itemTips", "weaponFull"));
    }
    //丢弃武器
    public void DorpWeaponFromGrid(GameObject weapon, Vector3 loc)
    {
        // The weapon is detached from the unit and placed at loc with no rotation.
        weapon.transform.parent = null;
        weapon.transform.position = loc;
        weapon.transform.rotation = Quaternion.identity;
        SkillInfo si = weapon.GetComponent<SkillInfo>();
        Skill.SKILL_REMOVE(character.gameObject, si);
        if (si && si.modelFit)
            si.modelFit.SetActive(true);

        // This relies on the gridId recorded in SaveWeaponToGrid.
        state.weaponOnGrid.skillInfos[si.gridId] = null;
        if (state.ctrlType == UnitSpace.CtrlType.player)
        {
            SaveHero.SaveUnitWeapon(state, state.saveListId.ToString());
            Data.meshManage.weaponSlot.WeaponUIUpdate();
        }
    }
}
