using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using UnityEngine;
using UnitSpace;

/// <summary>
/// The global registry: the scene's scripts write themselves here in Awake/Start and every other
/// script reads them back. It also holds the rule constants and the shared helpers (yard
/// conversion, spawn points, ground height) and the readers of the text tables under Resources.
/// </summary>
public static class Data
{
    #region 场景对象 (set by the scene's scripts)
    public static GameObject GameBase;
    public static GameObject ScreenBase;
    public static GameObject gameUI;
    public static GameObject prefabs;
    public static GameObject localPlayer;
    public static GameObject ctrlTarget;
    public static GameObject loadingUI;
    // Nothing in the scripts creates it; the pick-up AIs only destroy it when it is there.
    public static GameObject clickPoint;
    public static Transform levelBase;
    public static Transform levelScript;
    public static ScreenInfo screenInfo;
    public static ScreenUnitType screenUnit;
    public static GameObject[] unitType;
    public static ScreenGoods goods;
    public static ScreenDorpItem dorpItem;
    public static ScreenDorpWeapon dorpWeapon;
    public static ScreenHeroUp heroUp;
    public static ScreenHeroDevote heroDevote;
    public static ScreenEquipOracle equipOracle;
    public static ScreenUnitAbility unitAbility;
    public static ScreenHoldManage holdManage;
    public static ScreenHoldHit holdHit;
    public static ScreenSearchShow searchShow;
    public static ScreenMeshUnitStart meshStart;
    public static ScreenStoryInfo storyInfo;
    public static ScreenMemoryClear memoryClear;
    public static RaceFight raceFight;
    public static PlayerCtrl playerCtrl;
    public static CameraCtrl cameraCtrl;
    public static ModelManage modelManage;
    public static ArmatureManager modelManager;
    public static AudioManage audioManage;
    public static PrefabSkillType skillType;
    public static Camera globalCam;
    public static Camera holdCam;
    public static AudioListener listener;
    public static Vector3 movePoint;
    public static int pathLayer;

    private static UIMeshManage uiMeshManage;
    /// <summary>
    /// The UI manager on the shared UI root (screen/游戏界面, Data.gameUI); no script registers
    /// it, so it is looked up there and kept until it is destroyed.
    /// </summary>
    public static UIMeshManage meshManage
    {
        get
        {
            if (!uiMeshManage && gameUI)
            {
                uiMeshManage = gameUI.GetComponentInChildren<UIMeshManage>();
            }
            return uiMeshManage;
        }
    }
    /// <summary>
    /// The TouchMark that GameResource adds to GameBase.
    /// </summary>
    public static TouchMark touchMark
    {
        get { return GameBase ? GameBase.GetComponent<TouchMark>() : null; }
    }
    /// <summary>
    /// The BloorCamera under the main camera that carries CameraCtrl.
    /// </summary>
    public static BloorCamera bloorCamera
    {
        get { return cameraCtrl ? cameraCtrl.GetComponentInChildren<BloorCamera>() : null; }
    }
    /// <summary>
    /// The camera of the map panel that is open: the hold (station) map while its camera is on,
    /// otherwise the world map.
    /// </summary>
    public static Camera miniCam
    {
        get
        {
            if (holdCam && holdCam.enabled)
            {
                return holdCam;
            }
            return globalCam;
        }
    }
    /// <summary>
    /// Where a hero goes back to when another one takes control, one point per save slot. A save
    /// slot is one per career (a career can hold only one hero); each slot's point stands beside
    /// the level's "birthLoc" point, 2 apart, away from the hero that a creation puts on the point
    /// itself.
    /// </summary>
    public static Vector3[] heroPoints
    {
        get
        {
            Vector3[] points = new Vector3[Enum.GetValues(typeof(Career)).Length];
            Transform birth = levelScript ? levelScript.Find("birthLoc") : null;
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = (birth ? birth.position : Vector3.zero) + Vector3.right * 2 * (i + 1);
            }
            return points;
        }
    }
    #endregion

    #region 共用资源 (set by GameResource)
    public static UnityEngine.Object W3DText;
    public static GameObject moveMark;
    public static GameObject mark_miniMap;
    public static GameObject mark_global;
    public static GameObject mark_arrow;
    public static AudioClip atkDefault;
    public static string miss;
    public static string knock;
    public static string immune;
    public static string atkMiss;
    public static Sprite consumeHP;
    public static Sprite consumeAP;
    public static Sprite consumeMP;
    public static Sprite label;
    public static Sprite coolInfo;
    public static Sprite circleInfo;
    public static Sprite passivity;
    public static Sprite nullInfo;
    public static Sprite onspell;
    public static Sprite levelon;
    public static Sprite levelno;
    public static Sprite levelup;
    public static Sprite buff;
    public static Sprite debuff;
    public static Sprite skillIcon;
    public static Material skillGray;
    // Index of "soul" among the PropertyType names, set by GameResource.
    public static int soulStart;
    #endregion

    #region 状态标记 (flags)
    public static bool isOnLoading;
    public static bool ON_MAIN_GUI;
    public static bool ON_STRETCH;
    public static bool stopCtrl;
    public static bool isLeveling;
    public static bool isReadLoad;
    // Settings; UIMeshSet reads the saved ones when it starts. Sounds are on by default, as in
    // UIMeshSet's defaults.
    public static bool isMainSound = true;
    public static bool isBackSound = true;
    public static bool isAtkSound = true;
    public static bool isSkillSound = true;
    public static bool isSpellAtk;
    public static bool isChectUnit;
    public static float atkSoundSize = 1f;
    public static float skillSoundSize = 1f;
    // The level named by LoadingLevel, which the "load" scene then loads.
    public static string loadName;
    // Holds the start stamp of a load until ScreenStart turns it into the elapsed time.
    public static float loadTime;
    // Cycles 0..7 over the deaths (Action_Death).
    public static int deathKey;
    #endregion

    #region 规则常量 (rule values)
    // PlayerPrefs key of the last level played.
    public static string levelSave = "levelSave";
    // The level where the player's heroes are selected and changed; the first game level
    // (scene index 2, whose default data folder is levelData/level2).
    public static string levelStart = "level2";
    // Folder of the text tables: Resources/xmlFile/language/<language>.
    public static string language = "English";
    // Names of the hold (station) buff prefabs under Resources/holdBuff, one buff per main stat.
    public static string[] holdBuffs = new string[] { "atk", "def", "atkSpd", "movSpd" };
    // NavMesh layers that units walk on outside a boss fight.
    public static string[] walkable = new string[] { "Default" };

    // Reward = base + (level+1)*level/2 * level data + (level-2) * fixed data (Unit.cs); a hero's
    // base is five units'.
    public static int xpUnit = 20;
    public static int xpHero = 100;
    public static int xpLevelData = 5;
    public static int xpFixedData = 5;
    public static int goldUnit = 10;
    public static int goldHero = 50;
    public static int goldLevelData = 2;
    public static int goldFixedData = 2;
    public static int devoteUnit = 1;
    public static int devoteHero = 5;
    public static int devoteLevelData = 1;
    public static int devoteFixedData = 1;
    // Radius (world units) of the sphere that shares a dead unit's experience: 1000 yards.
    public static float xpRadius = 10f;

    // Attack speed: atkSpdSize is a percent, 100 being normal; one attack takes
    // atkSpdBase / (atkSpdSize / 100) seconds: one attack a second at 100%, and the percent is
    // kept between 20 and 500.
    public static float atkSpdBase = 1f;
    public static float atkSpdMin = 20f;
    public static float atkSpdMax = 500f;
    // Computer units re-path once every DATA_PRECSION + 1 steps.
    public static int DATA_PRECSION = 5;
    // Yards beyond the attack range that a chase or a patrol keeps following.
    public static float FOLLOW_UP_RANGE = 500f;
    // Yards within which an item, weapon or part is picked up.
    public static float PUCK_UP_RANGE = 150f;

    // Stat gained per soul-core point (SoulCore).
    public static float pHP = 20f;
    public static float pHPRestore = 0.05f;
    public static float pAtk = 1f;
    public static float pAtkSpd = 1f;
    public static float pAPRestore = 0.05f;
    public static float pHP2 = 10f;
    public static float pdef = 0.2f;
    public static float pmag = 0.1f;
    public static float pMP = 15f;
    public static float pMPRestore = 0.05f;
    public static float pImmuneDam = 0.1f;
    public static float pMovSpd = 0.5f;
    public static float pReduceCD = 0.1f;
    public static float pSkillDam = 0.5f;
    // Highest hero level; SoulCore keeps it at 1 or more.
    public static int maxlevel = 25;
    // Part slots of a hero, one a PropertyType (PartsOnGrid fills one a property name).
    public static int partGrid = Enum.GetNames(typeof(PropertyType)).Length;

    // Camera distance limits of the pinch zoom around CameraCtrl's default of 13.
    public static float camMinHeight = 8f;
    public static float camMaxHeight = 20f;
    // Ground distance past which a radar mark shows as an arrow (CustomArrow: "raderShow 50").
    public static float raderShow = 50f;
    // Height of the map marks above their unit, seen by the top-down map cameras.
    public static int MAP_GLOBAL_HIGH = 20;
    // Map mark size per map size unit (AgentPath: "10 * 0.1").
    public static float MAP_SIZE_PARMS = 0.1f;
    #endregion

    #region 距离换算 (yards)
    /// <summary>
    /// Ranges and distances in the data are in yards; 100 yards make one world unit.
    /// </summary>
    public static float YardToRange(float yard)
    {
        return yard * 0.01f;
    }
    /// <summary>
    /// The same scale as YardToRange, for the forward and sideways moves of Unit.
    /// </summary>
    public static float YardToMeter(float yard)
    {
        return YardToRange(yard);
    }
    /// <summary>
    /// Damage range in yards to the world distance that AI_Attack compares with.
    /// </summary>
    public static float DamageRange(float range)
    {
        return YardToRange(range);
    }
    /// <summary>
    /// Move speed in yards a second to the agent's world speed.
    /// </summary>
    public static float MoveSpeed(float speed)
    {
        return YardToRange(speed);
    }
    /// <summary>
    /// Scale of a map mark for this level's map.
    /// </summary>
    public static float MinimapScale()
    {
        return screenInfo.mapSize * MAP_SIZE_PARMS;
    }
    #endregion

    #region 地面坐标 (ground points)
    /// <summary>
    /// Height of the ground ("Path" layer) under x/z, casting down from high above; -404 when no
    /// ground is under the point.
    /// </summary>
    public static float TerrainHeight(Vector3 point)
    {
        return TerrainHeight(new Vector2(point.x, point.z));
    }
    /// <summary>
    /// Here point.y stands for world z.
    /// </summary>
    public static float TerrainHeight(Vector2 point)
    {
        RaycastHit hit;
        Vector3 high = new Vector3(point.x, 1000f, point.y);
        if (Physics.Raycast(high, -Vector3.up, out hit, float.PositiveInfinity, 1 << LayerMask.NameToLayer("Path")))
        {
            return hit.point.y;
        }
        return -404f;
    }
    /// <summary>
    /// The point put on the ground; with no ground under it the point is kept.
    /// </summary>
    public static Vector3 TerrainLocation(Vector3 point)
    {
        float y = TerrainHeight(point);
        if (y == -404f)
        {
            return point;
        }
        return new Vector3(point.x, y, point.z);
    }
    /// <summary>
    /// Here point.y stands for world z; with no ground under it the height is 0.
    /// </summary>
    public static Vector3 TerrainLocation(Vector2 point)
    {
        return TerrainLocation(new Vector3(point.x, 0, point.y));
    }
    /// <summary>
    /// Whether the point is inside the main camera's view.
    /// </summary>
    public static bool IsOnScreen(Vector3 point)
    {
        Camera cam = Camera.main;
        if (!cam)
        {
            return false;
        }
        Vector3 screen = cam.WorldToScreenPoint(point);
        return screen.z > 0 && screen.x >= 0 && screen.x <= Screen.width && screen.y >= 0 && screen.y <= Screen.height;
    }
    /// <summary>
    /// The point range yards ahead of the unit, on the ground.
    /// </summary>
    public static Vector3 UnitForwardPoint(GameObject unit, float range)
    {
        return Unit.TransformForwardDistance(unit, range);
    }
    /// <summary>
    /// Where a summon asked for at the spell point is put: the spell point on the ground, or the
    /// caster's own point when there is no ground under the spell point.
    /// </summary>
    public static Vector3 ApplyForPoint(Vector3 origin, Vector3 point)
    {
        float y = TerrainHeight(point);
        if (y == -404f)
        {
            return origin;
        }
        return new Vector3(point.x, y, point.z);
    }
    /// <summary>
    /// count free ground points around centre, nearest first, from the drop points.
    /// </summary>
    public static Vector3[] ApplyForPoints(Vector3 centre, float radius, int count)
    {
        return ApplyForPoints(centre, radius, count, DataCount.dorpPoints);
    }
    /// <summary>
    /// count points of the pattern (yard offsets) around centre that have ground and no unit within
    /// radius (world units); when the place is crowded, centre stands for the points missing (the
    /// callers take count points).
    /// </summary>
    public static Vector3[] ApplyForPoints(Vector3 centre, float radius, int count, Vector2[] points)
    {
        List<Vector3> list = new List<Vector3>();
        int unitLayer = 1 << LayerMask.NameToLayer("Unit");
        for (int i = 0; i < points.Length && list.Count < count; i++)
        {
            Vector3 point = centre + new Vector3(YardToRange(points[i].x), 0, YardToRange(points[i].y));
            float y = TerrainHeight(point);
            if (y == -404f)
            {
                continue;
            }
            point.y = y;
            if (Physics.OverlapSphere(point, radius, unitLayer).Length > 0)
            {
                continue;
            }
            list.Add(point);
        }
        while (list.Count < count)
        {
            list.Add(centre);
        }
        return list.ToArray();
    }
    /// <summary>
    /// A random point of the pattern (yard offsets) around centre, on the ground; centre itself
    /// when there is no point or no ground.
    /// </summary>
    public static Vector3 ApplyRangeRandomPoint(Vector3 centre, Vector2[] points)
    {
        if (points.Length == 0)
        {
            return centre;
        }
        Vector2 offset = points[UnityEngine.Random.Range(0, points.Length)];
        Vector3 point = centre + new Vector3(YardToRange(offset.x), 0, YardToRange(offset.y));
        float y = TerrainHeight(point);
        if (y == -404f)
        {
            return centre;
        }
        return new Vector3(point.x, y, point.z);
    }
    /// <summary>
    /// As above, keeping only the points within radius yards of centre.
    /// </summary>
    public static Vector3 ApplyRangeRandomPoint(Vector3 centre, float radius, Vector2[] points)
    {
        Vector2[] inRange = Array.FindAll(points, p => p.magnitude <= radius);
        return ApplyRangeRandomPoint(centre, inRange);
    }
    /// <summary>
    /// The drop points of GameResource: a 10x10 grid 50 yards apart around zero.
    /// </summary>
    public static Vector2[] SpawnPoint()
    {
        return SpawnPoints10X10(50f, 250f);
    }
    /// <summary>
    /// A 10x10 grid of yard offsets step apart, centred on zero, keeping those within radius.
    /// Example: step 100 and radius 500 give the points at ±50, ±150 ... ±450 inside the circle.
    /// </summary>
    public static Vector2[] SpawnPoints10X10(float step, float radius)
    {
        List<Vector2> list = new List<Vector2>();
        for (int x = 0; x < 10; x++)
        {
            for (int y = 0; y < 10; y++)
            {
                Vector2 point = new Vector2((x - 4.5f) * step, (y - 4.5f) * step);
                if (point.magnitude <= radius)
                {
                    list.Add(point);
                }
            }
        }
        return list.ToArray();
    }
    /// <summary>
    /// The points ordered by their distance to centre, nearest first.
    /// </summary>
    public static Vector2[] SpawnPointsSort(Vector2[] points, Vector2 centre)
    {
        Vector2[] sorted = (Vector2[])points.Clone();
        float[] distances = new float[sorted.Length];
        for (int i = 0; i < sorted.Length; i++)
        {
            distances[i] = Vector2.Distance(sorted[i], centre);
        }
        Array.Sort(distances, sorted);
        return sorted;
    }
    /// <summary>
    /// The whole 10x10 grid step yards apart, nearest to the centre first.
    /// </summary>
    public static Vector2[] SpawnPointsSort10X10(float step)
    {
        return SpawnPointsSort(SpawnPoints10X10(step, step * 10), Vector2.zero);
    }
    /// <summary>
    /// One ground point for each of count drops around the position, from the drop points.
    /// </summary>
    public static Vector3[] ItemDorpPoint(int count, Vector3 position)
    {
        Vector3[] points = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            Vector2 offset = DataCount.dorpPoints[i % DataCount.dorpPoints.Length];
            points[i] = TerrainLocation(position + new Vector3(YardToRange(offset.x), 0, YardToRange(offset.y)));
        }
        return points;
    }
    #endregion

    #region 随机 (random picks)
    /// <summary>
    /// The sum of count dice of sides faces each; 0 dice give 0.
    /// </summary>
    public static int DiceCountRandom(int count, int sides)
    {
        int sum = 0;
        for (int i = 0; i < count; i++)
        {
            sum += UnityEngine.Random.Range(1, sides + 1);
        }
        return sum;
    }
    /// <summary>
    /// count picks from the list, each one at random.
    /// </summary>
    public static int[] RandomInt(int count, int[] list)
    {
        int[] picks = new int[Math.Max(count, 0)];
        for (int i = 0; i < picks.Length; i++)
        {
            picks[i] = list[UnityEngine.Random.Range(0, list.Length)];
        }
        return picks;
    }
    /// <summary>
    /// An index picked at random, weighted by the priorities: {1, 3} picks 1 three times as often
    /// as 0. All zero picks 0.
    /// </summary>
    public static int IntPriority(int[] priority)
    {
        int total = 0;
        foreach (int p in priority)
        {
            total += p;
        }
        if (total <= 0)
        {
            return 0;
        }
        int roll = UnityEngine.Random.Range(0, total);
        for (int i = 0; i < priority.Length; i++)
        {
            roll -= priority[i];
            if (roll < 0)
            {
                return i;
            }
        }
        return priority.Length - 1;
    }
    #endregion

    #region 通用工具 (helpers)
    /// <summary>
    /// The two arrays one after the other.
    /// </summary>
    public static T[] ArrayMerge<T>(T[] first, T[] second)
    {
        T[] merged = new T[first.Length + second.Length];
        first.CopyTo(merged, 0);
        second.CopyTo(merged, first.Length);
        return merged;
    }
    /// <summary>
    /// Adds a component of the original's type to target and copies the original's field values
    /// into it (the fields of the script's own classes; the engine's object fields stay the new
    /// object's).
    /// </summary>
    public static T CopyComponent<T>(GameObject target, T original) where T : Component
    {
        Type type = original.GetType();
        Component copy = target.AddComponent(type);
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
        {
            FieldInfo[] fields = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (FieldInfo field in fields)
            {
                field.SetValue(copy, field.GetValue(original));
            }
        }
        return copy as T;
    }
    /// <summary>
    /// The mask of the named layers, e.g. for a camera's cullingMask.
    /// </summary>
    public static int NamesToLayerInt(string[] names)
    {
        int mask = 0;
        foreach (string name in names)
        {
            int layer = LayerMask.NameToLayer(name);
            if (layer >= 0)
            {
                mask |= 1 << layer;
            }
        }
        return mask;
    }
    /// <summary>
    /// The NavMesh walkable mask of the named NavMesh layers.
    /// </summary>
    public static int WalkableMaskFromNames(string[] names)
    {
        int mask = 0;
        foreach (string name in names)
        {
            int layer = NavMesh.GetNavMeshLayerFromName(name);
            if (layer >= 0)
            {
                mask |= 1 << layer;
            }
        }
        return mask;
    }
    /// <summary>
    /// Floating text over a unit: the W3DText prefab at point, pushed by force, removed when it
    /// falls below height.
    /// </summary>
    public static void CreateFloat3DText(string text, Vector3 point, Vector3 force, Color color, float size, float height)
    {
        GameObject floatText = (GameObject)UnityEngine.Object.Instantiate(W3DText, point, Quaternion.identity);
        floatText.transform.parent = levelBase;
        Float3DText float3D = floatText.GetComponent<Float3DText>();
        if (!float3D)
        {
            float3D = floatText.AddComponent<Float3DText>();
        }
        float3D.Init3DFloat(text, force, color, size, height);
    }
    /// <summary>
    /// Shows the move mark at the clicked ground point, restarting it.
    /// </summary>
    public static void CreateMoveMark(Vector3 point)
    {
        moveMark.SetActive(false);
        moveMark.transform.position = point;
        moveMark.SetActive(true);
    }
    /// <summary>
    /// Opens the game UI on the new hero once it is created.
    /// </summary>
    public static void OpenUIMesh(GameObject player)
    {
        meshManage.OpenInterface(player);
        // The settings as saved (their defaults on the first start), now that the UI shows a
        // friend for the auto attack setting.
        meshManage.meshSeco.meshSet.StartGameSet();
    }
    /// <summary>
    /// Starts loading a level: remembers its name for the "load" scene and puts up the loading
    /// overlay, whose fade then loads that scene. The overlay outlives the loads until the level
    /// starts and fades it out (GameManage); until the "load" scene starts, the objects that go
    /// are being unloaded (isReadLoad).
    /// </summary>
    public static void LoadingLevel(string name)
    {
        loadName = name;
        isReadLoad = true;
        GameObject overlay = new GameObject("LoadingImage");
        GUITexture texture = overlay.AddComponent<GUITexture>();
        texture.color = Color.black;
        overlay.AddComponent<LoadingImage>();
        UnityEngine.Object.DontDestroyOnLoad(overlay);
    }
    #endregion

    #region 文本读取 (text tables under Resources/xmlFile)
    /// <summary>
    /// The text of key in the UI text group (xmlFile/language/language/UIText); "404" when the
    /// group or the key is missing.
    /// </summary>
    public static string LoadUIText(string group, string key)
    {
        return LoadNodeInfo(LoadUITextNode(group), key);
    }
    /// <summary>
    /// The entries of one UI text group; an empty list when the group is missing.
    /// </summary>
    public static XmlNodeList LoadUITextNode(string group)
    {
        XmlDocument xmlDoc = LoadPathXml("xmlFile/language/" + language + "/UIText");
        XmlNode node = xmlDoc.DocumentElement == null ? null : xmlDoc.DocumentElement.SelectSingleNode(group);
        if (node == null)
        {
            return xmlDoc.CreateElement(group).ChildNodes;
        }
        return node.ChildNodes;
    }
    /// <summary>
    /// The text of the entry named key among nodes; "404" when there is none.
    /// </summary>
    public static string LoadNodeInfo(XmlNodeList nodes, string key)
    {
        if (nodes != null)
        {
            foreach (XmlNode node in nodes)
            {
                if (node is XmlElement && node.Name == key)
                {
                    return node.InnerText;
                }
            }
        }
        return "404";
    }
    /// <summary>
    /// A skill's name: entry id of the group fileName in xmlFile/language/language/SkillName;
    /// "404" when missing.
    /// </summary>
    public static string LoadSkillName(string fileName, string id)
    {
        return LoadNameAttribute("SkillName", fileName, id, "name");
    }
    /// <summary>
    /// A skill's description: its describe template with {n} replaced by parms[n], each followed
    /// by the skill addition of key n when there is one ("+12(Force x0.5)"), and closed by a line
    /// break. An unknown skill gives "404".
    /// </summary>
    public static string CommonDescribe(SkillInfo skillInfo, SkillAddition addition, string[] parms, string fileName, string id)
    {
        string describe = LoadNameAttribute("SkillName", fileName, id, "describe");
        if (describe == "404")
        {
            return describe;
        }
        State state = skillInfo && skillInfo.owner ? skillInfo.owner.GetComponent<State>() : null;
        for (int i = 0; i < parms.Length; i++)
        {
            string value = parms[i] ?? string.Empty;
            if (addition && state && addition.addition != null && Array.Exists(addition.addition, a => a.keyLoc == i))
            {
                value += addition.AddInfo(state, i) + "(" + addition.Formula + ")";
            }
            describe = describe.Replace("{" + i + "}", value);
        }
        return describe + "|p";
    }
    /// <summary>
    /// An item's name from xmlFile/language/language/ItemName; "404" when missing.
    /// </summary>
    public static string LoadItemName(string id)
    {
        return LoadNameAttribute("ItemName", "item", id, "name");
    }
    /// <summary>
    /// A weapon's name from the group of its weapon type (or "custom") in
    /// xmlFile/language/language/WeaponName; "404" when missing.
    /// </summary>
    public static string LoadWeaponName(string group, string id)
    {
        return LoadNameAttribute("WeaponName", group, id, "name");
    }
    /// <summary>
    /// A unit's name from this level's name table (ScreenHashtable.unitsName); "404" when missing.
    /// </summary>
    public static string LevelUnitName(string id)
    {
        return HashtableName(ScreenBase ? ScreenBase.GetComponent<ScreenHashtable>().unitsName : null, id);
    }
    /// <summary>
    /// A unit's name from the shared name table (ScreenHashtable.basesName); "404" when missing.
    /// </summary>
    public static string BaseUnitName(string id)
    {
        return HashtableName(ScreenBase ? ScreenBase.GetComponent<ScreenHashtable>().basesName : null, id);
    }
    /// <summary>
    /// A level's text (describe, win, lost) from levelData/level/language/LevelInfo; "404" when
    /// missing.
    /// </summary>
    public static string LoadLevelInfo(string level, string key)
    {
        XmlDocument xmlDoc = LoadPathXml("levelData/" + level + "/" + language + "/LevelInfo");
        if (xmlDoc.DocumentElement == null)
        {
            return "404";
        }
        return LoadNodeInfo(xmlDoc.DocumentElement.ChildNodes, key);
    }
    /// <summary>
    /// The text of child node of the entry id in xmlFile/language/language/fileName (e.g. a
    /// hero's name or story in HeroStory); "404" when missing.
    /// </summary>
    public static string LoadXmlPathNode(string fileName, string id, string node)
    {
        XmlElement element = FindById(LoadPathXml("xmlFile/language/" + language + "/" + fileName).DocumentElement, id);
        if (element == null)
        {
            return "404";
        }
        return LoadNodeInfo(element.ChildNodes, node);
    }
    /// <summary>
    /// The child nodes of hero id in xmlFile/HeroCore (career, model, weapon, the grids ...); an
    /// empty list when the hero is missing.
    /// </summary>
    public static XmlNodeList LoadHeroCore(string id)
    {
        XmlDocument xmlDoc = LoadPathXml("xmlFile/HeroCore");
        XmlElement element = FindById(xmlDoc.DocumentElement, id);
        if (element == null)
        {
            return xmlDoc.CreateElement("X").ChildNodes;
        }
        return element.ChildNodes;
    }
    /// <summary>
    /// The bone parts of model id from xmlFile/PartsBoneData: its i-th part element holds the part
    /// id of bone i (PartType i), as in the saved bones of SaveHero. An empty array when the model
    /// is missing.
    /// </summary>
    public static PartsModel[] LoadPartsBoneDataXml(int id)
    {
        XmlElement element = FindById(LoadPathXml("xmlFile/PartsBoneData").DocumentElement, id.ToString());
        if (element == null)
        {
            return new PartsModel[0];
        }
        XmlNodeList parts = element.GetElementsByTagName("part");
        PartsModel[] partsModel = new PartsModel[parts.Count];
        for (int i = 0; i < parts.Count; i++)
        {
            partsModel[i] = new PartsModel();
            partsModel[i].boneType = (PartType)i;
            partsModel[i].partId = int.Parse(parts[i].InnerText);
            partsModel[i].saveKey = string.Empty;
        }
        return partsModel;
    }

    /// <summary>
    /// The attribute of entry id in the group of xmlFile/language/language/fileName; "404" when
    /// missing.
    /// </summary>
    static string LoadNameAttribute(string fileName, string group, string id, string attribute)
    {
        XmlDocument xmlDoc = LoadPathXml("xmlFile/language/" + language + "/" + fileName);
        if (xmlDoc.DocumentElement == null)
        {
            return "404";
        }
        XmlElement element = FindById(xmlDoc.DocumentElement.SelectSingleNode(group), id);
        if (element == null || !element.HasAttribute(attribute))
        {
            return "404";
        }
        return element.GetAttribute(attribute);
    }

    static XmlElement FindById(XmlNode parent, string id)
    {
        if (parent == null)
        {
            return null;
        }
        foreach (XmlNode node in parent.ChildNodes)
        {
            XmlElement element = node as XmlElement;
            if (element != null && element.GetAttribute("id") == id)
            {
                return element;
            }
        }
        return null;
    }

    static string HashtableName(Hashtable names, string id)
    {
        if (names == null || !names.ContainsKey(id))
        {
            return "404";
        }
        return (string)names[id];
    }

    /// <summary>
    /// An empty document when the asset is missing, as the other readers do.
    /// </summary>
    static XmlDocument LoadPathXml(string path)
    {
        XmlDocument doc = new XmlDocument();
        TextAsset textAsset = Resources.Load(path) as TextAsset;
        if (textAsset)
        {
            MemoryStream stream = new MemoryStream(textAsset.bytes);
            XmlReader xmlReader = XmlReader.Create(stream);
            doc.Load(xmlReader);
        }
        return doc;
    }
    #endregion
}
