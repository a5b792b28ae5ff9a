/*
 * Starts a unit's AI once. Start enables its collider and NavMeshAgent, drops mana for units with
 * no soul core and no Action_AISkill, and sends a strayed field unit back toward its birth
 * location. Two frames later it loads or saves state, turns on HP and MP regeneration, registers
 * global units and fires the launch trigger. It then sets IsAidoing, which the movement behaviours
 * wait for, and removes itself.
 */
using UnityEngine;
using System.Collections;
using UnitSpace;

public class Action_LaunchAI : MonoBehaviour
{
	State state;
	GameObject message = null;
	string trigger;
	bool agentState;

	public GameObject Message
	{
		set{ message = value; }
	}

	void Start()
	{
		UnitBaseSet();
        StartCoroutine(WaitSomeFrame(2));
	}

	/// <summary>
	/// Must run before the two frames pass for the trigger to be sent.
	/// </summary>
	public void OnLaunchBegin(GameObject source, string info)
	{
		this.message = source;
		trigger = info;
	}

    //等待指定帧数
    IEnumerator WaitSomeFrame(int frame)
    {
        int num = 0;
        while (num < frame)
        {
            yield return null;
            ++num;
        }

        state.ResetSearch();
        Action_StateLoad monoLoad = GetComponent<Action_StateLoad>();
        if(monoLoad)
        {
            monoLoad.LoadUnitState();
            if(state.meshBloor)
            {
                state.meshBloor.BloorFillUpdate();
            }
        }
        Action_StateSave monoSave = GetComponent<Action_StateSave>();
        if(monoSave)
        {
            monoSave.SaveUnitState();
            if(state.meshBloor)
            {
                state.meshBloor.BloorFillUpdate();
            }
        }
		state.EnableStateRestoreHP();
		state.EnableStateRestoreMP();
		Unit.Sleep(state);
        if (state.IsShowGlo)
        {
            Data.holdManage.GlobalUnitsAdd(gameObject);
        }
        if (message)
        {
			// The handler name is the info string plus Trigger, e.g. Boss calls BossTrigger on the
			// source, passing this unit.
			message.SendMessage(trigger + "Trigger", gameObject);
		}
		state.IsAidoing = state.IsLaunch = true;
        Destroy(this);
    }

	void UnitBaseSet()
	{
		state = GetComponent<State>();
		GetComponent<BoxCollider>().enabled = true;
		state.agent = GetComponent<NavMeshAgent>();
		state.agent.enabled = true;
		
		if(!state.soulCore)
		{
			Action_AISkill ai = state.GetComponent<Action_AISkill>();
			if(!ai)
			{
				state.MP = 0;
				state.MPBase = 0;
				state.MPRestore = 0;
				state.MPRestoreBase = 0;
			}
			
			if(state.APBase == 0 && state.MPBase == 0)
			{
				state.consumeType = ConsumeType.NULL;
			}
		}

		switch(state.unitType)
		{
			case UnitType.unit:
			// Only units with ctrlType 0 that are more than 50 yards from their birth location are
			// sent back; active ones attack-move.
			if(state.ctrlType == 0 && Vector3.Distance(transform.position,state.birthLoc) > Data.YardToRange(50f))
			{
				if(state.IsActive)
				{
					UnitOrder.OrderMoveAttack(gameObject,state.birthLoc);
				}
				else
				{
					UnitOrder.OrderMoveToLoc(gameObject,state.birthLoc);
				}
			}
			break;
			case UnitType.destruct:
			state.IsHideBar = true;
			break;
		}
	}
}
