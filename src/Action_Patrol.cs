/*
 * Patrols a unit along waypoints like a walk loop, but reacts to combat. When an attack starts it
 * records the spot as returnLoc. While attacking, the unit is pulled back with Return once it is
 * farther than returnDis from there, and the route resumes after it next stops. With isSearch set,
 * route moves are attack-moves. It waits for GameStart and for the AI to run, and acts only every
 * rKey fixed steps.
 */
using UnityEngine;
using UnitSpace;

public class Action_Patrol : MonoBehaviour
{
	public bool isCircle = false;
	public bool isSleep = false;
	public bool isSearch = false;

	public float standTime = 5f;
	public Vector3[] waypoints = new Vector3[0];

	int currentId;
	int num = 0;
	int rKey = 0;
	float runTime = 0;
	float returnDis;
	bool isArrive = false;
	bool direction;
	bool isBegin = false;
	bool isAttack = false;
	State state;
	
	void Start()
	{
		state = GetComponent<State>();
		GameManage gm = Data.screenInfo.GetComponent<GameManage>();
		gm.AddGamesStart(gameObject);
		enabled = false;
	}

	void GameStart()
	{
        state = GetComponent<State>();
        state.IsOutcast = true;
		rKey = Random.Range(30,45);//产生随机数用于错过相同帧数
		// Computed once here, so later changes to atkRange do not move the limit.
		returnDis = Data.YardToRange(Data.FOLLOW_UP_RANGE + state.atkRange);
        if(waypoints.Length == 0)
		{
			Destroy(this);
		}
		enabled = true;
	}

	void FixedUpdate()
	{
        if (!state.IsAidoing) return;
		// 在还未进行巡逻范围内时先回巡逻范围内
		if(!isBegin)
		{
			BeginPatrol();
		}
		
		if(isSleep && !state.IsOnScren) return;
		// 反击后设置返回地点
		if(!isAttack && state.IsAttack)
		{
			state.returnLoc = transform.position;
			isAttack = true;
		}

		num += 1;
		if(num < rKey) return;
		num = 0;

		if(!state.IsAttack)
		{
			// 需要持续进行设置目标地点，不然驻足返回时可能受影响而停止
			if(isArrive)
			{
				// 反击后会影响跳转目标地点而停止,设置一下目标地点
				if(!state.IsStop)
				{
					isArrive = false;
				}
				if(Time.time - runTime > standTime)
				{
					// Same reversal as a walk loop: past either end the index jumps back two, e.g.
					// 3 becomes 1 with three waypoints, unless isCircle wraps it.
					if(direction)
					{
						currentId += 1;
						if(currentId >= waypoints.Length)
						{
							if(isCircle)
							{
								currentId = 0;
							}
							else
							{
								direction = false;
								currentId -= 2;
							}
						}
					}
					else
					{
						currentId -= 1;
						if(currentId < 0)
						{
							if(isCircle)
							{
								currentId = waypoints.Length - 1;
							}
							else
							{
								direction = true;
								currentId += 2;
							}
						}
					}
					state.returnLoc = waypoints[currentId];
					if(isSearch)
					{
						state.monoCtrl.MoveAttackToLoc(waypoints[currentId]);
					}
					else
					{
						state.monoCtrl.MoveToLoc(waypoints[currentId]);
					}
					isArrive = false;
				}
			}
			else
			{
				if(state.IsStop)
				{
					isArrive = true;
					// Clearing isAttack here lets the next fight record a fresh return spot.
					isAttack = false;
					runTime = Time.time;
				}
			}
		}
		else if(Vector3.Distance(transform.position,state.returnLoc) > returnDis)
		{
			state.monoCtrl.Return();
		}
	}

	void BeginPatrol()
	{
		currentId = FindCloseWaypoint();
		if(currentId % 2 == 0) direction = true;
		state.returnLoc = waypoints[currentId];
		float distance = Vector3.Distance(transform.position, waypoints[currentId]);
		if(distance >= Data.YardToRange(Data.FOLLOW_UP_RANGE + state.atkRange))
		{
			state.monoCtrl.Return();
		}
		else if(isSearch)
		{
			state.monoCtrl.MoveAttackToLoc(waypoints[currentId]);
		}
		else
		{
			state.monoCtrl.MoveToLoc(waypoints[currentId]);
		}
		isBegin = true;
	}

    //获取附近的巡逻点
	int FindCloseWaypoint()
	{
		int closest = 0;
		float closestDistance = Mathf.Infinity;
		Vector3 needUnitPos = transform.position;
		
		for(int i = 0; i < waypoints.Length; i++)
		{
			float dist = Vector3.Distance(needUnitPos, waypoints[i]);
			if(dist < closestDistance)
			{
				closestDistance = dist;
				closest = i;
			}
		}
		return closest;
	}
}
