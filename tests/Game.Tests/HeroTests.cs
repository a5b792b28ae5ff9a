using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnitSpace;
using Xunit;

/// <summary>
/// The hero through the example's own scenes: with no save the level starts hero creation, the
/// player picks a career and a major, and the new hero is saved and handed to the player; a new
/// run brings it back from the save as the controlled hero, a tap on the ground moves it, and its
/// progression is saved.
/// </summary>
[Collection("Host")]
public class HeroTests : GameRun
{
    // A first run with no save, clicked through as example/input.txt does: the first career, then
    // its first major; then a new run of the level.
    static void CreateHeroAndRunAgain()
    {
        CreateHero(0, 0);
        Host.Reset();
        Scenes.Start("level2");
        Host.Run(60);
    }

    [Fact]
    public void NoSaveCreatesTheHeroAndANewRunBringsItBack()
    {
        Scenes.Start("level2");
        Host.Run(200);
        EventSystem.Click(Data.gameUI.transform.Find("heroCreate/choose/prefab(Clone)").gameObject);
        Host.Run(60);
        EventSystem.Click(Data.gameUI.transform.Find("heroCreate/choose/prefab(Clone)").gameObject);
        Host.Run(500);
        Assert.Empty(Host.Exceptions);
        GameObject hero = Data.localPlayer;
        Assert.True(hero);
        Assert.Equal(CtrlType.player, hero.GetComponent<State>().ctrlType);
        Assert.Equal(hero, Data.playerCtrl.Target);
        Assert.Equal(1, SaveGame.HeroListUseCount());
        Assert.Equal(1000, PlayerPrefs.GetInt(SaveKey.dataId + "0"));

        Host.Reset();
        Scenes.Start("level2");
        Host.Run(60);
        Assert.Empty(Host.Exceptions);
        hero = Data.localPlayer;
        State state = hero.GetComponent<State>();
        Assert.Equal("本地玩家(0)", hero.name);
        Assert.Equal(UnitData.save, state.unitData);
        Assert.Equal(CtrlType.player, state.ctrlType);
        Assert.Equal(hero, Data.playerCtrl.Target);
        Assert.Equal(Career.valiant, state.soulCore.career);
        Assert.Equal(1, SaveGame.HeroListUseCount());
        Assert.Null(Data.levelScript.Find("heroCreate(Clone)"));
    }

    [Fact]
    public void ATapOnTheGroundMovesTheControlledHero()
    {
        CreateHeroAndRunAgain();
        GameObject hero = Data.localPlayer;
        Vector3 start = hero.transform.position;
        // Below the hero, where no unit stands.
        EventSystem.Click(Data.gameUI.transform.Find("back").gameObject, new Vector2(Screen.width / 2, 10));
        Host.Run(30);
        Assert.True(Vector3.Distance(Data.movePoint, start) > 1);
        Assert.True(Vector3.Distance(hero.transform.position, Data.movePoint) < Vector3.Distance(start, Data.movePoint));
    }

    [Fact]
    public void ATapOnTheHeroHoldsItAndItStrikesAnEnemyThatComesOntoIt()
    {
        State hero = CreateHero(0, 0);
        Vector3 place = hero.transform.position;
        EventSystem.Click(Data.gameUI.transform.Find("back").gameObject, Camera.main.WorldToScreenPoint(place));
        Host.Run(5);
        Assert.True(hero.IsHold);
        State enemy = Spawn(0, 2, place);
        Host.Run(30);
        Assert.Equal(enemy.gameObject, hero.target);
        Assert.Equal(place, hero.transform.position);
    }

    [Fact]
    public void ATappedUnitShowsItsRingInTheColourOfItsRelation()
    {
        CreateHero(0, 0);
        State guard = GameObject.Find("guard1").GetComponent<State>();
        EventSystem.Click(Data.gameUI.transform.Find("back").gameObject, Camera.main.WorldToScreenPoint(guard.transform.position));
        Host.Run(1);
        Assert.Equal(Color.red, guard.transform.Find("selectUnit/ring").GetComponent<ParticleSystem>().startColor);
    }

    [Fact]
    public void XpAndSkillXpAreSavedAndComeBackWithTheHero()
    {
        CreateHeroAndRunAgain();
        SoulCore soulCore = Data.localPlayer.GetComponent<State>().soulCore;
        // Kills near the hero may already have given it some XP.
        int xp = soulCore.XP;
        soulCore.RewardHeroXp(Data.heroUp.LevelXP(1) + 10);
        soulCore.AddSkillXp(1001, "0");
        Assert.Equal(2, soulCore.level);

        // Read as soon as the hero is back, before the level's fights can give it more.
        Host.Reset();
        Scenes.Start("level2");
        for (int i = 0; i < 60 && !Data.localPlayer; i++)
            Host.Step();
        soulCore = Data.localPlayer.GetComponent<State>().soulCore;
        Assert.Equal(2, soulCore.level);
        Assert.Equal(xp + 10, soulCore.XP);
        Assert.Equal(1, soulCore.skillXp);
        // The new hero's first point, the level-up's and the skill XP's.
        Assert.Equal(3, soulCore.skillCount);
    }
}
