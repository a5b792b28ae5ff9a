using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// What stands on the map around the units: an outpost placed in the level starts with the game
/// (its defender, its door and the hold buffs' zone) and is taken; the camera follows the
/// controlled unit and zooms by a pinch; the world map and the outpost panel open and close.
/// </summary>
[Collection("Host")]
public class MapsTests : GameRun
{
    static State Spawn(int typeId, int playerId, Vector3 point)
    {
        return Unit.UnitCreate(typeId, playerId, 1, -1, 0, point).GetComponent<State>();
    }

    [Fact]
    public void AnOutpostStartsWithTheGameAndItsDoorOpensToItsTaker()
    {
        State hero = null, station = null, defender = null;
        GameObject door = null, zone = null;
        Scenes.Start("level2");
        // A map after the first as its scene holds it: a hero placed in it (no hero creation), an
        // enemy outpost with its defender and its door, and the zone of the hold buffs (off until
        // the game starts).
        Host.LoadScene = name =>
        {
            Scenes.Load(name);
            if (name != "level2")
                return;
            Data.ScreenBase.transform.Find("@GameStart").gameObject.SetActive(false);
            hero = Spawn(0, 0, new Vector3(100, 0, 100));
            hero.gameObject.AddComponent<LocalPlayer>();
            defender = Spawn(0, 2, new Vector3(124, 0, 100));
            door = new GameObject("door");
            door.AddComponent<BoxCollider>().isTrigger = true;
            door.AddComponent<NavMeshObstacle>();
            door.AddComponent<ScreenDoor>();
            station = Spawn(0, 2, new Vector3(120, 0, 100));
            StationState ss = station.gameObject.AddComponent<StationState>();
            ss.isDefender = true;
            ss.defenders = new GameObject[] { defender.gameObject };
            ss.isTrigger = true;
            ss.triggers = new GameObject[] { door };
            ss.isRectSkill = true;
            ss.holdLevel = 2;
            zone = new GameObject("holdHit");
            zone.AddComponent<BoxCollider>().enabled = false;
            zone.AddComponent<ScreenHoldHit>();
        };
        Host.Run(120);
        StationState stationState = station.GetComponent<StationState>();

        // At the start the defender holds the outpost and keeps it from harm, the door is shut to
        // the controlled hero's side, and the zone's buffs have the outpost's level for its side.
        Assert.Same(hero.gameObject, Data.ctrlTarget);
        Assert.Same(defender.gameObject, stationState.occupyer);
        Assert.True(station.IsUnrivaled);
        Assert.False(door.GetComponent<BoxCollider>().enabled);
        Assert.True(zone.GetComponent<BoxCollider>().enabled);
        Assert.Equal(2, Data.holdHit.buffHold[2].mergeLevel[0]);

        // The defender falls: the outpost can be hurt and has no occupier.
        defender.AttackDamage(hero.gameObject, 10000, UnitSpace.DamageType.real);
        Host.Run(5);
        Assert.False(station.IsUnrivaled);
        Assert.False(stationState.isOccupyed);

        // The hero's lethal hit takes it: the buff level goes to the hero's side and the door
        // opens to it.
        station.AttackDamage(hero.gameObject, 10000, UnitSpace.DamageType.real);
        Host.Run(5);
        Assert.Equal(0, station.playerId);
        Assert.Equal(0, Data.holdHit.buffHold[2].mergeLevel[0]);
        Assert.Equal(2, Data.holdHit.buffHold[0].mergeLevel[0]);
        Assert.True(door.GetComponent<BoxCollider>().enabled);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheCameraFollowsTheControlledUnitAndAPinchZoomsItWithinItsLimits()
    {
        Scenes.Start("level2");
        Host.Run(120);
        State unit = Spawn(0, 0, new Vector3(100, 0, 100));
        unit.gameObject.AddComponent<Action_LaunchAI>();
        CameraCtrl cam = Data.cameraCtrl;
        Data.playerCtrl.PlayerTargetAtOnce(unit.gameObject);
        cam.LaunchCamera(true);
        Host.Step();

        // At 13 from the unit, 65 degrees down, looking north.
        Vector3 back = new Vector3(0, 13 * Mathf.Sin(65 * Mathf.Deg2Rad), -13 * Mathf.Cos(65 * Mathf.Deg2Rad));
        Assert.True(Vector3.Distance(unit.transform.position + back, cam.transform.position) < 0.01f);
        // It keeps up with the unit as it walks, a frame's step behind.
        unit.monoCtrl.MoveToLoc(new Vector3(110, 0, 100));
        Host.Run(60);
        Assert.True(unit.transform.position.x > 104);
        Assert.True(Vector3.Distance(unit.transform.position + back, cam.transform.position) < 0.2f);

        // Two fingers spread 400 px wider: each frame until they lift it comes 2 nearer, down to
        // the least distance; the pinch is marked until 0.1 s after they lift.
        Input.AddTouch(0, new Vector2(500, 300), TouchPhase.Began);
        Input.AddTouch(1, new Vector2(700, 300), TouchPhase.Began);
        Host.Step();
        Assert.True(Data.ON_STRETCH);
        Input.AddTouch(0, new Vector2(300, 300), TouchPhase.Moved);
        Input.AddTouch(1, new Vector2(900, 300), TouchPhase.Moved);
        Host.Step();
        Assert.Equal(11f, cam.distance, 3);
        Host.Run(3);
        Assert.Equal(Data.camMinHeight, cam.distance);
        Assert.Equal(unit.transform.position.y + Data.camMinHeight * Mathf.Sin(65 * Mathf.Deg2Rad), cam.transform.position.y, 2);
        Input.AddTouch(0, new Vector2(300, 300), TouchPhase.Ended);
        Input.AddTouch(1, new Vector2(900, 300), TouchPhase.Ended);
        Host.Step();
        Assert.True(Data.ON_STRETCH);
        Host.Run(4);
        Assert.False(Data.ON_STRETCH);

        // Drawn together again, it goes back out to the greatest distance.
        Input.AddTouch(0, new Vector2(300, 300), TouchPhase.Began);
        Input.AddTouch(1, new Vector2(900, 300), TouchPhase.Began);
        Host.Step();
        Input.AddTouch(0, new Vector2(500, 300), TouchPhase.Moved);
        Input.AddTouch(1, new Vector2(700, 300), TouchPhase.Moved);
        Host.Run(10);
        Assert.Equal(Data.camMaxHeight, cam.distance);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheWorldMapAndTheOutpostPanelShareTheMapInTurn()
    {
        Scenes.Start("level2");
        Host.Run(120);
        // Both shown on the world map, as a scene's unit can be set.
        State hero = Spawn(0, 0, new Vector3(100, 0, 100));
        hero.IsShowGlo = true;
        hero.gameObject.AddComponent<Action_LaunchAI>();
        Data.localPlayer = hero.gameObject;
        Data.playerCtrl.PlayerTargetAtOnce(hero.gameObject);
        State station = Spawn(0, 0, new Vector3(103, 0, 100));
        station.IsShowGlo = true;
        station.markType = UnitSpace.MarkType.hold;
        station.gameObject.AddComponent<StationState>();
        station.gameObject.AddComponent<Action_LaunchAI>();
        Host.Run(5);
        UIMeshManage manage = Data.meshManage;
        UIMeshGlobal global = manage.meshGlobal;
        UIMeshHold hold = manage.meshHold;

        // The world map (its button's call) turns its camera on, marks the units shown on it and
        // tells where the controlled unit stands.
        global.MeshGlobalOpen();
        Assert.True(global.IsOpen);
        Assert.Same(Data.globalCam, Data.miniCam);
        Assert.True(Data.globalCam.enabled);
        Assert.Contains(hero.gameObject, global.globalUnits);
        Assert.True(hero.transform.Find("mark_global"));
        Host.Step();
        Assert.Equal("(100,100)", global.axis.text);

        // A tap on a friendly outpost close by opens its panel, which takes the map over.
        Data.playerCtrl.SelectUnit(station.gameObject);
        Assert.True(hold.IsOpen);
        Assert.False(global.IsOpen);
        Assert.Same(Data.holdCam, Data.miniCam);
        Assert.Equal(station.unitName, hold.title.text);
        Assert.True(station.transform.Find("mark_global"));

        // Its hold button takes the outpost for the hero; a tap on the background closes it.
        EventSystem.Click(manage.transform.Find("hold/hold").gameObject);
        Assert.Same(hero.gameObject, station.GetComponent<StationState>().occupyer);
        EventSystem.Click(manage.transform.Find("back").gameObject);
        Assert.False(hold.IsOpen);
        Assert.False(Data.holdCam.enabled);
        Assert.Empty(Host.Exceptions);
    }
}
