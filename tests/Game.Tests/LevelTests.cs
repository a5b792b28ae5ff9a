using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnitSpace;
using Xunit;

/// <summary>
/// What level2 holds besides its spawn groups, as the example builds it and a new hero finds it: an
/// outpost with its guards, door, hold skill and hold zone; a boss fight; a renewing group of race
/// units; the story unit; the DPS dummy; and the scenery shown only while seen.
/// </summary>
[Collection("Host")]
public class LevelTests : GameRun
{
    static State Placed(string name)
    {
        return GameObject.Find(name).GetComponent<State>();
    }

    [Fact]
    public void TheHeroTakesTheOutpostItsDoorOpensAndItsHoldSkillAndBuffGoToTheHero()
    {
        State hero = CreateHero(0, 0);
        State outpost = Placed("outpost");
        StationState station = outpost.GetComponent<StationState>();
        GameObject door = GameObject.Find("door");

        // At the start its first guard holds it and it can't be hurt, its door is shut to the hero's
        // side, and its side has its level of the first hold buff.
        Assert.Same(GameObject.Find("guard1"), station.occupyer);
        Assert.True(outpost.IsUnrivaled);
        Assert.False(door.GetComponent<BoxCollider>().enabled);
        Assert.Equal(2, Data.holdHit.buffHold[2].buffsLevel[0]);

        // Its guards fall: it can be hurt and has no occupier; the hero's lethal hit takes it.
        Placed("guard1").AttackDamage(hero.gameObject, 10000, DamageType.real);
        Placed("guard2").AttackDamage(hero.gameObject, 10000, DamageType.real);
        Host.Run(5);
        Assert.False(outpost.IsUnrivaled);
        Assert.False(station.isOccupyed);
        outpost.AttackDamage(hero.gameObject, 10000, DamageType.real);
        Host.Run(5);
        Assert.Equal(0, outpost.playerId);
        Assert.Equal(outpost.HPBase + outpost.HPMagic, outpost.HP);
        Assert.Equal(0, Data.holdHit.buffHold[2].buffsLevel[0]);
        Assert.Equal(2, Data.holdHit.buffHold[0].buffsLevel[0]);

        // Its door lets the hero's side through and opens as the hero walks in.
        float atk = hero.atk;
        Assert.True(door.GetComponent<BoxCollider>().enabled);
        hero.transform.position = door.transform.position;
        Host.Run(3);
        Assert.False(door.GetComponent<NavMeshObstacle>().enabled);

        // In its zone (the door stands in it) the hero has the buff's level 2; the outpost's panel, opened by a tap beside
        // it, gives the hero its hold skill, which lifts the pools.
        hero.transform.position = outpost.transform.position + new Vector3(0, 0, -3);
        Host.Run(5);
        Assert.Equal(atk + 20, hero.atk);
        Data.playerCtrl.SelectUnit(outpost.gameObject);
        Assert.True(Data.meshManage.meshHold.IsOpen);
        EventSystem.Click(Data.meshManage.transform.Find("hold/hold").gameObject);
        Host.Run(5);
        Assert.Same(hero.gameObject, station.occupyer);
        Assert.Equal(4000, Data.meshManage.poolSlot.GetComponent<UIPoolData>().poolHPMax);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ANewRunAfterTheHeroHeldTheOutpostStartsItWithNoOccupier()
    {
        State hero = CreateHero(0, 0);
        StationState station = GameObject.Find("outpost").GetComponent<StationState>();
        station.UnitGiveUp();
        station.UnitOccupy(hero.gameObject);

        // The saved occupier, the hero, is none of the level's placed units: it is cleared.
        Host.Reset();
        Scenes.Start("level2");
        Host.Run(400);
        Assert.Empty(Host.Exceptions);
        Assert.False(GameObject.Find("outpost").GetComponent<StationState>().isOccupyed);
        Assert.Equal(0, Data.screenInfo.GetInt("occupy" + GameObject.Find("outpost").GetComponent<State>().prefabId));
    }

    [Fact]
    public void TheBossFightRunsItsStagesAndItsKnightsDoomBringsASoldierForth()
    {
        State hero = CreateHero(0, 0);
        GameObject boss = GameObject.Find("boss");
        State knight = Placed("bossKnight");
        Vector3 place = knight.transform.position;
        Assert.True(knight.IsUnrivaled);

        // 10 s in its zone: the friend walks to its point, control stopped meanwhile, and stage 1
        // is saved; the knight can be hurt.
        hero.transform.position = boss.transform.position;
        Host.Run(30 * 11);
        Assert.True(Data.stopCtrl);
        Host.Run(30 * 4);
        Assert.False(Data.stopCtrl);
        Assert.Equal(1, Data.screenInfo.GetInt("boss"));
        Assert.False(knight.IsUnrivaled);

        // The knight falls: stage 2, a soldier of its side where it stood, the boss gone 5 s on.
        knight.AttackDamage(hero.gameObject, 10000, DamageType.real);
        Host.Run(10);
        Assert.Equal(2, Data.screenInfo.GetInt("boss"));
        Assert.Contains(Data.screenInfo.ExtraUnits, u => u && u.name == "soldier" && u.GetComponent<State>().playerId == 2
            && Vector3.Distance(u.transform.position, place) < 0.1f);
        Host.Run(30 * 6);
        Assert.True(boss == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheRenewingGroupsRaceUnitsTakeTheRaceValuesAndComeBackAfterTheyFall()
    {
        State hero = CreateHero(0, 0);
        State rebel = Placed("renewing1");
        Vector3 place = rebel.transform.position;

        // A level 2 unit of race 0 (isAuto): base plus growth times level; the knight keeps its own.
        Assert.Equal(100 + 50 * 2, rebel.HPBase);
        Assert.Equal(8 + 2 * 2, rebel.atkBase);
        Assert.Equal(300, Placed("bossKnight").HPBase);

        rebel.AttackDamage(hero.gameObject, 10000, DamageType.real);
        Host.Run(60);
        Assert.True(rebel == null);
        // Back within a minute (renoTime), counted in steps of 2 s while its saved HP is 0.
        Host.Run(30 * 30);
        Assert.Null(GameObject.Find("renewing1"));
        Host.Run(30 * 30);
        State back = Placed("renewing1");
        Assert.Equal(place, back.transform.position);
        Assert.Equal(back.HPBase, back.HP);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheStoryUnitIsFoundByItsName()
    {
        CreateHero(0, 0);
        Assert.Same(GameObject.Find("messenger"), Data.storyInfo.PickUpStoryUnit("messenger"));
        Assert.Null(Data.storyInfo.PickUpStoryUnit("nobody"));
    }

    [Fact]
    public void TheDpsDummyLogsTheDamagePerSecondItTookWhenItFalls()
    {
        List<string> log = new List<string>();
        Application.LogCallback keep = (text, trace, type) => log.Add(text);
        Application.logMessageReceived += keep;
        try
        {
            State hero = CreateHero(0, 0);
            State dummy = Placed("dpsDummy");
            dummy.AttackDamage(hero.gameObject, 100, DamageType.real);
            Host.Run(60);
            dummy.AttackDamage(hero.gameObject, 10000, DamageType.real);
            Host.Run(5);
        }
        finally
        {
            Application.logMessageReceived -= keep;
        }
        // 400 HP over the 2 s from its first damage to its death.
        Assert.Contains("DPS: (1)200.00:2.00", log);
    }

    // Environment boxes its pieces after 5 seconds and shows those seen; ScreenDesign's placeholder
    // loads its piece while seen; a piece takes the shared material; a group shows only while seen.
    [Fact]
    public void TheScenerysPiecesAreShownOnlyWhileTheCameraSeesThem()
    {
        CreateHero(0, 0);
        Transform scenery = Data.ScreenBase.transform.Find("scenery");
        GameObject tree = scenery.Find("environment/tree/tree").gameObject;
        GameObject rock = scenery.Find("environment/rock/rock").gameObject;
        GameObject lamp = scenery.Find("design/lamps/lamp").gameObject;
        ScreenDesign design = scenery.Find("design").GetComponent<ScreenDesign>();
        Assert.Same(design.shareMat, scenery.Find("design/road").GetComponent<MeshRenderer>().sharedMaterial);
        Assert.NotNull(tree.transform.parent.GetComponent<EnvReneder>());
        Assert.True(tree.activeSelf);
        Assert.False(rock.activeSelf);
        Assert.True(lamp.activeSelf);
        Assert.NotNull(Wagon(design));

        // The camera turns to the far rock.
        GameObject look = new GameObject("look");
        look.transform.position = rock.transform.position;
        Data.cameraCtrl.CameraToUnitAtOnce(look);
        Host.Run(3);
        Assert.True(rock.activeSelf);
        Assert.False(tree.activeSelf);
        Assert.False(lamp.activeSelf);
        Assert.Null(Wagon(design));
        Assert.Empty(Host.Exceptions);
    }

    // The scenery piece a placeholder loads where the bake saw it.
    static MeshRenderer Wagon(ScreenDesign design)
    {
        return Array.Find(UnityEngine.Object.FindObjectsOfType<MeshRenderer>(),
            r => r.transform.parent == Data.levelBase && r.transform.position == design.points[0]);
    }
}
