/*
 * Keeps the sibling MonoBehaviours of its GameObject in the index-aligned arrays mono and
 * monoOrder, and switches them on and off by type name, so a unit normally runs one AI behaviour
 * at a time. Command methods read the State on the parent transform and drop the order when its
 * flags forbid it. Otherwise they write targets, locations or angles into that State, then enable
 * the named behaviour through ActiveMono or ResetActiveMono. Move-attack, move support and
 * attack-while-moving leave a second behaviour running beside the first. A name that no slot holds
 * gives index -1, which makes ActiveMono and ResetActiveMono fall back to Stop.
 */
using System;
using System.Collections.Generic;
using UnitSpace;
using UnityEngine;

public class MonoCtrl : MonoBehaviour
{
    /// <summary>
    /// Holds the AI behaviours. Slot i of monoOrder names the behaviour in slot i, and every name
    /// lookup uses its result as an index into this array.
    /// </summary>
    public MonoBehaviour[] mono;
    /// <summary>
    /// Lookup names for mono, searched with Array.IndexOf. A null slot hides its behaviour from
    /// every command, so that command ends in Stop. AddMonoOrder, AllMonoOrder and AddMonoBehaviour
    /// write names back.
    /// </summary>
    public string[] monoOrder;

    /// <summary>
    /// Reached directly rather than through a slot by ActiveMono, AttackUnitOnIsMove and
    /// MoveSupport, which each rewrite its SupporType.
    /// </summary>
    public AI_Move moveAI;
    /// <summary>
    /// Reached directly by AttackUnitOnIsMove, which switches it on, and by AttackForceUnit, which
    /// sets its force flags.
    /// </summary>
    public AI_Attack attackAI;
    static Dictionary<string, int> bo;

    public AI_Move MoveAI { get => moveAI; set => moveAI = value; }
    public AI_Attack AttackAI { get => attackAI; set => attackAI = value; }

    public void BeginMonoCtrl()
	{
		MonoBehaviour[] monoTemp = GetComponents<MonoBehaviour>();
        // Both arrays are one shorter than the component count because GetComponents also returns
        // this MonoCtrl, which the loop skips. Example: MonoCtrl plus five AI scripts gives five
        // slots in component order, each named by its class name.
        mono = new MonoBehaviour[monoTemp.Length - 1];
        monoOrder = new string[monoTemp.Length - 1];
        int i = 0;
        foreach (var item in monoTemp)
        {
            // The comparison is against GetComponent<MonoCtrl>(), the first MonoCtrl on the
            // object.
            if (item != GetComponent<MonoCtrl>())
            {
                mono[i] = item;
                monoOrder[i] = mono[i].GetType().Name;
                i++;
            }
        }
	}

    /// <summary>
    /// 判断AI是否全部未启用
    /// </summary>
    public bool IsNullMono()
    {
        // An empty array skips the loop and counts as all disabled, so the result is true.
        foreach (MonoBehaviour item in mono)
        {
            if (item.enabled)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// This fills the slots with type names, so afterwards every IndexOf by "AI_..." finds the
    /// matching behaviour.
    /// </summary>
    public void AllMonoOrder()
    {
        // With an empty mono the old monoOrder is kept. Otherwise rebuilding undoes every null
        // left by RemoveMonoOrder or ResetMonoOrder.
        if (mono.Length > 0)
        {
            monoOrder = new string[mono.Length];
            for (int i = 0; i < mono.Length; i++)
            {
                monoOrder[i] = mono[i].GetType().Name;
            }
        }
    }
    /// <summary>
    /// Restores a slot by matching the behaviour's type name, so it finds the behaviour whose type
    /// equals the order string.
    /// </summary>
    public void AddMonoOrder(string order)
    {
        for (int i = 0; i < mono.Length; i++)
        {
            // Only the first slot of that type is written. When no behaviour has that type,
            // nothing changes.
            if (mono[i].GetType().Name == order)
            {
                monoOrder[i] = order;
                return;
            }
        }
    }
    /// <summary>
    /// Nulls the first slot holding the name, which leaves the behaviour in mono but out of reach
    /// by name; its enabled state is not touched. Example: after removing "AI_Move", MoveToLoc gets
    /// index -1 and ends in Stop.
    /// </summary>
    public void RemoveMonoOrder(string order)
    {
        for (int i = 0; i < monoOrder.Length; i++)
        {
            if (monoOrder[i] == order)
            {
                monoOrder[i] = null;
                return;
            }
        }
    }
    public void ResetMonoOrder()
    {
        for (int i = 0; i < mono.Length; i++)
        {
            // Every slot except "AI_Stop" is cleared, so Stop still finds its behaviour while
            // other lookups fail and fall back to Stop. The loop runs to mono.Length, so monoOrder
            // must be at least that long.
            if (monoOrder[i] != "AI_Stop")
            {
                monoOrder[i] = null;
            }
        }
    }
    /// <summary>
    /// When no behaviours are recorded yet, the new one is not added. The whole order array is
    /// rebuilt from type names.
    /// </summary>
    public void AddMonoBehaviour(MonoBehaviour newMono)
    {
        if (mono.Length == 0)
        {
            return;
        }
        // Example: three behaviours give x = 4; the old three are copied in order and newMono
        // takes slot 3.
        int x = mono.Length + 1;
        MonoBehaviour[] monoTemp = new MonoBehaviour[x];

        for (int i = 0; i < mono.Length; i++)
        {
            monoTemp[i] = mono[i];
        }
        monoTemp[mono.Length] = newMono;
        monoOrder = new string[x];
        mono = new MonoBehaviour[x];
        // Every name is rewritten here, so slots nulled earlier get their names back too.
        for (int i = 0; i < x; i++)
        {
            mono[i] = monoTemp[i];
            monoOrder[i] = mono[i].GetType().Name;
        }
    }
    public void Spell(SkillInfo skillInfo)
    {
        // The checks run in order, and each failed check ends the request. Only the soul, item and
        // weapon blocks show a text message.
        if (skillInfo.isOnSpell)
        {
            return;
        }
        int id = Array.IndexOf(monoOrder, "AI_Spell");
        if (id == -1)
        {
            return;
        }

        // Casting the same SkillInfo object that the spell behaviour holds as LastSkill does
        // nothing.
        AI_Spell ai_Spell = (AI_Spell)mono[id];
        if (ai_Spell.LastSkill == skillInfo)
        {
            return;
        }
        // The State and the unit it belongs to are on the parent transform; this component sits on
        // a child.
        Transform player = transform.parent;
        State playerState = player.GetComponent<State>();

        if (playerState.IsNoSpell)
        {
            return;
        }
        if (playerState.IsNoSoul && skillInfo.skillType == SkillType.soul)
        {
            Data.meshManage.UITextInfo(player.gameObject, "UIText", "info17");
            return;
        }
        if (playerState.IsNoItem && skillInfo.skillType == SkillType.item)
        {
            Data.meshManage.UITextInfo(player.gameObject, "UIText", "info24");
            return;
        }
        if (playerState.IsNoWeapon && skillInfo.skillType == SkillType.weapon)
        {
            Data.meshManage.UITextInfo(player.gameObject, "UIText", "info25");
            return;
        }

        // SpellSkillCondition is called with true, and its result decides whether the cast goes
        // on.
        if (!skillInfo.SpellSkillCondition(playerState, true))
        {
            return;
        }
        switch (skillInfo.spellType)
        {
            case SpellType.unit:
                // A unit spell with no true entry in relaType from index 1 onward is cast on the
                // caster at once; otherwise the targeting tool meshSpell opens. Entry 0 is not
                // checked.
                if (Array.IndexOf(skillInfo.relaType, true, 1) == -1)
                {
                    skillInfo.spellTarget = player.gameObject;
                    // The string "null" marks a skill with no animation. Its effect is applied
                    // here directly, without going through the spell behaviour.
                    if (skillInfo.animitor == "null")
                    {
                        skillInfo.SpellSkillEffect(player.gameObject);
                    }
                    else
                    {
                        SpellEffect(skillInfo);
                    }
                }
                else
                {
                    Data.meshManage.meshSpell.Open(skillInfo); ;
                }
                break;
            // Range, line and point spells only open meshSpell and are not cast here.
            case SpellType.unit_range:
                Data.meshManage.meshSpell.Open(skillInfo); ;
                break;
            case SpellType.unit_line:
                Data.meshManage.meshSpell.Open(skillInfo);
                break;
            case SpellType.point:
                Data.meshManage.meshSpell.Open(skillInfo);
                break;
            case SpellType.point_range:
                Data.meshManage.meshSpell.Open(skillInfo);
                break;
            case SpellType.point_line:
                Data.meshManage.meshSpell.Open(skillInfo); ;
                break;
            case SpellType.none:
                skillInfo.spellTarget = player.gameObject;
                // Self cast as in the unit case, except that an empty animitor also counts as no
                // animation.
                if (skillInfo.animitor == "null" || skillInfo.animitor.Length == 0)
                {
                    skillInfo.SpellSkillEffect(player.gameObject);
                }
                else
                {
                    SpellEffect(skillInfo);
                }
                break;
            default:
                break;
        }
    }
    public void SpellEffect(SkillInfo skillInfo)
    {
        Transform player = transform.parent;
        State playerState = player.GetComponent<State>();
        // Here IsNoSoul blocks a skill of any type, not only soul skills.
        if (playerState.IsNoSpell || playerState.IsNoSoul || !IsCanAction(playerState))
        {
            return;
        }
        // The skill is stored on the State before activation, so the spell behaviour can read it
        // once it is switched on.
        playerState.skillInfo = skillInfo;
        // ResetActiveMono switches every behaviour off first, so a spell behaviour that is already
        // running is switched off and on again. A missing "AI_Spell" slot ends in Stop.
        ResetActiveMono(Array.IndexOf(monoOrder, "AI_Spell"));
    }

    public void SelectUnit(GameObject unit)
    {
        Transform player = transform.parent;
        State playerState = transform.parent.GetComponent<State>();
        State targetState = unit.GetComponent<State>();
        // Selecting self holds position, and friend or neutral units only show text. An enemy gets
        // a message and, when IsLinkAttackTarget agrees, a new returnLoc, but no attack order
        // here. A destructible target is attacked at once.
        switch (UnitBuff.RelationState(player.GetComponent<State>(), unit.GetComponent<State>()))
        {
            case UnitSpace.RelaType.self:
                Data.meshManage.UITextInfo(Data.LoadUIText("playerCtrl", "hold"));
                // Return reads returnLoc later; here it is set to where the unit stands when it is
                // selected.
                playerState.returnLoc = transform.parent.position;
                Hold();
                // Clears the previous click target and its selection circle.
                if (playerState.clickTarget)
                {
                    State temp = playerState.clickTarget.GetComponent<State>();
                    temp.CloseSelectCircle();
                    playerState.clickTarget = null;
                }
                Data.meshManage.OpenInterface(unit);
                break;
            case UnitSpace.RelaType.friend:
                Data.meshManage.UITextInfo(Data.LoadUIText("playerCtrl", "firend") + targetState.unitName);
                break;
            case UnitSpace.RelaType.enemy:
                if (!playerState.IsNoAtk)
                {
                    if (UnitBase.IsLinkAttackTarget(playerState, unit))
                    {
                        Data.meshManage.UITextInfo(Data.LoadUIText("playerCtrl", "enemy") + targetState.unitName);
                        playerState.returnLoc = player.position;
                    }
                    else
                    {
                        Data.meshManage.UITextInfo(Data.LoadUIText("playerCtrl", "unclose"));
                    }
                }
                else
                {
                    Data.meshManage.UITextInfo(Data.LoadUIText("playerCtrl", "noAtk"));
                }
                Data.meshManage.OpenInterface(unit);
                break;
            case UnitSpace.RelaType.neutral:
                Data.meshManage.UITextInfo(Data.LoadUIText("playerCtrl", "neutral") + targetState.unitName);
                break;
            case UnitSpace.RelaType.destruct:
                playerState.returnLoc = player.position;
                if (!playerState.IsNoAtk)
                {
                    Data.meshManage.UITextInfo(Data.LoadUIText("playerCtrl", "destruct") + targetState.unitName);
                    playerState.returnLoc = player.position;
                    AttackUnit(unit);
                }
                else
                {
                    Data.meshManage.UITextInfo(Data.LoadUIText("playerCtrl", "noAtk"));
                }
                break;
            default:
                break;
        }
        // This runs after every relation, including the default, whenever selectedEvent is not
        // empty.
        if (targetState.triggerCtrl.selectedEvent.Length != 0)
        {
            targetState.triggerCtrl.TriggerMethod(targetState.triggerCtrl.selectedEvent);
        }
    }

    /// <summary>
    /// 停止AI
    /// </summary>
    public void Stop()
    {
        State state = transform.parent.GetComponent<State>();
        // A unit that is not launched ignores the order, and its path and behaviours stay as they
        // are.
        if (!state.IsLaunch)
        {
            return;
        }
        Unit.ResetAgentPath(state.gameObject);
        state.target = null;
        // With an AI_Stop slot, ActiveMono leaves it as the only enabled behaviour; without one,
        // every behaviour is switched off. This never loops back into Stop, because id is not -1
        // when ActiveMono is reached.
        int id = Array.IndexOf(monoOrder, "AI_Stop");
        if (id == -1)
        {
            StopAllMono();
            return;
        }
        ActiveMono(id);
    }
    /// <summary>
    /// 原地待命 将ai改成Hold类型
    /// </summary>
    public void Hold()
    {
        Transform need = transform.parent;
        State state = need.GetComponent<State>();
        if (!IsCanAction(state) || !IsCanMove(state))
        {
            Stop();
            return;
        }
        // Holding uses the current position as targetLoc.
        state.targetLoc = need.position;
        Unit.ResetAgentPath(state.gameObject);
        state.target = null;
        ActiveMono(Array.IndexOf(monoOrder, "AI_Hold"));
    }
    /// <summary>
    /// 回归 
    /// </summary>
    public void Return()
    {
        Transform need = transform.parent;
        State state = need.GetComponent<State>();
        if (!IsCanAction(state) || !IsCanMove(state))
        {
            Stop();
            return;
        }
        // Goes back to returnLoc, which SelectUnit sets to the unit's position at selection time.
        state.targetLoc = state.returnLoc;
        state.target = null;
        ActiveMono(Array.IndexOf(monoOrder, "AI_Return"));
    }
    /// <summary>
    /// 转向到指定角度
    /// </summary>
    public void TurnToAngle(float angle)
    {
        Transform need = transform.parent;
        State state = need.GetComponent<State>();
        // Turning is allowed for a unit that cannot move as long as IsCanTurn is set.
        if (!IsCanAction(state) || !IsCanTrun(state))
        {
            Stop();
            return;
        }
        state.turnAngle = angle;
        ActiveMono(Array.IndexOf(monoOrder, "AI_Turn"));
    }
    /// <summary>
    /// 到指定面向
    /// </summary>
    public void TurnToFace(Transform target)
    {
        State state = transform.parent.GetComponent<State>();
        if (!IsCanAction(state) || !IsCanTrun(state))
        {
            Stop();
            return;
        }
        Vector3 direction = target.position - state.transform.position;
        direction.Normalize();
        direction = new Vector3(direction.x, 0, direction.z);
        // Vector3.Angle gives 0 to 180 degrees from +z, and the sign comes from the dot product
        // with Vector3.right, which is direction.x. Example: a target along +x gives 90 and along
        // -x gives -90. A target straight behind gives 180, because Mathf.Sign(0) is 1.
        state.turnAngle = Vector3.Angle(direction, Vector3.forward) * Mathf.Sign(Vector3.Dot(direction, Vector3.right));
        ActiveMono(Array.IndexOf(monoOrder, "AI_Turn"));
    }

    /// <summary>
    /// 移动到指定坐标
    /// </summary>
    public void MoveToLoc(Vector3 loc)
    {
        State state = transform.parent.GetComponent<State>();
        // The order is dropped only when the unit cannot move and loc is more than 0.1 away on XZ,
        // so a blocked unit within 0.1 still gets AI_Move. CanMove runs first and may already have
        // called Stop.
        if (!CanMove(state) && DataCount.DistanceAxisXZ(transform.position, loc) > 0.1f)
        {
            return;
        }
        state.targetLoc = loc;
        state.target = null;
        ActiveMono(Array.IndexOf(monoOrder, "AI_Move"));
    }
    public void MoveToLoc(Vector2 loc)
    {
        State state = transform.parent.GetComponent<State>();
        if (!CanMove(state) && DataCount.DistanceAxisXZ(transform.position, loc) > 0.1f)
        {
            return;
        }
        // The Vector2's x and y become world x and z, and the height is taken from the terrain at
        // that point.
        state.targetLoc = new Vector3(loc.x, Data.TerrainHeight(loc), loc.y);
        state.target = null;
        ActiveMono(Array.IndexOf(monoOrder, "AI_Move"));
    }
    /// <summary>
    /// Shared gate for movement. When it fails it also stops a unit that is not already stopped.
    /// </summary>
    bool CanMove(State state)
    {
        if (!IsCanAction(state) || !IsCanMove(state))
        {
            if (!state.IsStop)
            {
                Stop();
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// 攻击移动到目标坐标
    /// </summary>
    public void MoveAttackToLoc(Vector3 loc)
    {
        State state = transform.parent.GetComponent<State>();
        if (!CanMoveAttack(state))
        {
            return;
        }

        state.targetLoc = loc;
        // MoveToLoc leaves AI_Move as the only enabled behaviour, so AI_MoveAttack has to be
        // switched on after it. In the other order, ActiveMono would switch it off again.
        MoveToLoc(state.targetLoc);

        int id = Array.IndexOf(monoOrder, "AI_MoveAttack");
        // With no AI_MoveAttack slot the unit is stopped, even though the move has already
        // started.
        if (id == -1)
        {
            Stop();
            return;
        }
        AI_MoveAttack ai_MoveAttack = (AI_MoveAttack)mono[id];
        // Enabled directly rather than through ActiveMono, so the move and move-attack behaviours
        // run together.
        ai_MoveAttack.enabled = true;
    }
    bool CanMoveAttack(State state)
    {
        // A unit that already has a target refuses a move-attack order without being stopped.
        if (state.target)
        {
            return false;
        }
        if (!IsCanAction(state) || !IsCanMove(state))
        {
            if (!state.IsStop)
            {
                Stop();
            }
            return false;
        }
        if (state.IsNoAtk)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 攻击目标
    /// </summary>
    public void AttackUnit(GameObject unit)
	{
		State state = transform.parent.GetComponent<State>();
		if (!IsCanAction(state) || !CanAttackUnit(state,unit))
		{
			return;
		}
        if (state.ctrlType == CtrlType.player)
        {
            state.clickTarget = unit;
        }
        // target, clickTarget and targetstate are set for every controller type, whatever the
        // player check above did.
        state.target = unit;
		state.clickTarget = unit;
		state.targetstate = unit.GetComponent<State>();
        // A moving unit that is already within atkRange on XZ attacks without dropping its move.
        // Otherwise the attack behaviour takes over alone.
        if (state.IsMove && DataCount.DistanceAxisXZ(state.transform.position,unit.transform.position) < state.atkRange)
        {
            AttackUnitOnIsMove(state);
        }
        else
        {
            ActiveMono(Array.IndexOf(monoOrder, "AI_Attack"));
        }
	}
    void AttackUnitOnIsMove(State state)
    {
        if (!moveAI || !attackAI)
        {
            Stop();
            return;
        }
        moveAI.SupporType = "AI_Move";
        int id = Array.IndexOf(monoOrder, "AI_Move");
        if (id == -1)
        {
            Stop();
            return;
        }
        // Every slot except AI_Move is switched off, attackAI included, and attackAI is then
        // switched back on. The AI_Move slot keeps its enabled state and is not turned on here.
        foreach (var item in mono)
        {
            if (item != mono[id] && item.enabled)
            {
                item.enabled = false;
            }
        }
        if (!attackAI.enabled)
        {
            attackAI.enabled = true;
        }
    }
    /// <summary>
    /// 强制攻击目标
    /// </summary>
    public void AttackForceUnit(GameObject unit)
	{
		State state = transform.parent.GetComponent<State>();
		if (!CanAttackUnit(state,unit))
		{
			return;
		}
        if (state.ctrlType == CtrlType.player)
        {
            state.clickTarget = unit;
        }
        state.target = unit;
		state.clickTarget = unit;
		state.targetstate = unit.GetComponent<State>();
		// Together with IsStunned, IsNoOrder makes IsCanAction fail, so a stunned unit refuses
		// later orders while this flag stays set.
		state.IsNoOrder = true;
		// The force flags go to the attackAI reference, while the behaviour switched on is
		// whichever slot is named "AI_Attack".
		attackAI.IsRelation = false;
		attackAI.IsForce = true;
		ActiveMono(Array.IndexOf(monoOrder, "AI_Attack"));
	}
	/// <summary>
	/// 攻击移动
	/// </summary>
	public void AttackMoveToUnit(GameObject unit)
	{
		State state = transform.parent.GetComponent<State>();
		if (!IsCanAction(state) || !CanAttackUnit(state,unit))
		{
			return;
		}
		MoveToLoc(unit.transform.position);
		state.targetstate = unit.GetComponent<State>();
		// MoveToLoc has just enabled AI_Move and set targetLoc to the unit's position, but this
		// ActiveMono switches everything else off, so only AI_Attack stays enabled.
		ActiveMono(Array.IndexOf(monoOrder, "AI_Attack"));
	}
	public void AttackMoveToUnit(string[] orders)
    {
        State state = transform.parent.GetComponent<State>();
        if (mono.Length == 0)
		{
			return;
		}
		if (state.IsStunned)
        {
			return;
        }
		// Example: orders {"AI_Move","AI_MoveAttack"} with both slots named gives b = 2, so
		// nothing more happens. With the AI_MoveAttack name removed, b = 1 and Stop runs.
		int b = 0;
        for (int j = 0; j < monoOrder.Length; j++)
        {
            // A nulled slot never matches unless orders itself contains null, so it is switched
            // off.
            if (Array.IndexOf(orders, monoOrder[j]) == -1)
            {
                if (mono[j].enabled)
                {
                    mono[j].enabled = false;
                }
            }
            else
            {
                if (!mono[j].enabled)
                {
                    mono[j].enabled = true;
                }
                b++;
                if (monoOrder[j] == "AI_Move")
                {
                    AI_Move ai_Move = (AI_Move)mono[j];
                    ai_Move.SupporType = "AI_MoveAttack";
                }
            }
        }
        // b counts enabled slots. Fewer enabled slots than orders means an order was not found,
        // and Stop runs.
        if (b < orders.Length)
        {
            // Stop runs after the switching above and overrides it: either AI_Stop becomes the
            // only enabled behaviour or everything is switched off.
            Stop();
        }
    }
	bool CanAttackUnit(State state,GameObject target)
    {
		if (state.gameObject == target)
		{
			return false;
        }
        // A unit that cannot act is stopped and refused. One that is already stopped falls through
        // to the range check instead.
        if (!IsCanAction(state) && !state.IsStop)
		{
			Stop();
			return false;
		}
        if (state.IsStop)
        {
            // Only a stopped unit that cannot move is range-checked: the XZ distance to the target
            // must not exceed Data.YardToRange(damRange). Any other unit passes at any distance.
            if (state.IsNoMove || state.movSpd <= 0)
            {
                if (Vector2.Distance(new Vector2(transform.parent.position.x, transform.parent.position.z), new Vector2(target.transform.position.x, target.transform.position.z)) > Data.YardToRange(state.damRange))
                {
                    return false;
                }
            }
        }
        return true;
    }
    public void PickUpItem(GameObject item)
    {
        State state = transform.parent.GetComponent<State>();
        if (state.IsNoItem)
        {
            return;
        }
        if (!IsCanAction(state))
        {
            return;
        }
        if (!state.itemOnGrid)
        {
            return;
        }
        // The item becomes the target and its position the destination. targetstate is cleared,
        // and IsPickItem tells the item behaviour which action to run.
        state.target = item;
        state.targetLoc = state.target.transform.position;
        state.targetstate = null;
        state.IsPickItem = true;
        ActiveMono(Array.IndexOf(monoOrder, "AI_Item"));
    }
    public void DorpItem(GameObject item,Vector3 loc)
    {
        State state = transform.parent.GetComponent<State>();
        if (state.IsNoItem)
        {
            return;
        }
        if (!IsCanAction(state))
        {
            return;
        }
        if (!state.itemOnGrid)
        {
            return;
        }
        state.target = item;
        // Same flow as PickUpItem, except that the destination is loc and IsDorpItem is set.
        state.targetLoc = loc;
        state.targetstate = null;
        state.IsDorpItem = true;
        ActiveMono(Array.IndexOf(monoOrder, "AI_Item"));
    }
    public void DorpWeapon(GameObject weapon, Vector3 loc)
    {
        State state = transform.parent.GetComponent<State>();
        if (state.IsNoWeapon)
        {
            return;
        }
        if (!IsCanAction(state))
        {
            return;
        }
        if (!state.weaponOnGrid)
        {
            return;
        }
        // Weapon counterpart of DorpItem, gated by IsNoWeapon and weaponOnGrid and run by
        // "AI_Weapon".
        state.target = weapon;
        state.targetLoc = loc;
        state.targetstate = null;
        state.IsDorpWeapon = true;
        ActiveMono(Array.IndexOf(monoOrder, "AI_Weapon"));
    }
    public void PickUpWeapon(GameObject weapon)
    {
        State state = transform.parent.GetComponent<State>();
        if (state.IsNoWeapon)
        {
            return;
        }
        if (!IsCanAction(state))
        {
            return;
        }
        if (!state.weaponOnGrid)
        {
            return;
        }
        state.target = weapon;
        state.targetLoc = weapon.transform.position;
        state.targetstate = null;
        state.IsPickWeapon = true;
        ActiveMono(Array.IndexOf(monoOrder, "AI_Weapon"));
    }
    public void PickUpPart(GameObject Part)
    {
        State state = transform.parent.GetComponent<State>();
        // No block flag is checked for parts, only IsCanAction and partsOnGrid.
        if (!IsCanAction(state))
        {
            return;
        }
        if (!state.partsOnGrid)
        {
            return;
        }
        state.target = Part;
        state.targetLoc = Part.transform.position;
        state.targetstate = null;
        state.IsPickPart = true;
        ActiveMono(Array.IndexOf(monoOrder, "AI_Part"));
    }
    public void ActiveMono(int id)
    {
        if (id == -1)
        {
            Stop();
            return;
        }
        State state = transform.parent.GetComponent<State>();
        // When stunned or empty, the order is dropped without stopping.
        if (state.IsStunned || mono.Length == 0)
        {
            return;
        }
        // Choosing AI_Move resets SupporType to "AI_Move", replacing "AI_MoveAttack" set by the
        // orders overload of AttackMoveToUnit.
        if (monoOrder[id] == "AI_Move")
        {
            moveAI.SupporType = "AI_Move";
        }
        foreach (var item in mono)
        {
            if (mono[id] != item && item.enabled)
            {
                item.enabled = false;
            }
        }
        // An already enabled behaviour is left running and not restarted, unlike in
        // ResetActiveMono.
        if (!mono[id].enabled)
        {
            mono[id].enabled = true;
        }
    }
    public bool MoveSupport(string aiName, bool isTarget)
    {
        // Adds moveAI beside whatever is running without switching anything off. Only IsNoMove is
        // checked here, not movSpd or stun.
        if (!moveAI || transform.parent.GetComponent<State>().IsNoMove)
        {
            return false;
        }
        moveAI.SupporType = aiName;
        moveAI.IsTarget = isTarget;
        if (!moveAI.enabled)
        {
            moveAI.enabled = true;
        }
        return true;
    }
    /// <summary>
    /// 重置激活ai-----将其他ai关闭 将id对应的ai打开
    /// </summary>
    public void ResetActiveMono(int id)
    {
        if (id == -1)
        {
            Stop();
            return;
        }
        State state = transform.parent.GetComponent<State>();
        if (mono.Length == 0 || state.IsStunned)
        {
            return;
        }
        // Switching everything off and then the chosen behaviour on restarts it even when it was
        // already enabled. SupporType is not touched here.
        foreach (var item in mono)
        {
            item.enabled = false;
        }
        mono[id].enabled = true;
    }
    public void StopAllMono()
	{
        if (mono.Length == 0)
        {
            return;
        }
        // AI_Stop is switched off as well, so afterwards no behaviour runs.
        for (int i = 0; i < mono.Length; i++)
        {
            mono[i].enabled = false;
        }
    }
    bool IsCanAction(State state)
    {
        // Only stun together with IsNoOrder blocks here. A stunned unit without IsNoOrder passes,
        // though ActiveMono and ResetActiveMono still drop orders while it is stunned.
        if (state.IsStunned && state.IsNoOrder)
        {
            return false;
        }
        return true;
    }
    bool IsCanMove(State state)
    {
        // Example: movSpd 0 returns false even when IsNoMove is clear.
        if (state.movSpd <= 0)
        {
            return false;
        }
        if (state.IsNoMove)
        {
            return false;
        }
        return true;
    }
    bool IsCanTrun(State state)
    {
        // IsCanTurn lets a unit turn even when it cannot move. Otherwise the checks match
        // IsCanMove.
        if(state.IsCanTurn)
        {
            return true;
        }
        if (state.movSpd <= 0)
        {
            return false;
        }
        if (state.IsNoMove)
        {
            return false;
        }
        return true;
    }
    void PlayerCtrlTips(string order,int type)
    {
        // Only "AI_Attack" does anything: for both values of type it sets the tip text to an empty
        // string. Every other name falls through.
        switch (order)
        {
            case "AI_Attack":
                if (type == -1)
                {
                    Data.meshManage.UITextInfo(string.Empty);
                }
                else
                {
                    Data.meshManage.UITextInfo(string.Empty);
                }
                break;
            case "AI_Hold":
                break;
            case "AI_Item":
                break;
            case "AI_Move":
                break;
            case "AI_MoveAttack":
                break;
            case "AI_Part":
                break;
            case "AI_Return":
                break;
            case "AI_Spell":
                break;
            case "AI_Stop":
                break;
            case "AI_Turn":
                break;
            case "AI_Weapon":
                break;
            default:
                break;
        }
    }
}
