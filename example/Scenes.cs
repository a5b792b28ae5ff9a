// The scenes' objects: what the boot scene, the "load" scene and a level scene hold for the game's
// scripts to find and register themselves. Only the objects and components the scripts look up; the
// values a scene would have baked in the editor (unit templates, spawn groups, tables) are baked here
// by the scripts' own bake methods from the data under Resources/.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;

public static class Scenes
{
    // The boot scene's name; "load" follows it, then the levels (Application.loadedLevel counts in
    // this order, and the first game level, Data.levelStart, is scene 2).
    public const string Boot = "begin";
    // The port of the mail server on this machine that MailManager sends to (stubs/MailServer
    // listens there).
    public const int MailPort = 2525;

    // Readies the stand-in to start the game at level: the scene order, the scene loader, and the
    // boot scene's objects.
    public static void Start(string level)
    {
        Host.Levels.Clear();
        Host.Levels.Add(Boot);
        Host.Levels.Add("load");
        Host.Levels.Add(Data.levelStart);
        Host.LoadScene = Load;
        Host.LoadLevel(Boot);
        new GameObject("GameResource").AddComponent<GameResource>();
        BeginGame begin = new GameObject("BeginGame").AddComponent<BeginGame>();
        begin.level = level;
        // The mail sender (Space sends a test mail) and the log viewer, kept across loads.
        GameObject mail = new GameObject("MailManager");
        MailManager mailManager = mail.AddComponent<MailManager>();
        mailManager.server = "127.0.0.1";
        mailManager.port = MailPort;
        Object.DontDestroyOnLoad(mail);
        GameObject reporter = new GameObject("Reporter");
        reporter.AddComponent<Reporter>();
        reporter.AddComponent<ReporterGUI>();
        Object.DontDestroyOnLoad(reporter);
    }

    // Application.LoadLevel/LoadLevelAsync: the objects of the scene loaded.
    public static void Load(string name)
    {
        if (name == Boot)
        {
            return;
        }
        if (name == "load")
        {
            GameObject load = new GameObject("UIMeshLoad");
            load.SetActive(false);
            GameObject loadbar = Child(load, "loadbar");
            loadbar.AddComponent<Image>();
            load.AddComponent<UIMeshLoad>();
            load.SetActive(true);
            return;
        }
        Level(name);
    }

    // A level: its root (Data.ScreenBase) with the registries as children. The root stays inactive
    // while it is filled, so every Awake sees the scene complete.
    static void Level(string name)
    {
        GameObject root = new GameObject("screen");
        root.SetActive(false);
        root.AddComponent<ScreenStart>();
        ScreenInfo info = root.AddComponent<ScreenInfo>();
        info.units = new GameObject[0];
        info.delete = string.Empty;
        root.AddComponent<ScreenHashtable>();
        root.AddComponent<GameManage>();
        root.AddComponent<TerrainPhoto>();
        root.AddComponent<AudioSource>();
        root.AddComponent<AudioManage>();

        // The ground the units walk and the player taps on (active at once: the bake below finds it).
        GameObject ground = new GameObject("ground");
        ground.layer = LayerMask.NameToLayer("Path");
        ground.transform.position = new Vector3(128, -0.5f, 128);
        ground.AddComponent<BoxCollider>().size = new Vector3(256, 1, 256);

        Child(root, "levelBase").AddComponent<LevelBase>();
        GameObject script = Child(root, "levelScript");
        script.AddComponent<LevelScript>();
        Child(script, "birthLoc").transform.position = info.staLoc - Vector3.up * info.staLoc.y;
        Child(root, "@GameStart").AddComponent<Start_CreateHero>();
        Child(root, "playerCtrl").AddComponent<PlayerCtrl>();

        GameObject cam = Child(root, "Main Camera");
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioListener>();
        Child(cam, "bloorCamera").AddComponent<BloorCamera>();
        cam.AddComponent<CameraCtrl>();

        GameObject search = Child(root, "searchShow");
        ScreenSearchShow show = search.AddComponent<ScreenSearchShow>();
        show.showCamera = Child(search, "showCamera");
        show.showCamera.AddComponent<Camera>().enabled = false;
        show.showCollider = Child(search, "showCollider");
        show.showCollider.AddComponent<SphereCollider>().isTrigger = true;
        show.showCollider.AddComponent<RaderCollider>();
        Radar(show);

        // Player 0 is the local player, 1 a friend, 2 the enemy that the spawn groups field.
        PlayerTeam team = Child(root, "playerTeam").AddComponent<PlayerTeam>();
        team.playerNum = 3;
        team.playerSet = new PlayerSet[]
        {
            Player(CtrlType.player, new int[] { 1 }, new int[] { 2 }),
            Player(CtrlType.computer, new int[] { 0 }, new int[] { 2 }),
            Player(CtrlType.computer, new int[0], new int[] { 0, 1 })
        };
        StartGold(team);

        GameObject tables = Child(root, "tables");
        tables.AddComponent<ScreenHeroUp>().HeroUpXp();
        tables.AddComponent<ScreenHeroDevote>().HeroDevote();
        Abilities(tables);
        tables.AddComponent<ScreenGoods>().SellItemsXml();
        tables.AddComponent<ScreenHoldManage>();
        // The cache of models that the humanoid bodies (the hero's) are cloned from.
        Child(root, "modelManage").AddComponent<ModelManage>().XmlDataDone();
        // Builds the body of a unit the camera first sees.
        Child(root, "modelManager").AddComponent<ArmatureManager>();

        // The unit templates, one a record of the unit data.
        GameObject types = Child(root, "unitType");
        ScreenUnitType unitType = types.AddComponent<ScreenUnitType>();
        unitType.filePath = "xmlFile/UnitData";
        unitType.UnitTypeCreate();

        Placed(root, info, unitType);
        Groups(root, info, name);
        BlackHoles(root, unitType, name);
        Tables(tables);
        Outpost(root, info, unitType);
        Boss(root, info, unitType);
        Renewing(root, info, unitType);
        Story(root, info, unitType);
        DpsDummy(root, info, unitType);
        Scenery(root);
        GlobalCamera(root, info);
        root.SetActive(true);
    }

    // The world map's camera (UIMeshGlobalBase makes it Data.globalCam): straight down over the
    // level's bounds from above the map marks and the path line, seeing only the "global" layer; off
    // until the map opens, which lays its view into the map's rectangle.
    static void GlobalCamera(GameObject root, ScreenInfo info)
    {
        GameObject global = Child(root, "globalCam");
        Vector2 centre = (info.minBound + info.maxBound) * 0.5f;
        global.transform.position = new Vector3(centre.x, 100, centre.y);
        global.transform.rotation = Quaternion.Euler(90, 0, 0);
        Camera cam = global.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = (info.maxBound.y - info.minBound.y) * 0.5f;
        cam.cullingMask = 1 << LayerMask.NameToLayer("global");
        cam.enabled = false;
        global.AddComponent<UIMeshGlobalBase>();
    }

    // The tables the level's registries bake from their data: the races' fight values, the icons of
    // the equipment skills; and the memory upkeep.
    static void Tables(GameObject tables)
    {
        tables.AddComponent<RaceFight>().RaceData();
        tables.AddComponent<ScreenEquipOracle>().EquipOracleData();
        tables.AddComponent<ScreenMemoryClear>();
    }

    // A unit placed in the level, as a scene holds one: a copy of its type's template, listed in
    // ScreenInfo.units (its prefabId is its place there), its AI launched with the others.
    static State Placed(GameObject parent, ScreenInfo info, ScreenUnitType unitType, int typeId, int playerId, int level, Vector3 point, string name)
    {
        GameObject unit = (GameObject)Object.Instantiate(unitType.unitType[typeId]);
        unit.name = name;
        unit.transform.parent = parent.transform;
        unit.transform.position = point;
        State state = unit.GetComponent<State>();
        state.typeId = typeId;
        state.playerId = playerId;
        state.level = level;
        state.birthLoc = point;
        state.returnLoc = point;
        state.prefabId = info.units.Length;
        info.units = info.units.Append(unit).ToArray();
        unit.AddComponent<ScreenUnitFrame>();
        return state;
    }

    // An outpost of the enemy: two defenders hold it (it can't be hurt until they fall), its door
    // lets only its side through, its hold skill goes to its occupier, and its level of the first
    // hold buff goes to its side in the hold zone around it.
    static void Outpost(GameObject root, ScreenInfo info, ScreenUnitType unitType)
    {
        GameObject holds = Child(root, "outposts");
        GameObject zone = Child(holds, "holdHit");
        zone.transform.position = new Vector3(20, 0, 16);
        BoxCollider box = zone.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(14, 6, 14);
        box.enabled = false;
        SpellTarget target = zone.AddComponent<SpellTarget>();
        target.unitType = new bool[] { true, true };
        target.relaType = new bool[] { false, true, false, false, false };
        zone.AddComponent<ScreenHoldHit>();

        GameObject door = Child(holds, "door");
        door.transform.position = new Vector3(26, 0, 15);
        BoxCollider doorBox = door.AddComponent<BoxCollider>();
        doorBox.isTrigger = true;
        doorBox.size = new Vector3(2, 4, 6);
        door.AddComponent<NavMeshObstacle>();
        door.AddComponent<ScreenDoor>();

        State station = Placed(holds, info, unitType, 5, 2, 1, new Vector3(20, 0, 18), "outpost");
        station.IsShowGlo = true;
        station.markType = MarkType.hold;
        StationState ss = station.gameObject.AddComponent<StationState>();
        ss.isHoldSkill = true;
        ss.holdSkillName = "FightSupply";
        ss.isDefender = true;
        ss.defenders = new GameObject[]
        {
            Placed(holds, info, unitType, 4, 2, 1, new Vector3(17, 0, 16), "guard1").gameObject,
            Placed(holds, info, unitType, 4, 2, 1, new Vector3(23, 0, 16), "guard2").gameObject
        };
        ss.isTrigger = true;
        ss.triggers = new GameObject[] { door };
        ss.isRectSkill = true;
        ss.holdLevel = 2;
    }

    // A boss fight: a knight of the enemy who can't be hurt until the controlled hero has stood 10
    // seconds in its zone and a friend has walked to its point beside it; the fight's stage is saved.
    static void Boss(GameObject root, ScreenInfo info, ScreenUnitType unitType)
    {
        GameObject boss = Child(root, "boss");
        boss.transform.position = new Vector3(60, 0, 4);
        Child(boss, "bossEffect").AddComponent<ParticleSystem>();
        GameObject mesh = Child(boss, "bossMesh");
        mesh.transform.localPosition = Vector3.zero;
        mesh.AddComponent<MeshRenderer>();
        SphereCollider sphere = mesh.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 10;
        ScreenBossRect rect = mesh.AddComponent<ScreenBossRect>();
        rect.bossEffect = boss.transform.Find("bossEffect").gameObject;
        rect.rectUI = Child(boss, "rectUI");
        rect.warn = Child(rect.rectUI, "warn").AddComponent<Text>();
        rect.time = Child(rect.rectUI, "time").AddComponent<Text>();

        State attacker = Placed(root, info, unitType, 0, 1, 1, new Vector3(54, 0, -2), "bossFriend");
        State defender = Placed(root, info, unitType, 2, 2, 3, new Vector3(63, 0, 7), "bossKnight");
        // Its skill AI, started with the level's units: when it falls, its doom brings a soldier
        // forth where it stood.
        Action_AISkill doom = defender.gameObject.AddComponent<Action_AISkill>();
        doom.skillList = new string[] { "DoomBirth" };
        doom.skillLevel = new int[1];
        doom.skillJPro = new int[] { 100 };
        GameObject point = Child(boss, "point");
        point.transform.position = new Vector3(61, 0, 6);
        SphereCollider reach = point.AddComponent<SphereCollider>();
        reach.isTrigger = true;
        reach.enabled = false;
        point.AddComponent<ScreenBossCollider>().target = attacker.gameObject;

        ScreenBossMono mono = boss.AddComponent<ScreenBossMono>();
        mono.eventTrigger = string.Empty;
        mono.attackers = new GameObject[] { attacker.gameObject };
        mono.points = new Transform[] { point.transform };
        mono.defenders = new GameObject[] { defender.gameObject };

        // A boss of one fight, set up at GameStart by its saved stage.
        GameObject once = Child(root, "bossOnce");
        Child(once, "bossEffect").AddComponent<ParticleSystem>();
        ScreenBossOnce bossOnce = once.AddComponent<ScreenBossOnce>();
        bossOnce.attackers = new GameObject[0];
        bossOnce.defenders = new GameObject[0];
        once.AddComponent<ScreenBossOnceStart>();
    }

    // A renewing group of the enemy: units of a race (their fight values from the race tables) that
    // come back where they stood once renoTime (60 s) has been counted while their saved HP is none,
    // the seconds before the AI's launch first saves it too (about 51 s after they fall).
    static void Renewing(GameObject root, ScreenInfo info, ScreenUnitType unitType)
    {
        GameObject group = Child(root, "renovate");
        Placed(group, info, unitType, 4, 2, 2, new Vector3(50, 0, 26), "renewing1");
        Placed(group, info, unitType, 4, 2, 2, new Vector3(53, 0, 26), "renewing2");
        group.AddComponent<RenovateUnits>();
    }

    // The level's story: its story units (a messenger of the friendly side) and the player's unit,
    // looked up by name.
    static void Story(GameObject root, ScreenInfo info, ScreenUnitType unitType)
    {
        GameObject story = Child(root, "storyInfo");
        Placed(story, info, unitType, 0, 1, 1, new Vector3(28, 0, 4), "messenger");
        ScreenStoryInfo storyInfo = story.AddComponent<ScreenStoryInfo>();
        storyInfo.player = (GameObject)Resources.Load("unit/本地玩家");
        storyInfo.AssignSource();
    }

    // The developer's DPS dummy: a wagon of the enemy that logs the damage per second it took once it
    // falls.
    static void DpsDummy(GameObject root, ScreenInfo info, ScreenUnitType unitType)
    {
        State dummy = Placed(root, info, unitType, 3, 2, 1, new Vector3(10, 0, 4), "dpsDummy");
        dummy.transform.Find("trigger").gameObject.AddComponent<DpsTest>();
    }

    // The level's scenery, switched on as the level starts (ScreenLaunch): pieces boxed and shown
    // while seen (Environment), the placeholders of ScreenDesign (RenederOnScreen), a piece taking its
    // shared material (ScreenMaterial) and a group shown only while seen (CameraVoid); the screen
    // fade.
    static void Scenery(GameObject root)
    {
        GameObject scenery = Child(root, "scenery");
        scenery.SetActive(false);
        root.AddComponent<ScreenLaunch>().level = scenery;
        GameObject env = Child(scenery, "environment");
        Piece(env, "tree", new Vector3(28, 0, 20));
        Piece(env, "rock", new Vector3(100, 0, 200));
        env.AddComponent<Environment>();
        // The design's bake swaps its pieces for placeholders that load them again when seen.
        GameObject design = Child(scenery, "design");
        ScreenDesign screenDesign = design.AddComponent<ScreenDesign>();
        screenDesign.shareMat = new Material(Shader.Find("Diffuse"));
        screenDesign.path = "model/unaction";
        screenDesign.isPrefab = true;
        screenDesign.swapns = new GameObject[] { Piece(design, "wagon", new Vector3(36, 0, 14)) };
        screenDesign.PrefabsToInfo();
        GameObject painted = Piece(design, "road", new Vector3(32, 0, 16));
        painted.GetComponent<MeshRenderer>().enabled = false;
        painted.AddComponent<ScreenMaterial>();
        GameObject lamps = Piece(design, "lamps", new Vector3(30, 0, 14));
        Child(lamps, "lamp");
        lamps.AddComponent<CameraVoid>();
        root.AddComponent<ScreenGradual>();
    }

    static GameObject Piece(GameObject parent, string name, Vector3 point)
    {
        GameObject piece = Child(parent, name);
        piece.transform.position = point;
        piece.AddComponent<MeshRenderer>();
        return piece;
    }

    // The radar's reach: a unit within it gets its mark, shown on the radar within Data.raderShow and
    // as an arrow on its edge beyond.
    static void Radar(ScreenSearchShow show)
    {
        show.showCollider.GetComponent<SphereCollider>().radius = 2 * Data.raderShow;
    }

    // Units placed in the level (ScreenInfo.units, numbered by prefabId before the spawn groups),
    // each with a behaviour of its own as a scene holds them; they wake with the hero's creation.
    static void Placed(GameObject root, ScreenInfo info, ScreenUnitType unitType)
    {
        GameObject placed = Child(root, "placed");
        List<GameObject> units = new List<GameObject>(info.units);
        // An enemy soldier patrols north and south, east of the spawn groups.
        Action_Patrol patrol = Place(placed, unitType, units, 0, 2, new Vector3(46, 0, 14)).AddComponent<Action_Patrol>();
        patrol.waypoints = new Vector3[] { new Vector3(46, 0, 14), new Vector3(46, 0, 2) };
        patrol.standTime = 1;
        // Two friendly soldiers led as heroes' units stand at its south end, where it stops on them
        // (they don't chase, and a soldier strikes only a unit on its own point): when one locks
        // it, the other joins.
        for (int i = 0; i < 2; i++)
        {
            GameObject group = Place(placed, unitType, units, 0, 1, new Vector3(46, 0, 2));
            group.GetComponent<State>().ctrlType = CtrlType.hero_ctrl;
            group.transform.Find("trigger").gameObject.AddComponent<AI_GroupAtk>();
        }
        // A friendly archer walks its loop west of the groups, a soldier follows it, another wanders.
        GameObject loop = Place(placed, unitType, units, 1, 1, new Vector3(18, 0, 30));
        Action_MoveLoop moveLoop = loop.AddComponent<Action_MoveLoop>();
        moveLoop.waypoints = new Vector3[] { new Vector3(18, 0, 30), new Vector3(24, 0, 36), new Vector3(12, 0, 36) };
        moveLoop.standTime = 1;
        GameObject follow = Place(placed, unitType, units, 0, 1, new Vector3(14, 0, 28));
        follow.AddComponent<Action_Gadabout>();
        follow.AddComponent<Action_Follow>().target = loop.transform;
        Place(placed, unitType, units, 0, 1, new Vector3(10, 0, 18)).AddComponent<Action_Gadabout>();
        // South-east of the hero point two enemy soldiers each fight a friendly soldier nearer to
        // them than the friendly knight beside them; the knight, when it strikes, draws onto itself
        // those near it, but not the one with Action_HatredNo, which fights in its reach.
        Place(placed, unitType, units, 0, 1, new Vector3(38, 0, 6));
        Place(placed, unitType, units, 0, 2, new Vector3(39, 0, 6));
        GameObject knight = Place(placed, unitType, units, 2, 1, new Vector3(40, 0, 7));
        knight.AddComponent<Action_Hatred>().hateLevel = 2;
        knight.transform.Find("trigger").gameObject.AddComponent<AI_Hatred>();
        Place(placed, unitType, units, 0, 2, new Vector3(40, 0, 4.7f)).AddComponent<Action_HatredNo>();
        Place(placed, unitType, units, 0, 1, new Vector3(39, 0, 4.7f));
        // South-west of the hero point a friendly archer in view, whose every hit kills, its arrows
        // too, and an enemy soldier in its reach.
        Place(placed, unitType, units, 1, 1, new Vector3(26, 0, 9)).transform.Find("trigger").gameObject.AddComponent<Action_AtkKiller>();
        Place(placed, unitType, units, 0, 2, new Vector3(26, 0, 5));
        // A friendly guard turns to face east (AI_Turn).
        GameObject guard = Place(placed, unitType, units, 0, 1, new Vector3(22, 0, 8));
        guard.GetComponent<State>().turnAngle = 90;
        guard.AddComponent<MoveThenTurn>();
        info.units = units.ToArray();
    }

    // A copy of the unit template of type for player at a point, as a scene holds it.
    static GameObject Place(GameObject parent, ScreenUnitType unitType, List<GameObject> units, int type, int player, Vector3 at)
    {
        GameObject template = unitType.unitType[type];
        template.SetActive(false);
        GameObject unit = (GameObject)Object.Instantiate(template, at, Quaternion.identity);
        template.SetActive(true);
        unit.name = template.name;
        unit.transform.parent = parent.transform;
        unit.SetActive(true);
        Rigidbody body = unit.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.isKinematic = true;
        State state = unit.GetComponent<State>();
        state.typeId = type;
        state.playerId = player;
        state.birthLoc = state.returnLoc = at;
        state.prefabId = units.Count;
        units.Add(unit);
        return unit;
    }

    // The spawn groups of the level's MeshUnit data: each group a mesh whose vertices are its spawn
    // points, shown (and so started) when the camera sees it.
    static void Groups(GameObject root, ScreenInfo info, string name)
    {
        GameObject groups = Child(root, "meshUnits");
        groups.AddComponent<ScreenMeshUnitStart>();
        ScreenMeshUnitXml xml = groups.AddComponent<ScreenMeshUnitXml>();
        xml.fliePath = "levelData/" + name + "/MeshUnit";
        xml.equip = Child(groups, "equip").transform;
        Child(xml.equip.gameObject, "物品掉落_0").AddComponent<ScreenDorpItem>().DorpList();
        Child(xml.equip.gameObject, "武器掉落_0").AddComponent<ScreenDorpWeapon>().DorpList();
        Drops(xml.equip);
        xml.xmlData = Child(groups, "data").transform;
        ScreenMeshUnitIndex index = groups.AddComponent<ScreenMeshUnitIndex>();
        index.screenInfo = info;
        index.mushUnits = new Transform[] { xml.xmlData };

        // Both in view of the camera once it follows a hero at the birth point, near enough to each
        // other for the two sides to meet, out of the hero's reach.
        Vector3[] places = { new Vector3(36, 0, 18), new Vector3(32, 0, 20) };
        for (int i = 0; i < places.Length; i++)
        {
            GameObject group = Child(xml.xmlData.gameObject, (i + 1) + "_group");
            group.transform.position = places[i];
            Mesh mesh = new Mesh();
            mesh.vertices = new Vector3[] { new Vector3(-2, 0, -2), new Vector3(2, 0, -2), new Vector3(-2, 0, 2), new Vector3(2, 0, 2), Vector3.zero };
            group.AddComponent<MeshFilter>().sharedMesh = mesh;
            group.AddComponent<MeshRenderer>();
            ScreenMeshUnit meshUnit = group.AddComponent<ScreenMeshUnit>();
            meshUnit.layer = LayerMask.NameToLayer("Path");
            meshUnit.layers = new string[] { "Default" };
            meshUnit.createEvent = string.Empty;
            meshUnit.finishEvent = string.Empty;
            meshUnit.saveEvent = string.Empty;
            group.AddComponent<ScreenMeshUnitShow>();
            GroupSkills(group, i);
            meshUnit.MeshVertsToWorld();
        }
        xml.UnitFightFromXml(xml.xmlData);
        index.SaveKey();
    }

    // The level's drop odds (out of 99) for the item and the weapon of each killed unit of the
    // spawn groups.
    static void Drops(Transform equip)
    {
        equip.Find("物品掉落_0").GetComponent<ScreenDorpItem>().odds = 66;
        equip.Find("武器掉落_0").GetComponent<ScreenDorpWeapon>().odds = 66;
    }

    // The refilling zones of the level's BlackHole data: each a mesh whose vertices are its spawn
    // points, refilled while the camera sees it; away from the birth point.
    static void BlackHoles(GameObject root, ScreenUnitType unitType, string name)
    {
        GameObject holes = Child(root, "blackHoles");
        ScreenBlackHoleXml xml = holes.AddComponent<ScreenBlackHoleXml>();
        xml.fliePath = "levelData/" + name + "/BlackHole";
        xml.xmlData = holes.transform;
        GameObject hole = Child(holes, "1_hole");
        hole.transform.position = new Vector3(60, 0, 40);
        Mesh mesh = new Mesh();
        mesh.vertices = new Vector3[] { new Vector3(-2, 0, -2), new Vector3(2, 0, -2), new Vector3(-2, 0, 2), new Vector3(2, 0, 2) };
        hole.AddComponent<MeshFilter>().sharedMesh = mesh;
        // Off until the game starts, as ScreenBlackHoleStart.BaseData leaves a zone in the editor.
        hole.AddComponent<MeshRenderer>().enabled = false;
        ScreenBlackHole zone = hole.AddComponent<ScreenBlackHole>();
        zone.enabled = false;
        zone.screenUnit = unitType;
        zone.isActive = true;
        zone.interval = 5;
        zone.layer = LayerMask.NameToLayer("Path");
        zone.layers = new string[] { "Default" };
        hole.AddComponent<ScreenBlackHoleShow>();
        zone.MeshVertsToWorld();
        HoleSkills(hole);
        xml.UnitFightFromXml(xml.xmlData);
        holes.AddComponent<ScreenBlackHoleStart>();
    }

    // The skill sets of the level's units, one a kind of unit of the spawn group's or zone's data.
    // Group 1, the enemy's beside the birth point, casts fire balls, and its archers shoot extra
    // arrows (MultipleArrow); the enemy's refilling zone, away from the birth point, carries every
    // unit active (cast in a fight, every 2 seconds one time in two) and every other unit passive.
    static void GroupSkills(GameObject group, int index)
    {
        if (index == 0)
        {
            ScreenMeshUnitSkill skill = group.AddComponent<ScreenMeshUnitSkill>();
            skill.isUnitSkill = true;
            skill.fightSkill = new FightSkill[] { Skills("FireBall"), Skills("FireBall", "MultipleArrow") };
        }
    }

    // The zone's set, the same for each kind its data may name (two at most here).
    static void HoleSkills(GameObject hole)
    {
        ScreenBlackHoleSkill skill = hole.AddComponent<ScreenBlackHoleSkill>();
        skill.isUnitSkill = true;
        FightSkill all = Skills("FireBall", "Smash", "StromHemmer", "FightGas", "SellBlood", "AirExplosion", "FireRain",
            "FireStone", "FireDash", "SummonNone", "SummonBuilding", "RegainHPOnce", "RegainMPOnce", "RegainAPOnce",
            "RegainAllOnce", "Stune", "IceArmor", "SpurtingAtk", "BreakDefend", "DoomBirth", "FightSupply",
            "BoomTrack", "Catapult", "AnimalPower", "SkillSpeed", "MagicStar");
        skill.fightSkill = new FightSkill[] { all, all };
    }

    // The AI skill templates that a unit gets by its ability index (a doom-born unit, a saved extra
    // unit); index 0 is no ability.
    static void Abilities(GameObject tables)
    {
        GameObject abilities = Child(tables, "abilities");
        ScreenUnitAbility ability = abilities.AddComponent<ScreenUnitAbility>();
        Ability(abilities);
        Ability(abilities, "FireBall", "Stune");
        ability.DataList();
    }

    static void Ability(GameObject abilities, params string[] names)
    {
        Action_AISkill ai = Child(abilities, abilities.transform.childCount.ToString()).AddComponent<Action_AISkill>();
        ai.interval = 1;
        ai.skillList = names;
        ai.skillLevel = new int[names.Length];
        ai.skillJPro = new int[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            ai.skillJPro[i] = 100;
        }
    }

    // The gold the local player starts the level with, to spend in the shop.
    static void StartGold(PlayerTeam team)
    {
        team.playerSet[0].gold = 600;
    }

    // A skill set: each skill at level 0, tried with the same chance.
    static FightSkill Skills(params string[] names)
    {
        FightSkill fight = new FightSkill();
        fight.chance = 50;
        fight.interval = 2;
        fight.assign = new FightAssign[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            fight.assign[i] = new FightAssign();
            fight.assign[i].skill = names[i];
            fight.assign[i].chance = 100;
        }
        return fight;
    }

    static PlayerSet Player(CtrlType ctrl, int[] friends, int[] enemys)
    {
        PlayerSet set = new PlayerSet();
        set.ctrlType = ctrl;
        set.friends = friends;
        set.enemys = enemys;
        set.neutrals = new int[0];
        set.destruct = new int[0];
        return set;
    }

    // What the level's parts hold now (the input file's "report"): the outposts and their doors, the
    // hold buffs, the boss's stage, the renewing group and the controlled unit, each unit with its
    // point on the screen.
    public static void Report()
    {
        if (!Data.holdManage)
            return;
        foreach (GameObject station in Data.holdManage.Stations)
        {
            StationState ss = station.GetComponent<StationState>();
            State state = station.GetComponent<State>();
            Transform skill = state.stateGroup.transform.Find(ss.holdSkillName);
            GameObject owner = skill ? skill.GetComponent<SkillInfo>().owner : null;
            Print("outpost: " + Seen(station) + ", HP " + Mathf.Round(state.HP) + ", can't be hurt " + state.IsUnrivaled
                + ", occupier " + (ss.occupyer ? ss.occupyer.name : "none")
                + ", hold skill " + ss.holdSkillName + " on " + (owner ? owner.name : "nobody"));
            foreach (GameObject door in ss.triggers)
                Print("door: way " + (door.GetComponent<BoxCollider>().enabled ? "open to" : "shut to")
                    + " the controlled unit, " + (door.GetComponent<NavMeshObstacle>().enabled ? "closed" : "open"));
        }
        for (int i = 0; Data.holdHit && i < Data.holdHit.buffHold.Length; i++)
            Print("hold buffs of player " + i + ": levels " + string.Join("/", Data.holdHit.buffHold[i].buffsLevel)
                + " (" + string.Join("/", Data.holdBuffs) + ")");
        Print("boss: stage " + Data.screenInfo.GetInt("boss") + (GameObject.Find("boss") ? "" : ", gone")
            + (Data.stopCtrl ? ", control stopped" : ""));
        foreach (State unit in GameObject.Find("renovate").GetComponentsInChildren<State>())
            Print("renewing: " + Seen(unit.gameObject) + ", HP " + Mathf.Round(unit.HP) + (unit.IsDead ? ", dead" : ""));
        if (Data.ctrlTarget)
        {
            State hero = Data.ctrlTarget.GetComponent<State>();
            Print("controlled: " + Seen(hero.gameObject) + ", HP " + Mathf.Round(hero.HP) + ", atk " + hero.atk
                + ", buffs " + string.Join(" ", System.Array.ConvertAll(System.Array.FindAll(hero.buffList, b => b), b => b.name))
                + ", pools' HP " + Data.meshManage.poolSlot.GetComponent<UIPoolData>().poolHPMax);
        }
    }

    static void Print(string line)
    {
        System.Console.WriteLine("   " + line);
    }

    // A unit's name, side, place and point on the screen.
    static string Seen(GameObject unit)
    {
        Vector3 screen = Camera.main ? Camera.main.WorldToScreenPoint(unit.transform.position) : Vector3.zero;
        return unit.name + " of player " + unit.GetComponent<State>().playerId + " at " + unit.transform.position
            + " (screen " + Mathf.Round(screen.x) + " " + Mathf.Round(screen.y) + ")";
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
