/*
 * Spawns a group of units at points taken from this object's mesh vertices, or reloads the group
 * from saved progress, and reports progress through message events. Setup runs MeshVertsToWorld
 * and ManagerWorldVerts to bake the spawn points, then MeshUnitBaseData and MeshPrefabId to fix
 * the keys, the unit count and the id block. At runtime LaunchCreate reads PlayerPrefs to choose
 * the fresh or the load path and enables Update, which handles one unit every third frame and ends
 * in FinishUnitTrigger. Each spawned unit carries a ScreenMeshUnitSave that reports back through
 * SaveUnitDone. Once every unit has reported, the save event is sent or the group is marked saved,
 * so the next visit loads the units instead of spawning them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class ScreenMeshUnit : MonoBehaviour {

  public bool isTrigger;
  public GameObject source;
  public string createEvent;
  public string finishEvent;
  public string saveEvent;

  public bool isHavBoss;
  public ScreenUnitType screenUnit;
  public int layer;
  public int number;
  public int prefabId;

  public ScreenDorpItem itemBoss;
  public ScreenDorpItem itemMono;
  public ScreenDorpWeapon weaponBoss;
  public ScreenDorpWeapon weaponMono;
  public int bossType;
  public int bossLevel;
  public int bossScale;
  public int bossData;
  public int bossItem;
  public int bossWeapon;

  public int count = 15;
  public int player = 2;

  public UnitSpace.UnitFight[] unitFight;
  public string[] layers;

  public Vector3[] worldVerts;

  /// <summary>
  /// Vertex indices still free for FindWorldVerts; refilled with every index once it runs empty.
  /// </summary>
  private List<int> vertsIndex = new List<int>();
  public GameObject[] units = new GameObject[0];

  public string saveKey;
  public string levelKey;
  private bool isLoadUnit;

  /// <summary>
  /// Copies of each unitFight entry's data value, used on the load path to match a loaded unit back
  /// to its entry.
  /// </summary>
  private int[] datasIndex;
  /// <summary>
  /// 1 once this group has been saved for the current level, 0 otherwise; LaunchCreate reads it
  /// from PlayerPrefs.
  /// </summary>
  private int saveData;
  private int unitsLength;

  private int frame;
  /// <summary>
  /// Update acts only on every third frame, so one unit is spawned or loaded per three frames.
  /// </summary>
  private int maxFrame = 3;
  private int walkMask;

  private int runCount;   //记录单位生成量
  private int fightCount;
  /// <summary>
  /// On the fresh path this same counter counts SaveUnitDone reports instead of loads.
  /// </summary>
  private int runSave;    //记录单位再加载量

  public bool IsCreate {
    get {
      if (saveData == 1) {
        return true;
      }
      return false;
    }
  }

  public int UnitCount {
    get {
      return count;
    }
  }

  /// <summary>
  /// Precondition: the object name contains '_', otherwise Substring gets length -1 and throws. For
  /// "3_Camp" the prefix "3" gives saveKey "hsmu3" and levelKey "hsmul3". The unit count is count
  /// plus one for a boss, so 15 becomes 16, and worldVerts should hold at least that many points.
  /// Update stays disabled until LaunchCreate.
  /// </summary>
  public void MeshUnitBaseData() {
    string name = gameObject.name;
    name = name.Substring(0, name.IndexOf('_'));
    saveKey = "hsmu" + name;
    levelKey = "hsmul" + name;

    number = count;
    if (isHavBoss) {
      number++;
    }
    if (worldVerts.Length < number) {
      Debug.LogError("worldVerts:" + transform.name);
    }
    GetComponent<MeshRenderer>().enabled = false;
    enabled = false;
  }

  public void MeshUnitShow() {
    GetComponent<MeshRenderer>().enabled = true;
  }

  public void SaveMeshUnit() {
    saveData = 1;
    PlayerPrefs.SetInt(saveKey, saveData);
  }

  /// <summary>
  /// ScreenMeshUnitIndex calls this in sequence with a running total, so each group gets the next
  /// block of ids; the returned number advances that total.
  /// </summary>
  public int MeshPrefabId(int data) {  //返回单位数量
    prefabId = data;
    return number;
  }

  /// <summary>
  /// With no save, the walkable mask is built from layers for fresh spawns. With a save, the
  /// unitFight data values are cached so DataIndex can match the loaded units.
  /// </summary>
  public void LaunchCreate() {
    saveData = PickUpSaveData();
    units = new GameObject[number];
    if (saveData == 0) {
      walkMask = Data.WalkableMaskFromNames(layers);
    } else {
      datasIndex = new int[unitFight.Length];
      for (int i = 0; i < datasIndex.Length; i++) {
        datasIndex[i] = unitFight[i].data;
      }
      isLoadUnit = true;
    }
    GetComponent<MeshRenderer>().enabled = false;
    enabled = true;
  }
  /// <summary>
  /// Fresh path: the first step spawns the boss when there is one, and later steps spawn regular
  /// units until runCount reaches number. Load path: each step loads unit runSave. Both paths end
  /// in FinishUnitTrigger, which disables this component.
  /// </summary>
  private void Update() {
    frame++;
    if (frame == maxFrame) {
      frame = 0;
      if (!isLoadUnit) {
        if (runCount < number) {
          if (runCount == 0) {
            if (isHavBoss) {
              SpawnBossUnit();
            } else {
              SpawnMeshUnit();
            }
          } else {
            SpawnMeshUnit();
          }
        } else {
          FinishUnitTrigger();
        }
      } else {
        if (runSave < number) {
          LoadMeshUnit(runSave);
        } else {
          FinishUnitTrigger();
        }
      }
    }
  }

  /// <summary>
  /// A level key holding another level's name means the stored flag belongs elsewhere, so the key
  /// is overwritten with the current level and the flag is reset to 0.
  /// </summary>
  private int PickUpSaveData() {
    int result = 0;  //0未加载  1已经加载
    if (PlayerPrefs.HasKey(levelKey) && PlayerPrefs.GetString(levelKey) == Application.loadedLevelName) {
      result = PlayerPrefs.GetInt(saveKey);
    } else {
      PlayerPrefs.SetString(levelKey, Application.loadedLevelName);
      PlayerPrefs.SetInt(saveKey, 0);
    }
    return result;
  }

  /// <summary>
  /// A random unitFight entry sets the type, level and scale. Scale is a percent added to the base
  /// size, so 20 gives 1.2 times. runCount advances even with no spawn points, so Update still
  /// reaches the finish step.
  /// </summary>
  private void SpawnMeshUnit() {
    if (worldVerts.Length > 0) {
      int angle = UnityEngine.Random.Range(0, 359);
      fightCount = UnityEngine.Random.Range(0, unitFight.Length);
      units[runCount] = Unit.UnitCreate(unitFight[fightCount].type, player, unitFight[fightCount].level, walkMask, angle, FindWorldVerts());
      units[runCount].transform.localScale *= 1 + unitFight[fightCount].scale * 0.01f;
      LaunchUnit(units[runCount], runCount);
      ScreenUnitFrame unitDorp = units[runCount].GetComponent<ScreenUnitFrame>();
      AddUnitDorpMono(unitDorp, fightCount);
      AssignUnitSkill(unitDorp, fightCount);
    }
    runCount++;
  }

  /// <summary>
  /// fightCount -1 marks the boss, which selects the boss drops and the boss skill; the boss also
  /// gets a copy of this object's RaceFightAdd.
  /// </summary>
  private void SpawnBossUnit() {
    if (worldVerts.Length > 0) {
      int angle = UnityEngine.Random.Range(0, 359);
      fightCount = -1;
      units[runCount] = Unit.UnitCreate(bossType, player, bossLevel, walkMask, angle, FindWorldVerts());
      units[runCount].transform.localScale *= 1 + bossScale * 0.01f;
      LaunchAdd(units[runCount]);
      LaunchUnit(units[runCount], runCount);
      ScreenUnitFrame unitDorp = units[runCount].GetComponent<ScreenUnitFrame>();
      AddUnitDorpMono(unitDorp, -1);
      AssignUnitSkill(unitDorp, -1);
    }
    runCount++;
  }

  /// <summary>
  /// The save component receives the unit's slot index and this object, which it later messages
  /// with SaveUnitDone.
  /// </summary>
  private void LaunchUnit(GameObject unit, int index) {
    ScreenMeshUnitSave unitSave = unit.AddComponent<ScreenMeshUnitSave>();
    unitSave.SaveBaseData(Data.screenInfo.UnitCreateSave(unit), prefabId, index, number, gameObject);

    CreateUnitTrigger(unit.AddComponent<Action_LaunchAI>());
  }

  /// <summary>
  /// Acts only when this object has a RaceFightAdd: it is copied onto the unit, and the unit's
  /// fight data is rebuilt with it.
  /// </summary>
  private void LaunchAdd(GameObject unit) {
    RaceFightAdd race = GetComponent<RaceFightAdd>();
    if (race) {
      Data.CopyComponent<RaceFightAdd>(unit, race);
      unit.GetComponent<State>().AutoFightData();
    }
  }

  /// <summary>
  /// Loads the unit stored under id prefabId plus data. A missing unit is skipped but still
  /// counted. A dataId found in unitFight restores that entry's scale, drops and skill; a dataId
  /// that is not found (-1) is treated as the boss. Destructible units get a fresh spawn point,
  /// which ScreenMeshUnitLoad applies later.
  /// </summary>
  private void LoadMeshUnit(int data) {
    units[runSave] = Data.screenInfo.LoadMeshUnit(prefabId + data);
    if (units[runSave]) {
      int index = DataIndex(units[runSave].GetComponent<State>().dataId);  //查找战斗数据
      if (index != -1) {
        units[runSave].transform.localScale *= 1 + unitFight[index].scale * 0.01f;
      } else {
        units[runSave].transform.localScale *= 1 + bossScale * 0.01f;
        LaunchAdd(units[runSave]);
      }
      ScreenUnitFrame unitDorp = units[runSave].GetComponent<ScreenUnitFrame>();
      AddUnitDorpMono(unitDorp, index);
      AssignUnitSkill(unitDorp, index);

      ScreenMeshUnitLoad unitLoad = units[runSave].AddComponent<ScreenMeshUnitLoad>();
      CreateUnitTrigger(unitLoad);

      UnitSpace.UnitType unitType = units[runSave].GetComponent<State>().unitType;
      switch (unitType) {
        case UnitSpace.UnitType.unit:
          break;
        case UnitSpace.UnitType.building:
          break;
        case UnitSpace.UnitType.destruct:
          unitLoad.Birth = FindWorldVerts();
          break;
      }
    }
    runSave++;
  }

  //单位是否在战斗数据里啊
  private int DataIndex(int data) {
    // The first match wins when two entries share a data value.
    for (int i = 0; i < datasIndex.Length; i++) {
      if (datasIndex[i] == data) {
        return i;
      }
    }
    return -1;
  }
  private void VertsIndex() {
    int[] intTemp = new int[worldVerts.Length];
    for (int i = 0; i < worldVerts.Length; i++) {
      intTemp[i] = i;
    }
    vertsIndex = intTemp.ToList();
  }

  //单位出生点
  private Vector3 FindWorldVerts() {
    // Draws points without repeats: each call removes a random remaining index, and the pool
    // refills only after all points are used. So with 16 points and 16 units, each point is used
    // once.
    if (vertsIndex.Count == 0) {
      VertsIndex();
    }
    int runTemp = UnityEngine.Random.Range(0, vertsIndex.Count);
    Vector3 result = worldVerts[vertsIndex[runTemp]];
    vertsIndex.RemoveAt(runTemp);
    return result;
  }

  //某个单位掉落物
  private void AddUnitDorpMono(ScreenUnitFrame mono, int index) {
    // Index -1 means the boss.
    if (index == -1) {
      mono.DorpBaseData(itemBoss, weaponBoss, bossItem, bossWeapon);
    } else {
      mono.DorpBaseData(itemMono, weaponMono, unitFight[index].item, unitFight[index].weapon);
    }
  }

  //分派给单位的技能
  private void AssignUnitSkill(ScreenUnitFrame mono, int index) {
    ScreenMeshUnitSkill skill = GetComponent<ScreenMeshUnitSkill>(); //上一级
    if (!skill) { return; }
    // The boss gets bossSkill only when isBossSkill is set. A regular unit gets the fightSkill at
    // its unitFight index only when isUnitSkill is set, so fightSkill must be at least as long as
    // unitFight.
    if (index == -1 && skill.isBossSkill) {
      mono.SkillBaseData(skill.bossSkill);
    } else {
      if (index != -1 && skill.isUnitSkill) {
        mono.SkillBaseData(skill.fightSkill[index]);
      }
    }
  }

  /// <summary>
  /// Each unit's ScreenMeshUnitSave calls this by message. When all number units have reported, a
  /// configured save event is sent; otherwise the group is marked saved directly.
  /// </summary>
  private void SaveUnitDone() {
    runSave++;
    if (runSave == number) {
      if (isTrigger && saveEvent.Length >= 4) {
        SaveUnitTrigger();
      } else {
        SaveMeshUnit();
      }
    }
  }

  //emit source create
  private void CreateUnitTrigger(ScreenMeshUnitLoad unitLoad) {
    // A create event needs isTrigger and a name of at least five characters. It is sent to source,
    // or to this object when source is not set.
    if (!isTrigger || createEvent.Length < 5) { return; }
    if (source) {
      unitLoad.CreateTrigger(source, createEvent);
    } else {
      unitLoad.CreateTrigger(gameObject, createEvent);
    }
  }
  private void CreateUnitTrigger(Action_LaunchAI mono) {
    if (!isTrigger || createEvent.Length < 5) { return; }
    if (source) {
      mono.OnLaunchBegin(source, createEvent);
    } else {
      mono.OnLaunchBegin(gameObject, createEvent);
    }
  }
  //emit source finish
  private void FinishUnitTrigger() {
    // The component is disabled first, so the finish step runs once even when no event is sent.
    // The message is the event name plus "Trigger", so "Alpha" becomes "AlphaTrigger".
    enabled = false;
    if (!isTrigger || finishEvent.Length < 5) { return; }
    if (source) {
      source.SendMessage(finishEvent + "Trigger");
    } else {
      gameObject.SendMessage(finishEvent + "Trigger");
    }
  }

  //save start
  private void SaveUnitTrigger() {
    // A save event needs only four characters, where create and finish events need five.
    if (!isTrigger || saveEvent.Length < 4) { return; }
    if (source) {
      source.SendMessage(saveEvent + "Trigger");
    } else {
      gameObject.SendMessage(saveEvent + "Trigger");
    }
  }

  /// <summary>
  /// Keeps only the points that a NavMesh ray from this object's position reaches unblocked
  /// (Raycast returns false), taking the height from the ray's end. Blocked points are dropped, so
  /// worldVerts may shrink.
  /// </summary>
  public void ManagerWorldVerts() {
    List<Vector3> vertsTemp = new List<Vector3>();
    for (int i = 0; i < worldVerts.Length; i++) {
      NavMeshHit hit = new NavMeshHit();
      if (!NavMesh.Raycast(transform.position, worldVerts[i], out hit, -1)) {
        vertsTemp.Add(new Vector3(worldVerts[i].x, hit.position.y, worldVerts[i].z));
      }
    }
    Vector3[] arratTemp = new Vector3[vertsTemp.Count];
    vertsTemp.CopyTo(arratTemp);
    worldVerts = arratTemp;
  }

  /// <summary>
  /// Casts down from 50 units above onto the ground layer set by layer, lifts this object 0.1 above
  /// the hit, then bakes the mesh vertices into world space. If nothing is hit, worldVerts is left
  /// as it was and null is returned.
  /// </summary>
  public GameObject MeshVertsToWorld() {
    GameObject meshGround = null;
    RaycastHit hit;
    LayerMask groundMask = 1 << layer;
    Vector3 position = transform.position;
    if (UnityEngine.Physics.Raycast(position + Vector3.up * 50, -Vector3.up, out hit, float.PositiveInfinity, groundMask)) {
      meshGround = hit.collider.gameObject;
      transform.position = new Vector3(position.x, hit.point.y + 0.1f, position.z);
      Vector3[] vert = GetComponent<MeshFilter>().sharedMesh.vertices;
      Matrix4x4 local = transform.localToWorldMatrix;
      worldVerts = new Vector3[vert.Length];
      for (int i = 0; i < vert.Length; i++) {
        worldVerts[i] = local.MultiplyPoint3x4(vert[i]);
      }
    }
    return meshGround;
  }
}
