using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Units from the level's data and their AI: a spawn group of levelData/level2/MeshUnit creates its
/// units once the camera sees it, and a computer unit attacks an enemy that comes into its search
/// range, chases it and goes back when it has followed too far.
/// </summary>
[Collection("Host")]
public class SpawnTests : GameRun
{
    [Fact]
    public void GroupSpawnsItsUnitsFromDataWhenTheCameraSeesIt()
    {
        Scenes.Start("level2");
        Host.Run(120);
        ScreenMeshUnit group = Data.meshStart.meshUnit[0];
        Assert.Empty(group.units);

        // The camera turns on and follows a hero standing at the birth point, as hero creation does.
        GameObject hero = new GameObject("hero");
        hero.transform.position = Data.levelScript.Find("birthLoc").position;
        Data.cameraCtrl.CameraToUnitAtOnce(hero);
        Data.cameraCtrl.LaunchCamera(true);
        Host.Run(30);

        // Group 1 of the data: 4 units of player 2, soldiers (type 0) and archers (type 1), each on
        // a vertex of the group's mesh, started by their AI.
        Assert.Empty(Host.Exceptions);
        Assert.Equal(4, group.units.Length);
        foreach (GameObject unit in group.units)
        {
            State state = unit.GetComponent<State>();
            Assert.Equal(2, state.playerId);
            Assert.Contains(state.typeId, new[] { 0, 1 });
            Assert.Equal(Data.unitType[state.typeId].name, unit.name);
            Assert.Contains(state.birthLoc, group.worldVerts);
            Assert.True(state.IsAidoing);
        }
        Assert.Equal("level2", PlayerPrefs.GetString(group.levelKey));
    }

    [Fact]
    public void GuardAttacksAnIntruderAndReturnsWhenItHasChasedTooFar()
    {
        Scenes.Start("level2");
        Host.Run(120);
        Vector3 post = new Vector3(100, 0, 100);
        GameObject guard = Unit.UnitCreate(0, 2, 1, -1, 0, post);
        guard.AddComponent<Action_LaunchAI>();
        guard.AddComponent<Action_Patrol>().waypoints = new Vector3[] { post, post + Vector3.right };
        GameObject intruder = Unit.UnitCreate(0, 0, 1, -1, 0, post + new Vector3(0, 0, 1.2f));
        intruder.AddComponent<Action_LaunchAI>();
        State guardState = guard.GetComponent<State>();
        State intruderState = intruder.GetComponent<State>();

        // The intruder is within the guard's search sphere: the guard wakes and attacks it.
        Host.Run(60);
        Assert.True(guardState.IsAttack);
        Assert.Equal(intruder, guardState.target);

        // The intruder walks away; the guard follows it until it is too far from where the fight
        // began, then gives up and walks back.
        // The order is given again each frame, as a knock may have stunned the intruder when it came.
        for (int i = 0; i < 300 && !guardState.IsReturn; i++)
        {
            intruderState.monoCtrl.MoveToLoc(post + new Vector3(0, 0, 30));
            Host.Step();
        }
        Assert.True(guardState.IsReturn);
        Assert.Null(guardState.target);
        for (int i = 0; i < 300 && guardState.IsReturn; i++)
        {
            Host.Step();
        }
        Assert.False(guardState.IsReturn);
        Assert.True(Vector3.Distance(guard.transform.position, guardState.returnLoc) < 1);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ZoneRefillsItsUnitsWhileTheCameraSeesIt()
    {
        Scenes.Start("level2");
        Host.Run(120);
        ScreenBlackHole zone = UnityEngine.Object.FindObjectsOfType<ScreenBlackHole>()[0];
        Assert.False(zone.enabled);

        // The camera comes to the zone: after its interval it fills its 3 slots from the data.
        GameObject look = new GameObject("look");
        look.transform.position = zone.transform.position;
        Data.cameraCtrl.CameraToUnitAtOnce(look);
        Data.cameraCtrl.LaunchCamera(true);
        Host.Run(5);
        Assert.True(zone.enabled);
        Host.Run(Mathf.CeilToInt(zone.interval * 30) + 10);
        Assert.Equal(3, zone.units.Length);
        foreach (GameObject unit in zone.units)
        {
            State state = unit.GetComponent<State>();
            Assert.Equal(2, state.playerId);
            Assert.Equal(2, state.level);
            Assert.Equal("soldier", unit.name);
        }

        // A unit gone is replaced after the next interval, while the zone is seen.
        UnityEngine.Object.Destroy(zone.units[1]);
        Host.Run(Mathf.CeilToInt(zone.interval * 30) + 10);
        Assert.True(zone.units[1]);

        // Out of view the zone closes and refills nothing.
        look.transform.position = Vector3.zero;
        Host.Run(5);
        Assert.False(zone.enabled);
        UnityEngine.Object.Destroy(zone.units[0]);
        Host.Run(Mathf.CeilToInt(zone.interval * 30) + 10);
        Assert.False(zone.units[0]);
        Assert.Empty(Host.Exceptions);
    }
}
