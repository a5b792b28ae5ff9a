using UnityEngine;
using UnitSpace;

/// <summary>
/// Wanders a unit around centre. Each time the unit comes to a stop it waits standTime seconds,
/// then, with odds set by probability, moves to a random point from a grid built at start,
/// attack-moving if isEnemy. Centre is the birth location unless isCustom is set.
/// </summary>
public class Action_Gadabout : MonoBehaviour
{
	public Vector3 centre;
	public float radius = 500f;
	public float standTime = 2f;
	public int probability = 80;
	public bool isCustom = false;
	public bool isSleep = false;
	public bool isEnemy = false;
	public bool isArrive = false;
	float runTime = 0;
	State state;

	//获取游逛点
	Vector2[] points = new Vector2[0];
	public Vector2[] Points
	{
		get{ return points; }
	}

	void Start()
	{
		state = GetComponent<State>();
		if(!isCustom)
		{
			centre = state.birthLoc;
		}
		// Grid spacing is a tenth of the diameter, e.g. radius 500 gives points 100 apart.
		points = Data.SpawnPoints10X10(radius * 2 / 10, radius);
	}

    /// <summary>
    /// 游逛范围(码)、停留时间、行动概率
    /// </summary>
    /// <param name="range"></param>
    /// <param name="stand"></param>
    /// <param name="action"></param>
	public void BaseData(float range, float stand, int action)
	{
		BaseData(range, stand, action, false, false);
	}
	public void BaseData(float range, float stand, int action, bool stop, bool attack)
	{
		radius = range;
		standTime = stand;
		probability = action;
		isSleep = stop;
		isEnemy = attack;
	}

	void FixedUpdate()
	{
        if (!state.IsAidoing) return;
		if(isSleep && !state.IsOnScren) return;

		if(!isArrive && state.IsStop)
		{
			isArrive = true;
			runTime = Time.time;
		}

		if(isArrive)
		{
			if(state.IsStop)
			{
				if(Time.time - runTime > standTime)
				{
					// Random.Range(0,99) yields 0 to 98, so 80 means 80 chances in 99.
					if(probability > Random.Range(0,99))
					{
						Vector3 loc = Data.ApplyRangeRandomPoint(centre, points);
						if(Vector3.Distance(loc, transform.position) > 1f)
						{
							if(isEnemy)
							{
								state.monoCtrl.MoveAttackToLoc(loc);
							}
							else
							{
								state.monoCtrl.MoveToLoc(loc);
							}
							state.returnLoc = loc;
						}
					}
					// Cleared whether or not a move was issued, so the next stop starts a new
					// wait.
					isArrive = false;
				}
			}
			else
			{
				isArrive = false;
			}
		}
	}
}
