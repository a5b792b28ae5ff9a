/*
 * Keeps a moving unit scanning for enemies and switching to attack while it travels. FixedUpdate
 * runs FindEnemy on the first tick after enabling, then at a fixed interval picked once per
 * component, and disables the component when the unit stops moving. FindEnemy sends a player unit
 * back with Return when it has strayed too far from returnLoc. Otherwise it takes the enemy that
 * Unit.FindEnemyForAI finds within attack range and lets ReadyAttackTarget decide, by hatred,
 * whether to replace the current target.
 */
using UnityEngine;
using UnitSpace;

public class AI_MoveAttack : MonoBehaviour
{
	private State state;
	private State targetState;
	private Transform character;
	private float findingCD;
	private float runTime;
	private bool isOpen;

	private void Initialization ()
	{
		character = this.transform.parent;
		// Random.Range with int arguments excludes 6, so the interval is 0.3, 0.4 or 0.5 seconds.
		findingCD = Random.Range (3, 6) * 0.1f;
		state = character.GetComponent<State> ();
	}
	void OnEnable ()
	{
		if (!state)
			Initialization ();
		state.IsMoveAttack = true;
		runTime = Time.time;
		isOpen = true;
	}
	void OnDisable ()
	{
		state.IsMoveAttack = false;
	}
	void FixedUpdate ()
	{
		if (!state.IsAidoing)
			return;

		if (!state.IsMove) {
			this.enabled = false;
			return;
		}

		if (isOpen) {
			FindEnemy ();
			isOpen = false;
		}

		if (Time.time < runTime + findingCD)
			return;
		runTime = Time.time;

		FindEnemy ();
	}
	private void FindEnemy ()
	{
		if (UnitCanAttack ()) {
			if (!state.IsOutcast && state.ctrlType == CtrlType.player) {
				float dis = Vector3.Distance (character.position, state.returnLoc);
				// FOLLOW_UP_RANGE and atkRange are added in yards before conversion, so a longer
				// attack range lets a non-outcast player unit roam farther before returning.
				if (dis >= Data.YardToRange (Data.FOLLOW_UP_RANGE + state.atkRange)) {
					state.monoCtrl.Return ();
					return;
				}
			}
			Transform close = Unit.FindEnemyForAI (state, state.atkRange);
			if (close) {
				if (state.triggerCtrl.lockTagetEvent.Length != 0) {
					state.triggerCtrl.lockTaget = close.gameObject;
					state.triggerCtrl.TriggerMethod (state.triggerCtrl.lockTagetEvent);
				}
				ReadyAttackTarget (Unit.FindEnemyForAI (state, state.atkRange));
			}
		} else {
			// When attacking is blocked, a computer unit heads back to birthLoc and a player unit
			// stops.
			switch (state.ctrlType) {
			case CtrlType.computer:
				state.targetLoc = state.birthLoc;
				break;
			case CtrlType.player:
				state.monoCtrl.Stop ();
				break;
			}
		}
	}
	/// <summary>
	/// With no current target, close is attacked at once. Otherwise close replaces the target when
	/// close has hatred and the current target has none, has a higher hateLevel, has isOnHate
	/// false, or has an equal level while close is not remote. Without hatred on close, only a
	/// target lacking hatred or with isOnHate false is replaced.
	/// </summary>
	private void ReadyAttackTarget (Transform close)
	{
		if (!state.target) {
			state.monoCtrl.AttackUnit (close.gameObject);
		} else if (close != state.target.transform) {
			Action_Hatred hatredClose = close.GetComponent<Action_Hatred> ();
			Action_Hatred hatredDefault = state.targetstate.GetComponent<Action_Hatred> ();
			if (hatredClose) {
				if (!hatredDefault)
					state.monoCtrl.AttackUnit (close.gameObject);
				else if (hatredClose.hateLevel > hatredDefault.hateLevel)
					state.monoCtrl.AttackUnit (close.gameObject);
				else if (!hatredDefault.isOnHate)
					state.monoCtrl.AttackUnit (close.gameObject);
				else if (hatredClose.hateLevel == hatredDefault.hateLevel && !close.GetComponent<State> ().isRemote)
					state.monoCtrl.AttackUnit (close.gameObject);
			} else {
				if (!hatredDefault)
					state.monoCtrl.AttackUnit (close.gameObject);
				else if (!hatredDefault.isOnHate)
					state.monoCtrl.AttackUnit (close.gameObject);
			}
		}
	}
	private bool UnitCanAttack ()
	{
		//遇到眩晕则无法攻击
		if (state.IsStunned)
			return false;
		//单位允许攻击
		if (state.IsNoAtk)
			return false;

		return true;
	}
}
