/*
 * Controls how a scene's units are kept across sessions. It decides between a fresh start and a
 * saved map, saves or restores placed units and spawned extra units through SaveMapUnit, and wraps
 * PlayerPrefs with keys prefixed by the loaded level index. ScreenBegin sets saveOrLoad, which
 * UnitSkillData and ScreenUnitsState then read, so ScreenBegin runs first. An extra unit's prefab
 * id is units.Length plus its slot in extraUnits, and extraCount, saved under extraKey, is the
 * next free slot. The pipe-separated id list under singleKey is what LoadExtraUnit walks to
 * recreate extra units.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ScreenInfo : MonoBehaviour 
{
	public bool isRandomRot = false;
	public GameObject[] units;
	public GameObject prefabs;
	public string delete;
	
	#region screen info
	public int mapSize = 64;
	public Vector2 minBound = new Vector2(0.0f , 0.0f);
	public Vector2 maxBound = new Vector2(256.0f , 256.0f);
	public Vector3 staLoc = new Vector3(32.0f , 10.0f , 10.0f);
	public Vector3 endLoc = new Vector3(32.0f , 10.0f , 48.0f);
	#endregion
	
	#region local data
	public List<string> screenKey = new List<string>();
	string levelName;
	#endregion

	#region extra data
	public List<GameObject> extraUnits = new List<GameObject>();

	int extraCount;
	string extraKey = "extraCount"; 

	string singleKey = "singleKey";
	int saveOrLoad; 	//0:none   1:load
	string singleSave = string.Empty;
	
	float playerHP;
	float playerAP;
	float playerMP;
	#endregion

	void Awake()
	{
		// The level index as a string serves both as the PlayerPrefs key prefix and as the value
		// tested against "2".
		levelName = Application.loadedLevel.ToString();
		Data.screenInfo = this;
	}

	/// <summary>
	/// Level index 2 returns 1 without changing saveOrLoad. Other levels load a saved map only when
	/// the saved hero and map name match the current hero and level. For example, saved hero 3 with
	/// current hero 4 gives 0.
	/// </summary>
	public int ScreenBegin()
	{
		if(levelName != "2")
		{
			saveOrLoad = SaveKey.MapSaveGet();
			if(saveOrLoad == 1)
			{
				string lastHeroId = SaveKey.HeroListLastGet().ToString();
				int createHeroId = SaveKey.HeroIdGet(lastHeroId);
				
				int lastHeroMap = SaveKey.MapHeroGet();
				string lastMapName = SaveKey.MapNameGet();
				if(createHeroId != lastHeroMap || lastMapName != levelName) saveOrLoad = 0;
			}
		}
		else return 1;

		return saveOrLoad;
	}

	public void ScreenLaunch()
	{
		string lastHeroId = SaveKey.HeroListLastGet().ToString();
		int createHeroId = SaveKey.HeroIdGet(lastHeroId);
		SaveGame.ScreenDataDone(createHeroId , levelName);
	}

	/// <summary>
	/// For each active placed unit, this recomputes fight data and reads the saved HP when loading,
	/// or uses 1.0 otherwise. Living units start their xml AI skills or load human hero data. Units
	/// at zero HP during a load are marked dead, which LoadScreenUnits then relies on.
	/// </summary>
	public void UnitSkillData()
	{
		float hp;
		State state;
		Action_AISkill aiSkill;
		for(int i=0;i<units.Length;i++)
		{
			if(!units[i].activeSelf) continue;
			state = units[i].GetComponent<State>();
			state.AutoFightData();
			
			if(saveOrLoad == 1) hp = SaveMapUnit.LoadUnitHP(state.prefabId);
			else hp = 1.0f;

			if(hp > 0.0f) 
			{
				switch(state.unitData)
				{
				case UnitSpace.UnitData.xml : 
					aiSkill = units[i].GetComponent<Action_AISkill>();
					if(aiSkill) aiSkill.StartAISkill();
					break;
				case UnitSpace.UnitData.save :
					switch(state.ctrlType)
					{
					case UnitSpace.CtrlType.human : 
						SaveHero.LoadPlayerData(state , state.saveListId.ToString());
						break;
					}
					break;
				}
			}
			else if(saveOrLoad == 1) state.IsDead = true;
		}	
	}

	/// <summary>
	/// Registers both extra keys for DeleteScreenKey. Level 2 or a fresh start then saves every
	/// placed unit and resets the extra slots, while a load restores them.
	/// </summary>
	public void ScreenUnitsState()
	{
		#region screen key
		AddScreenKey(extraKey);
		AddScreenKey(singleKey);
		#endregion

		if(levelName != "2")
		{
			if(saveOrLoad == 0)
			{
				SaveScreenUnits();
				SaveExtraOne();
			}
			else if(saveOrLoad == 1)
			{
				LoadScreenUnits();
				LoadExtraUnit();
			}
		}
		else
		{
			SaveScreenUnits();
			SaveExtraOne();
		}
	}

	public void AddScreenKey(string saveKey)
	{
		screenKey.Add(levelName + saveKey);
	}
	
	public void DeleteScreenKey()
	{
		foreach(string key in screenKey)
		{
			PlayerPrefs.DeleteKey(key);
		}
	}
	
	#region save key
	/// <summary>
	/// Every accessor prefixes levelName, so the key extraCount in level 3 is stored as
	/// 3extraCount.
	/// </summary>
	public bool HasKey(string saveKey)
	{
		return PlayerPrefs.HasKey(levelName + saveKey);
	}
	
	public int GetInt(string saveKey)
	{
		return PlayerPrefs.GetInt(levelName + saveKey);
	}
	
	public void SetInt(string saveKey , int data)
	{
		PlayerPrefs.SetInt(levelName + saveKey , data);
	}
	
	public float GetFloat(string saveKey)
	{
		return PlayerPrefs.GetFloat(levelName + saveKey);
	}
	
	public void SetFloat(string saveKey , float data)
	{
		PlayerPrefs.SetFloat(levelName + saveKey , data);
	}
	
	public string GetString(string saveKey)
	{
		return PlayerPrefs.GetString(levelName + saveKey);
	}
	
	public void SetString(string saveKey , string data)
	{
		PlayerPrefs.SetString(levelName + saveKey , data);
	}
	
	public void DeleteKey(string saveKey)
	{
		PlayerPrefs.DeleteKey(levelName + saveKey);
	}
	#endregion

	/// <summary>
	/// Adds Action_LaunchAI to each active placed unit. Null entries, left by LoadScreenUnits for
	/// dead units, are skipped.
	/// </summary>
	public void LaunchUnitAI()
	{
		List<int> pick = new List<int>();
		foreach(GameObject unit in units)
		{
			if(!unit) continue;
			if(!unit.activeSelf) continue;

			State state = unit.GetComponent<State>();
			pick.Add(state.level);
			unit.AddComponent<Action_LaunchAI>();
		}
		int[] pickArr = new int[pick.Count];
		pick.CopyTo(pickArr);
	}

	#region levelUnits save and load
	/// <summary>
	/// Every entry of units must be non-null. Position, yaw, owner and an empty cooldown string are
	/// stored under each prefab id.
	/// </summary>
	public void SaveScreenUnits()
	{
		int count = units.Length;
		State state;
		for(int i=0;i<count;i++)
		{
			state = units[i].GetComponent<State>();
			units[i].AddComponent<Action_StateSave>();

			SaveMapUnit.SaveUnitPoint(state.prefabId ,  units[i].transform.position);
			SaveMapUnit.SaveUnitAngle(state.prefabId ,  units[i].transform.eulerAngles.y);
			SaveMapUnit.SaveUnitPlayer(state.prefabId , state.playerId);

			SaveMapUnit.SaveCooldown(state.prefabId , string.Empty);
		}
	}
	
	/// <summary>
	/// Dead units are parented under a temporary object that is destroyed together with its
	/// children at the end, and their slots are nulled. Only mesh-type units get their saved
	/// position and yaw back, while every living unit gets its saved owner.
	/// </summary>
	void LoadScreenUnits()
	{
		#region delete gameObject temporary
		State state;
		GameObject selfDestroy = new GameObject("delete");
		#endregion

		for(int i=0;i<units.Length;i++)
		{
			state = units[i].GetComponent<State>();
			if(!state.IsDead)
			{
				units[i].AddComponent<Action_StateLoad>();
				if(state.unitType == UnitSpace.UnitType.mesh)
				{
					units[i].transform.position = SaveMapUnit.LoadUnitPoint(state.prefabId);
					units[i].transform.eulerAngles = Vector3.up * SaveMapUnit.LoadUnitAngle(state.prefabId);
				}
				state.playerId = SaveMapUnit.LoadUnitPlayer(state.prefabId);
			}
			else 
			{
				units[i].transform.parent = selfDestroy.transform;
				units[i] = null;
			}
		}

		#region Destroy delete gameObject
		Destroy(selfDestroy);
		#endregion
	}

	bool IsUnitLiving(int prefabId)
	{
		if(SaveMapUnit.LoadUnitHP(prefabId) > 0.0f) return true;
		return false;
	}
	#endregion

	#region extra unitsList
	/// <summary>
	/// Returns a copy, so a slot can only be set through ExtraUnitsIndex.
	/// </summary>
	public GameObject[] ExtraUnits
	{
		get
		{
			GameObject[] extra =  new GameObject[extraUnits.Count];
			extraUnits.CopyTo(extra);
			return extra;
		}
	}

	public void ExtraUnitsIndex(GameObject unit , int index)
	{
		extraUnits[index] = unit;
	}
	#endregion

	#region extra save and load
	/// <summary>
	/// This overload writes the record and the current count without taking a new slot.
	/// </summary>
	void SaveExtraUnit(int prefabId , UnitSpace.ExtraSave save)
	{
		SaveMapUnit.SaveExtraData(prefabId , save);
		SetInt(extraKey , extraCount);
	}

	#region extra save and load
	public void SaveExtraUnit(GameObject unit)
	{
		State state = unit.GetComponent<State>();
		SaveExtraUnit(state);
	}

	/// <summary>
	/// Appends to extraUnits, increments extraCount, and saves the unit's current stats, position
	/// and yaw under its existing prefabId. It does not add the id to the singleKey list.
	/// </summary>
	public void SaveExtraUnit(State state)
	{
		extraUnits.Add(state.gameObject);
		extraCount++;

		#region UnitCreateSave
		UnitSpace.ExtraSave save = new UnitSpace.ExtraSave();
		save.typeId = state.typeId;
		save.level = state.level;
		save.playerId = state.playerId;

		NavMeshAgent unitAgent = state.GetComponent<NavMeshAgent>();
		save.walkMask = unitAgent.walkableMask;
		
		save.birthx = state.birthLoc.x;
		save.birthy = state.birthLoc.y;
		save.birthz = state.birthLoc.z;
		
		save.hp = state.HP;
		save.ap = state.AP;
		save.mp = state.MP;
		
		save.pointx = state.transform.position.x;
		save.pointy = state.transform.position.y;
		save.pointz = state.transform.position.z;

		save.angle = state.transform.eulerAngles.y;
		#endregion

		SaveMapUnit.SaveExtraData(state.prefabId , save);
		SetInt(extraKey , extraCount);
	}

	/// <summary>
	/// Builds the list in order: starting empty, adding 12 and then 13 gives "12|13".
	/// </summary>
	public void ExtraPrefabIndex(int prefabId)
	{
		if(singleSave.Length > 0) singleSave = singleSave + "|" + prefabId.ToString();
		else singleSave = prefabId.ToString();
		
		SetString(singleKey , singleSave);
	}
	#endregion

	/// <summary>
	/// A level of 0 keeps the prefab's own level and skips AutoFightData.
	/// </summary>
	public GameObject UnitCreateExtra(int typeId , int playerId , int walkMask , float angle , Vector3 point)
	{
		return UnitCreateExtra(typeId , playerId , 0 , walkMask , angle , point);
	}

	public GameObject UnitCreateExtra(int typeId , int playerId , int level , int walkMask , float angle , Vector3 point)
	{
		// Returns null when typeId is at or past the end of Data.unitType.
		if(Data.unitType.Length <= typeId) return null;

		GameObject spwan = (GameObject)Instantiate(Data.unitType[typeId] , point , Quaternion.identity);
		spwan.transform.position = point;
		spwan.name = Data.unitType[typeId].name;
		spwan.transform.parent = Data.screenUnit.transform;
		spwan.transform.eulerAngles = new Vector3(0 , angle , 0);

		NavMeshAgent unitAgent = spwan.GetComponent<NavMeshAgent>();
		unitAgent.walkableMask = walkMask;

		// Takes a new extra slot and records the id before State is filled in.
		int prefabId = UnitPrefabId(spwan);
		
		State state = spwan.GetComponent<State>();
		state.prefabId = prefabId;
		state.typeId = typeId;
		state.playerId = playerId;
		
		state.birthLoc = point;
		state.returnLoc = point;

		if(level != 0) 
		{
			state.level = level;
			state.AutoFightData();
		}
		#region UnitCreateSave
		UnitSpace.ExtraSave save = new UnitSpace.ExtraSave();
		save.typeId = state.typeId;
		save.level = state.level;
		save.playerId = state.playerId;
		save.walkMask = walkMask;
		
		save.birthx = point.x;
		save.birthy = point.y;
		save.birthz = point.z;
		
		save.hp = state.HP;
		save.ap = state.AP;
		save.mp = state.MP;
		
		save.pointx = point.x;
		save.pointy = point.y;
		save.pointz = point.z;
		
		save.angle = angle;
		#endregion

		// The save record is handed to ExtraUnitSave on the unit rather than written here.
		ExtraUnitSave extraSave = spwan.AddComponent<ExtraUnitSave>();
		extraSave.BaseData(save , prefabId);
		return spwan;
	}

	/// <summary>
	/// For example, with 10 placed units and extraCount at 1 after SaveExtraOne, slot 1 is taken,
	/// extraCount becomes 2, and id 11 is returned and appended to the singleKey list.
	/// </summary>
	public int UnitPrefabId(GameObject unit)
	{
		int prefabId = ExtraSaveInterval(1);
		extraUnits[prefabId] = unit;
		int singlePrefabId = units.Length + prefabId; 

		ExtraPrefabIndex(singlePrefabId);
		return singlePrefabId;
	}

	/// <summary>
	/// Builds the same record as SaveExtraUnit(State) from the unit's current transform, but writes
	/// it nowhere.
	/// </summary>
	public UnitSpace.ExtraSave UnitCreateSave(GameObject unit)
	{
		State state = unit.GetComponent<State>();

		UnitSpace.ExtraSave save = new UnitSpace.ExtraSave();
		save.typeId = state.typeId;
		save.level = state.level;
		
		NavMeshAgent unitAgent = unit.GetComponent<NavMeshAgent>();
		int walkMask = unitAgent.walkableMask;

		save.playerId = state.playerId;
		save.walkMask = walkMask;

		save.birthx = state.birthLoc.x;
		save.birthy = state.birthLoc.y;
		save.birthz = state.birthLoc.z;

		save.hp = state.HP;
		save.ap = state.AP;
		save.mp = state.MP;
		
		Vector3 point = unit.transform.position;
		save.pointx = point.x;
		save.pointy = point.y;
		save.pointz = point.z;
		save.angle = unit.transform.eulerAngles.y;

		return save;
	}

	int LoadTypeId(int prefabId)
	{
		return SaveMapUnit.LoadUnitType(prefabId);
	}

	/// <summary>
	/// Slot 0 stays empty, so the first slot ExtraSaveInterval hands out is 1.
	/// </summary>
	void SaveExtraOne()
	{
		extraCount = 1;
		SetInt(extraKey , extraCount);

		GameObject[] temp = new GameObject[extraCount];
		extraUnits = temp.ToList();
	}

	/// <summary>
	/// Reserves number slots and returns the first one. For example, with extraCount at 2, a number
	/// of 3 returns 2, leaves extraCount at 5, and appends three null entries.
	/// </summary>
	public int ExtraSaveInterval(int number)
	{
		int back = extraCount;
		extraCount += number;
		SetInt(extraKey , extraCount);

		GameObject[] temp = new GameObject[number];
		List<GameObject> tempList = new List<GameObject>();
		tempList = temp.ToList();
		extraUnits.AddRange(tempList);
		
		return back;
	}

	/// <summary>
	/// A count of 0 returns before extraUnits is touched. Otherwise the slots are rebuilt, and each
	/// listed id whose saved HP is above zero is recreated at slot key minus units.Length, while
	/// the other slots stay null.
	/// </summary>
	void LoadExtraUnit()
	{
		extraCount = GetInt(extraKey);
		if(extraCount == 0) return;

		GameObject[] extra = new GameObject[extraCount];
		extraUnits = extra.ToList();
		
		singleSave = GetString(singleKey);
		if(singleSave.Length == 0) return;

		string[] eKey = singleSave.Split('|');
		foreach(string e in eKey)
		{
			// Each entry must be an integer, because int.Parse throws on a malformed entry and
			// stops the load.
			int key = int.Parse(e);
			if(IsUnitLiving(key))
			{
				UnitSpace.ExtraSave save = SaveMapUnit.LoadExtraData(key);
				GameObject obj = (GameObject)Instantiate(Data.unitType[save.typeId]);
				extraUnits[key - units.Length] = obj;
				obj.transform.parent = Data.screenUnit.transform;
				
				NavMeshAgent unitAgent = obj.GetComponent<NavMeshAgent>();
				unitAgent.walkableMask = save.walkMask;
				
				obj.name = Data.unitType[save.typeId].name;
				
				State state = obj.GetComponent<State>();
				state.level = save.level;
				// AutoFightData runs after the saved level is set, so the stats follow that level.
				state.AutoFightData();
				state.typeId = save.typeId;
				obj.AddComponent<Action_StateLoad>();
				
				state.prefabId = key;
				state.playerId = save.playerId;
				
				state.birthLoc = new Vector3(save.birthx , save.birthy , save.birthz);
				state.returnLoc = state.birthLoc;

				obj.transform.position = new Vector3(save.pointx , save.pointy , save.pointz);
				obj.transform.eulerAngles = new Vector3(0 , save.angle , 0);

				LoadExtraAIData(obj , key);
			}
		}
	}

	/// <summary>
	/// Strings shorter than five characters count as no AI data. Otherwise the fields are, in
	/// order, an ability id, a drop item id and a drop weapon id, each applied only when above
	/// zero, and any further fields are ignored. For example, "3|0|7" assigns ability 3 and weapon
	/// 7.
	/// </summary>
	public void LoadExtraAIData(GameObject unit , int prefabId)
	{
		unit.AddComponent<Action_LaunchAI>();
		
		// A kinematic body without gravity lets the unit take part in physics events without
		// physics moving it.
		Rigidbody unitRigidbody = unit.AddComponent<Rigidbody>();
		unitRigidbody.useGravity = false;
		unitRigidbody.isKinematic = true;

		string AIString = SaveMapUnit.LoadExtraAIData(prefabId);
		if(AIString.Length < 5) return;

		string[] AI = AIString.Split('|');
		for(int n=0;n<AI.Length;n++)
		{
			int dataId = int.Parse(AI[n]);
			switch(n)
			{
			case 0 : 
				if(dataId > 0) Data.unitAbility.AssignUnitAbility(unit , dataId);
				break;
			case 1 : 
				if(dataId > 0) Data.dorpItem.AssignDorpItem(unit , dataId);
				break;
			case 2 : 
				if(dataId > 0) Data.dorpWeapon.AssignDorpWeapon(unit , dataId);
				break;
			}
		}
	}

	/// <summary>
	/// The slot index becomes the prefab id units.Length + extraIndex. Only the prefab id and the
	/// type are set here, and null is returned when the saved HP is zero or below.
	/// </summary>
	public GameObject LoadMeshUnit(int extraIndex)
	{
		int prefabId = units.Length + extraIndex;
		if(IsUnitLiving(prefabId))
		{
			int typeId = LoadTypeId(prefabId);

			GameObject obj = (GameObject)Instantiate(Data.unitType[typeId]);
			obj.transform.parent = Data.meshStart.unitParent;
			
			obj.name = Data.unitType[typeId].name;
			
			State state = obj.GetComponent<State>();
			state.prefabId = prefabId;
			state.typeId = typeId;

			obj.AddComponent<Action_StateLoad>();
			obj.AddComponent<ScreenUnitFrame>();
			
			return obj;
		}
		return null;
	}
	#endregion
}
