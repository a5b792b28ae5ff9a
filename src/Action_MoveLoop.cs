/*
 * Walks a unit along waypoints, pausing standTime seconds at each, either looping back to the
 * first (isCircle) or reversing at the ends. It registers with GameManage and stays disabled until
 * GameStart. It only steps once the AI is running, and then only every rKey fixed steps.
 */
using UnityEngine;
using UnitSpace;

public class Action_MoveLoop : MonoBehaviour
{
	public bool isCircle = false;
	public bool isSleep = false;

	public float standTime = 5f;
	public Vector3[] waypoints = new Vector3[0];

	int currentId;
	int num = 0;
	int rKey = 0;
	float runTime = 0;
	bool isArrive = false;
	bool direction;
	bool isBegin = false;
	State state;
	
	void Start()
	{
		GameManage gm = Data.screenInfo.GetComponent<GameManage>();
		gm.AddGamesStart(gameObject);
		enabled = false;
	}

	void GameStart()
	{
        state = GetComponent<State>();
        state.IsOutcast = true;
		rKey = Random.Range(30,45);//产生随机数用于错过相同帧数
        if(waypoints.Length == 0)
		{
			Destroy(this);
		}
		enabled = true;
	}

	void FixedUpdate()
	{
		// As Action_Patrol: the unit walks once its AI runs.
		if (!state.IsAidoing) return;
		// 在还未进行巡逻范围内时先回巡逻范围内
		if(!isBegin)
		{
			BeginPatrol();
		}
		
		if(isSleep && !state.IsOnScren) return;

		num += 1;
		if(num < rKey) return;
		num = 0;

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
				// Reversal skips the end point: with three waypoints, stepping forward from index
				// 2 gives 3, which turns the walk back to index 1; stepping back from 0 gives -1
				// and turns it forward to 1.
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
				state.monoCtrl.MoveToLoc(waypoints[currentId]);
				isArrive = false;
			}
		}
		else
		{
			if(state.IsStop)
			{
				isArrive = true;
				runTime = Time.time;
			}
		}
	}

	void BeginPatrol()
	{
		currentId = FindCloseWaypoint();
		// Starting on an even index walks forward; on an odd one direction keeps its default false
		// and walks back.
		if(currentId % 2 == 0) direction = true;
		state.returnLoc = waypoints[currentId];
		float distance = Vector3.Distance(transform.position, waypoints[currentId]);
		// When the nearest waypoint is farther than follow-up range plus attack range, the unit is
		// sent back with Return, after returnLoc has been set to that waypoint.
		if(distance >= Data.YardToRange(Data.FOLLOW_UP_RANGE + state.atkRange))
		{
			state.monoCtrl.Return();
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
