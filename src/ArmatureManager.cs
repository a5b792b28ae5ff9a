/*
 * Queues units that need an armature and creates them one at a time across frames. Awake registers
 * the instance as Data.modelManager and disables it. ApplyToCreate enables Update, which starts an
 * ArmatureModel on the first live queued unit and waits before the next one. Update disables
 * itself once no live entry remains. ArmatureMark tags units that are queued.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmatureManager : MonoBehaviour {
	public List<GameObject> createList = new List<GameObject>(8);
	private bool onCreate;
	private GameObject target;
	private int frame;
	int interval = 2;
	private void Awake()
	{
		Data.modelManager = this;

		enabled = false;
	}
	void Update()
	{
		if (!onCreate)
		{
			// Destroyed entries are skipped but stay in the list.
			for (int i = 0; i < createList.Count; i++)
			{
				if (createList[i])
				{
					frame = 0;
					onCreate = true;
					target = UnitToCretate(i);
					return;
				}
			}
			enabled = false;
		}else{
			frame ++;
			// With interval 2, a unit is created every third frame: create at frame N, count 1 and
			// 2 at N+1 and N+2, and create the next at N+3.
			if (frame == interval)
			{
				target = null;
				onCreate = false;
			}
		}
	}
	private void LaunchCreate()
	{	
		if(enabled)
		{
			return;
		}
		enabled = true;
	}
	private void ArmatureCreate(GameObject unit)
	{
		ArmatureModel armature = unit.GetComponent<ArmatureModel>();
		if (!armature)
		{
			armature = unit.AddComponent<ArmatureModel>();
			armature.StartFrame();
		}
	}
	public void ApplyToCreate(State state)
	{
		// A unit that already has an armature only cancels a pending deletion.
		if (state.armature)
		{
			ArmatureDelete mono = state.GetComponent<ArmatureDelete>();
			if (mono)
			{
				mono.Delete();
			}
		}else{
			// Skips the unit created last and any unit already queued.
			if (state.gameObject == target)
			{
				return;
			}else if (state.GetComponent<ArmatureMark>())
			{
				return;
			}
			LaunchCreate();
			createList.Add(state.gameObject);
			state.gameObject.AddComponent<ArmatureMark>();
		}
	}
	public void ApplyToDelete(GameObject unit)
	{
			ArmatureDelete mono = unit.GetComponent<ArmatureDelete>();
			if (!mono)
			{
				mono = unit.AddComponent<ArmatureDelete>();
			}
			mono.ResetTime();
	}
	public GameObject UnitToCretate(int index)
	{
		GameObject obj = createList[index];
		Destroy(obj.GetComponent<ArmatureMark>());
		ArmatureCreate(obj);
		createList.RemoveAt(index);
		return obj;
	}
	public void RemoveOnCreate(GameObject unit)
	{
		for (int i = 0; i < createList.Count; i++)
		{
			if (createList[i] == unit)
			{
				Destroy(unit.GetComponent<ArmatureMark>());
				createList.RemoveAt(i);
				break;
			}
		}
	}
}
