using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// What stands on the map around the units: the camera follows the controlled unit and zooms by a
/// pinch; the world map and the outpost panel open and close.
/// </summary>
[Collection("Host")]
public class MapsTests : GameRun
{
    static State Spawn(int typeId, int playerId, Vector3 point)
    {
        return Unit.UnitCreate(typeId, playerId, 1, -1, 0, point).GetComponent<State>();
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

        // Two fingers drawn 400 px together take it 2 farther, and no farther while they are held
        // still; the pinch is marked until 0.1 s after they lift.
        Input.AddTouch(0, new Vector2(300, 300), TouchPhase.Began);
        Input.AddTouch(1, new Vector2(900, 300), TouchPhase.Began);
        Host.Step();
        Assert.True(Data.ON_STRETCH);
        Input.AddTouch(0, new Vector2(500, 300), TouchPhase.Moved);
        Input.AddTouch(1, new Vector2(700, 300), TouchPhase.Moved);
        Host.Step();
        Assert.Equal(15f, cam.distance, 3);
        Host.Run(10);
        Assert.Equal(15f, cam.distance, 3);
        Input.AddTouch(0, new Vector2(500, 300), TouchPhase.Ended);
        Input.AddTouch(1, new Vector2(700, 300), TouchPhase.Ended);
        Host.Step();
        Assert.True(Data.ON_STRETCH);
        Host.Run(4);
        Assert.False(Data.ON_STRETCH);
        // A second pinch drawn 1280 px together stops at the greatest distance.
        Input.AddTouch(0, new Vector2(0, 300), TouchPhase.Began);
        Input.AddTouch(1, new Vector2(1280, 300), TouchPhase.Began);
        Host.Step();
        Input.AddTouch(0, new Vector2(640, 300), TouchPhase.Moved);
        Input.AddTouch(1, new Vector2(640, 300), TouchPhase.Moved);
        Host.Step();
        Assert.Equal(Data.camMaxHeight, cam.distance);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheWorldMapAndTheOutpostPanelShareTheMapInTurn()
    {
        Scenes.Start("level2");
        Host.Run(120);
        // A unit of the outpost's side beside the level's outpost, both shown on the world map; the
        // outpost's guards fallen, so that it has no occupier.
        State hero = Spawn(0, 2, new Vector3(100, 0, 100));
        hero.IsShowGlo = true;
        hero.gameObject.AddComponent<Action_LaunchAI>();
        Data.localPlayer = hero.gameObject;
        Data.playerCtrl.PlayerTargetAtOnce(hero.gameObject);
        Data.screenInfo.LaunchUnitAI();
        State station = GameObject.Find("outpost").GetComponent<State>();
        Host.Run(5);
        GameObject.Find("guard1").GetComponent<State>().AttackDamage(hero.gameObject, 10000, UnitSpace.DamageType.real);
        GameObject.Find("guard2").GetComponent<State>().AttackDamage(hero.gameObject, 10000, UnitSpace.DamageType.real);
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
        hero.transform.position = station.transform.position + new Vector3(0, 0, -3);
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
