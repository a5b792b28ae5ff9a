/*
 * Keeps a unit near a target transform. Every intervalTime seconds it re-centres the unit's return
 * point and its Action_Gadabout wandering on the target. Beyond returnRadius it walks the unit
 * back and pauses the wander; beyond one and a half times that it places the unit near the target
 * outright. While idle and allowed to attack, it joins any attack the target is making.
 */
using UnityEngine;
using System.Collections;
using UnitSpace;

[RequireComponent(typeof(State),typeof(Action_Gadabout))]
public class Action_Follow : MonoBehaviour
{
	public Transform target = null;
	public float returnRadius = 900f;
	public float startDelay = 2f;
	public float intervalTime = 2f;
	float runTime = 0;
	State state = null;
	State targetState = null;
	int num = 0;
	int numKey = 0;
	
	Vector3 centre = Vector3.zero;
	Action_Gadabout gadabout = null;

	public Transform Target
	{
		get{ return target; }
		set{ target = value; }
	}

	/// <summary>
	/// BaseData has to be called before this runs, since a missing target removes the component;
	/// both this and the wander stay off for startDelay seconds.
	/// </summary>
	IEnumerator Start()
	{
		if(target)
		{
			state = GetComponent<State>();
			centre = transform.position;
			gadabout = GetComponent<Action_Gadabout>();
			gadabout.centre = UnitCentre();
			gadabout.enabled = false;
			enabled = false;
			yield return new WaitForSeconds(startDelay);
			// Adds 15 to 29 frames' worth of deltaTime so followers created together do not all
			// tick on the same step.
			intervalTime += Random.Range(15, 30) * Time.deltaTime;
			enabled = true;
		}
		else Destroy(this);
	}

    //基础数据；【执行】-【追随】
	public void BaseData(Transform follow)
	{
		BaseData(follow,900f,2f,2f);
	}
	public void BaseData(Transform follow,float range)
	{
		BaseData(follow,range,2f,2f);
	}
	public void BaseData(Transform follow,float range,float interval)
	{
		BaseData(follow,range,interval,2f);
	}
	public void BaseData(Transform follow,float range,float interval,float delay)
	{
		target = follow;
		returnRadius = range;
		intervalTime = interval;
		startDelay = delay;
	}

	void FixedUpdate()
	{
		if(!target) return;
		if(!state.IsAidoing || state.IsDead) return;
		
		if(Time.time > runTime + intervalTime)
		{
			runTime = Time.time;
			
            state.returnLoc = UnitCentre();
			gadabout.centre = state.returnLoc;
			// Distance is measured on the ground plane only, ignoring height.
			float distance = Vector2.Distance(new Vector2(transform.position.x, transform.position.z),
			                                  new Vector2(state.returnLoc.x, state.returnLoc.z));
			if(distance > Data.YardToRange(returnRadius))
			{
				state.monoCtrl.MoveToLoc(Data.ApplyRangeRandomPoint(state.returnLoc, gadabout.radius, gadabout.Points));
				if(gadabout.enabled)
				{
					gadabout.enabled = false;
				}
			}
			else
			{
				if(!gadabout.enabled)
				{
					gadabout.enabled = true;
				}
			}
			if(distance > Data.YardToRange(returnRadius * 1.5f))
			{
				NavMeshAgent agent = GetComponent<NavMeshAgent>();
				// The agent is switched off while the position is set and back on afterwards, then
				// stopped, so it does not carry on with a path from the old spot.
				agent.enabled = false;
				Vector3[] loc = Data.ApplyForPoints(state.returnLoc,1,4,Data.SpawnPointsSort10X10(120f));
				transform.position = loc[Random.Range(0,loc.Length)];
				agent.enabled = true;
				state.monoCtrl.Stop();
			}
		}

		if(state.IsStop && !state.IsNoAtk)
		{
			targetState = target.GetComponent<State>();
			if(targetState.IsAttack && targetState.target && state.IsStop)
			{
				state.returnLoc = target.position;
				state.monoCtrl.AttackUnit(targetState.target);
			}
		}
	}

	Vector3 UnitCentre()
	{
		if(target) return target.position;
		return centre;
	}
}
