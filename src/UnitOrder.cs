/*
 * Static helpers that turn orders into calls on per-unit components. OrderManager,
 * Order_PlayAnimator or Action_Animation is added to an object the first time it is needed and
 * reused afterwards. Overloads without a delay pass 0. UnitRange derives from this class, which
 * derives from UnitBuff.
 */
using UnityEngine;
using System.Xml.Serialization;
using UnitSpace;
using UnityEngine.UI;

public class UnitOrder : UnitBuff
{
	public static void OrderMoveAttack(GameObject unit,Vector3 point)
	{
		MoveAttack(unit, point, 0.0f);
	}

	public static void OrderMoveAttack(GameObject unit,Vector3 point,float delay)
	{
		MoveAttack(unit, point, delay);
	}

	private static void MoveAttack(GameObject unit,Vector3 point,float delay)
	{
		OrderManager Order = unit.GetComponent<OrderManager>();
		if(!Order)
		{
			Order = unit.AddComponent<OrderManager>();
		}
		Order.MoveAttack(point, delay);
	}

	public static void OrderMoveToLoc(GameObject unit,Vector3 point)
	{
		MoveToLoc(unit, point, 0.0f);
	}

	public static void OrderMoveToLoc(GameObject unit,Vector3 point,float delay)
	{
		MoveToLoc(unit, point, delay);
	}

	private static void MoveToLoc(GameObject unit,Vector3 point,float delay)
	{
		OrderManager Order = unit.GetComponent<OrderManager>();
		if(!Order)
		{
			Order = unit.AddComponent<OrderManager>();
		}
		Order.MoveToLoc(point, delay);
	}

	public static void OrderTurnTarget(GameObject unit,Transform target,float delay)
	{
		OrderTurnTarget(unit, target, delay, true);
	}

	public static void OrderTurnTarget(GameObject unit,Transform target,float delay,bool isFace)
	{
		OrderManager Order = unit.GetComponent<OrderManager>();
		if(!Order)
		{
			Order = unit.AddComponent<OrderManager>();
		}
		Order.TurnTarget(target, delay, isFace);
	}

	public static void OrderTurnAngle(GameObject unit,float angle,float delay)
	{
		OrderManager Order = unit.GetComponent<OrderManager>();
		if(!Order)
		{
			Order = unit.AddComponent<OrderManager>();
		}
		Order.TurnAngle(angle, delay);
	}

	/// <summary>
	/// This does nothing when the unit's State has no armature or the armature has no Animator.
	/// </summary>
	public static void OrderAnimatorPlay(GameObject unit,string clip,float speed,float delay)
	{
		State state = unit.GetComponent<State>();
		if(state.armature)
		{
			Animator animator = state.armature.GetComponent<Animator>();
			if(animator)
			{
				OrderAnimatorPlay(animator, clip, speed, delay);
			}
		}
	}

	public static void OrderAnimatorPlay(Animator animator,string clip,float speed = 1.0f)
	{
		OrderAnimatorPlay(animator, clip, speed, 0.0f);
	}

	/// <summary>
	/// 播放动画
	/// </summary>
	public static void OrderAnimatorPlay(Animator animator,string clip,float speed,float delay)
	{
		// The helper component goes on the Animator's own object, which may differ from the unit
		// root.
		Order_PlayAnimator paly = animator.GetComponent<Order_PlayAnimator>();
		if(!paly)
		{
			paly = animator.gameObject.AddComponent<Order_PlayAnimator>();
		}
		paly.OrderData(animator, clip, speed, delay);
	}

	/// <summary>
	/// lastAction and lastSpeed are recorded before the controller check, so the requested clip is
	/// remembered even when nothing can play it.
	/// </summary>
	public static void PlayAnimator(State state,string clip,float speed)
	{
		state.lastAction = clip;
		state.lastSpeed = speed;
		if(!state.animatorCtrl)
			return ;
		state.animatorCtrl.PlayerAnimator(clip, speed);
	}

	public static void PlayAnimator(State state,string clip,float speed,float delay)
	{
		state.lastAction = clip;
		state.lastSpeed = speed;
		if(!state.animatorCtrl)
			return ;
		// Delayed playback is handed to an Action_Animation component on the unit instead of
		// playing at once.
		Action_Animation animaAction = state.GetComponent<Action_Animation>();
		if(!animaAction)
		{
			animaAction = state.gameObject.AddComponent<Action_Animation>();
		}
		animaAction.OrderAnimatorPlay(clip, speed, delay);
	}

	/// <summary>
	/// Unlike PlayAnimator, this leaves lastAction and lastSpeed unchanged.
	/// </summary>
	public static void UnitPlayAnimatorForce(State state,string clip,float speed)
	{
		if(!state.animatorCtrl)
			return ;
		state.animatorCtrl.PlayerAnimatorForce(clip, speed);
	}
}
