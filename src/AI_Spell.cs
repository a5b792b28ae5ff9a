/*
 * Runs one skill cast as a per-frame stage machine. OnEnable takes the pending skill from State,
 * counts the cast and resolves the target's State for unit skills; SpellType.none skills are
 * started at once. Update then moves through colse (approach until within cast distance), within
 * (optional turn to face), front (wind-up until the effect point), and back or cancelDelaySpell
 * (recovery, or waiting on a delayed skill). Most endings go through SpellEndAction, which resumes
 * attacking a hostile target or stops, and OnDisable resets the skill's flags and cooldown
 * display.
 */
using UnityEngine;
using UnitSpace;

public class AI_Spell : MonoBehaviour
{
	private State state;
	private State targetState;
	private Transform character;
	private bool isMoveSupport;
	private bool isDone;
	private bool isRotAngel;
	private SkillInfo skillInfo;
	private SkillInfo lastSkill;
	private float runTime;
	private float distance;
	private float staAngel;
	private float endAngel;
	private float delayTime;
	private float rotTime;
	/// <summary>
	/// colse is the approach stage set by OnEnable; the others follow the cast's progress.
	/// </summary>
	private enum SpellStage
	{
		colse = 0, 
		within, 
		front, 
		back, 
		cancelDelaySpell
	}
	private Vector3 judgePoint;
	private SpellStage spellStage;

	private void Initialization ()
	{
		character = this.transform.parent;
		state = character.GetComponent<State> ();
	}
	public SkillInfo LastSkill
	{
		get {
			return lastSkill;
		}
	}
	void OnEnable ()
	{
		if (!state)
			Initialization ();
		// skillInfo is kept from here until OnDisable clears it, so it is valid for the whole
		// cast.
		state.spellTime++;
		skillInfo = state.skillInfo;
		skillInfo.isOnSpell = true;
		state.IsDelaySpell = false;
		isDone = false;
		Unit.ResetAgentPath (character);
		// Cast range is converted from yards once per cast, from the skill's current parameters.
		distance = Data.YardToRange (skillInfo.currParms.distance);
		judgePoint = state.returnLoc;
		targetState = null;
		spellStage = SpellStage.colse;

		switch (skillInfo.spellType) {
		case SpellType.unit:
			targetState = skillInfo.spellTarget.GetComponent<State> ();
			break;
		case SpellType.unit_range:
			targetState = skillInfo.spellTarget.GetComponent<State> ();
			break;
		case SpellType.unit_line:
			targetState = skillInfo.spellTarget.GetComponent<State> ();
			break;
		// SpellType.none needs no approach, so ReadyToSpell runs here, and a once skill finishes
		// inside OnEnable.
		case SpellType.none:
			ReadyToSpell ();
			break;
		}
	}
	void OnDisable ()
	{
		state.IsSpell = false;
		state.IsDelaySpell = false;
		skillInfo.isReadySpell = false;
		skillInfo.isOnSpell = false;
		skillInfo.spellTarget = null;
		// Delay skills always enter their delayed cooldown; other skills reset the cooldown
		// display only when the effect never fired (isDone false).
		if (skillInfo.spellMono == SpellMono.delay) {
			skillInfo.SkillToCoolDelay (true);
		} else if (!isDone) {
			skillInfo.CoolImageReset ();
		}
		lastSkill = null;
		skillInfo = null;
	}
	void Update ()
	{
		// Update does not return after Stop, so the stage switch below still runs this frame.
		if (state.IsStunned || state.IsNoSoul)
			state.monoCtrl.Stop ();

		switch (spellStage) {
		case SpellStage.colse:
			if (IsCanSpell ()) {
				MoveSpellDistance ();
			} else {
				SpellEndAction ();
			}
			break;
		case SpellStage.within:
			if (IsCanSpell ()) {
				if (isRotAngel) {
					if (TurnAngle ())
						ReadyToSpell ();
				} else {
					ReadyToSpell ();
				}
			} else {
				SpellEndAction ();
			}
			break;
		case SpellStage.front:
			if (IsCanSpell ()) {
				// The effect fires when the time since runTime passes spellTime × point; for
				// example, spellTime 1.2 and point 0.5 fire 0.6 s after the wind-up began.
				if (Time.time > runTime + skillInfo.spellTime * skillInfo.point) {
					if (skillInfo.SpellSkillEffect (character.gameObject)) {
						isDone = true;
						// A delayed skill turns IsSpell off and IsDelaySpell on, keeps itself in
						// lastSkill, and waits in cancelDelaySpell until that skill no longer has
						// an owner.
						if (skillInfo.spellMono == SpellMono.delay) {
							if (state.animatorCtrl)
								UnitOrder.PlayAnimator (state, skillInfo.animitor, 1);
							else if (state.animatorCtrl)
								UnitOrder.PlayAnimator (state, "stand", 1);
							spellStage = SpellStage.cancelDelaySpell;
							state.IsSpell = false;
							state.IsDelaySpell = true;
							skillInfo.isReadySpell = false;
							lastSkill = skillInfo;
						} else {
							spellStage = SpellStage.back;
						}
					} else {
						SpellEndAction ();
					}
				}
			} else {
				SpellEndAction ();
			}
			break;
		case SpellStage.back:
			// Recovery lasts until the full spellTime has passed since runTime.
			if (Time.time > runTime + skillInfo.spellTime)
				SpellEndAction ();
			break;
		case SpellStage.cancelDelaySpell:
			if (!lastSkill.owner)
				SpellEndAction ();
			break;
		}
	}
	private void SpellEndAction ()
	{
		// With Data.isSpellAtk set and a target kept, only an enemy or destruct relation returns
		// the unit to attacking; anything else stops it.
		if (Data.isSpellAtk && state.target) {
			RelaType type = UnitBuff.RelationState (state, state.targetstate);
			if (type == RelaType.enemy || type == RelaType.destruct) {
				state.monoCtrl.AttackUnit (state.target);
			} else {
				state.monoCtrl.Stop ();
			}
		} else {
			state.monoCtrl.Stop ();
		}
	}
	private void MoveSpellDistance ()
	{
		switch (skillInfo.spellType) {
		case SpellType.unit:
			CloseToUnit ();
			break;
		case SpellType.unit_range:
			CloseToUnit ();
			break;
		case SpellType.unit_line:
			CloseToUnit ();
			break;
		case SpellType.point:
			CloseToPoint ();
			break;
		case SpellType.point_range:
			CloseToPoint ();
			break;
		case SpellType.point_line:
			CloseToPoint ();
			break;
		}
	}
	private void CloseToUnit ()
	{
		CloseJudgePoint (skillInfo.spellTarget.transform.position);
	}
	private void CloseToPoint ()
	{
		CloseJudgePoint (skillInfo.spellPoint);
	}
	private void CloseJudgePoint (Vector3 point)
	{
		float dis = DataCount.DistanceAxisXZ (character.position, point);
		state.targetLoc = point;
		// Outside range, movement toward the point is requested, and isMoveSupport records it so
		// that on arrival targetLoc is reset to the current position and the agent stops chasing
		// the point.
		if (dis > distance) {
			if (!state.monoCtrl.MoveSupport (this.GetType ().Name, false)) {
				Data.meshManage.UITextInfo (character.gameObject, Data.LoadUIText ("tips", "info23"));
				state.monoCtrl.Stop ();
			} else {
				if (!isMoveSupport)
					isMoveSupport = true;
				state.targetLoc = point;
			}
		} else {
			if (isMoveSupport) {
				isMoveSupport = false;
				state.targetLoc = character.position;
			}
			// dis is passed on so that a point closer than 0.5 units skips the turn.
			BeginSpell (dis);
		}
	}
	private void ReadyToSpell ()
	{
		// Once skills apply the effect and end immediately. Other kinds start the wind-up timer,
		// the cooldown display and the animation; a speed of 1/spellTime stretches playback over
		// the cast, so spellTime 2 plays at 0.5.
		switch (skillInfo.spellMono) {
		case SpellMono.once:
			if (skillInfo.SpellSkillEffect (character.gameObject))
				isDone = true;
			SpellEndAction ();
			break;
		default:
			runTime = Time.time;
			spellStage = SpellStage.front;
			state.IsSpell = true;
			skillInfo.CoolImageSpell ();
			UnitOrder.PlayAnimator (state, skillInfo.animitor, 1 / skillInfo.spellTime);
			break;
		}
	}
	private void BeginSpell (float dis)
	{
		spellStage = SpellStage.within;
		Unit.ResetAgentPath (character);
		ReadyTurnAngle (dis);
	}
	private void ReadyTurnAngle (float dis)
	{
		switch (skillInfo.spellType) {
		case SpellType.unit:
			judgePoint = skillInfo.spellTarget.transform.position;
			break;
		case SpellType.unit_range:
			judgePoint = skillInfo.spellTarget.transform.position;
			break;
		case SpellType.unit_line:
			judgePoint = skillInfo.spellTarget.transform.position;
			break;
		case SpellType.point:
			judgePoint = skillInfo.spellPoint;
			break;
		case SpellType.point_range:
			judgePoint = skillInfo.spellPoint;
			break;
		case SpellType.point_line:
			judgePoint = skillInfo.spellPoint;
			break;
		}
		if (dis > 0.5f) {
			rotTime = Time.time;
			staAngel = character.eulerAngles.y;
			Vector3 v = judgePoint - character.position;
			v = new Vector3 (v.x, 0, v.z);
			v.Normalize ();
			// Signed yaw to the point: Angle gives 0–180°, and the sign of the dot product with
			// the right vector makes leftward turns negative, so a point straight to the right
			// gives +90 and one to the left gives −90.
			state.turnAngle = Vector3.Angle (v, character.TransformDirection (Vector3.forward)) * Mathf.Sign (Vector3.Dot (v, character.TransformDirection (Vector3.right)));
			endAngel = state.turnAngle;
			// The turn takes angle over turnSpeed, so 90° at 180°/s takes 0.5 s; an angle of zero
			// skips turning.
			delayTime = Mathf.Abs (state.turnAngle) / state.turnSpeed;
			if (delayTime > 0)
				isRotAngel = true;
			else
				isRotAngel = false;
		} else {
			isRotAngel = false;
		}
	}
	private bool TurnAngle ()
	{
		if (state.movSpd > 0 || state.IsCanTurn) {
			// r is the fraction of the turn elapsed, and Mathf.Lerp clamps it at 1. When the unit
			// can neither move nor turn, nothing rotates and the cast waits in within.
			float r = (Time.time - rotTime) / delayTime; 
			float y = Mathf.Lerp (0, endAngel, r);
			character.eulerAngles = new Vector3 (character.eulerAngles.x, staAngel + y, character.eulerAngles.z);
			if (state.meshBloor)
				state.meshBloor.UpdateBarPoint ();
			if (r >= 1) {
				return true;
			}
		}
		return false;
	}
	private bool IsCanSpell ()
	{
		// UnitCanUseSkill shows its own tip and stops the order on failure, while a failing target
		// check is ended by the caller through SpellEndAction.
		if (!UnitCanUseSkill () || !TargetCanBeSpell ()) {
			return false;
		}
		return true;
	}
	private bool UnitCanUseSkill ()
	{
		//技能已锁定
		if (state.IsNoSpell) {
			Data.meshManage.UITextInfo (character.gameObject, Data.LoadUIText ("tips", "nospell"));
			state.monoCtrl.Stop ();
			return false;
		}
		//神魂无法作用
		if (state.IsNoSoul && skillInfo.skillType == SkillType.soul) {
			Data.meshManage.UITextInfo (character.gameObject, Data.LoadUIText ("tips", "nosoul"));
			state.monoCtrl.Stop ();
			return false;
		}
		//装备无法作用
		if (state.IsNoItem && skillInfo.skillType == SkillType.item) {
			Data.meshManage.UITextInfo (character.gameObject, Data.LoadUIText ("tips", "noitem"));
			state.monoCtrl.Stop ();
			return false;
		}
		//武器无法作用
		if (state.IsNoWeapon && skillInfo.skillType == SkillType.weapon) {
			Data.meshManage.UITextInfo (character.gameObject, Data.LoadUIText ("tips", "noweapon"));
			state.monoCtrl.Stop ();
			return false;
		}
		return true;
	}
	private bool TargetCanBeSpell ()
	{
		//无指向目标时直接跳过
		if (!targetState) {
			// Point and none skills have no targetState and always pass; a unit target fails once
			// spellTarget is gone or its State reports IsDead, IsUnrivaled or IsCloaking.
			return true;
		} else if (!skillInfo.spellTarget || targetState.IsDead || targetState.IsUnrivaled || targetState.IsCloaking) {
			return false;
		}
		return true;
	}
	private void JudgeSpellDistance ()
	{
		// Ends the cast when the skill's target or point lies beyond cast range on the XZ plane;
		// skill types without one measure to judgePoint.
		Vector3 v;
		switch (skillInfo.spellType) {
		case SpellType.unit:
			v = skillInfo.spellTarget.transform.position;
			break;
		case SpellType.unit_range:
			v = skillInfo.spellTarget.transform.position;
			break;
		case SpellType.unit_line:
			v = skillInfo.spellTarget.transform.position;
			break;
		case SpellType.point:
			v = skillInfo.spellPoint;
			break;
		case SpellType.point_range:
			v = skillInfo.spellPoint;
			break;
		case SpellType.point_line:
			v = skillInfo.spellPoint;
			break;
		default:
			v = judgePoint;
			break;
		}
		if (DataCount.DistanceAxisXZ (character.position, v) > Data.YardToRange (skillInfo.currParms.distance))
			SpellEndAction ();
	}
}
