/*
 * Each test makes a hero through the base class's CreateHero, advances the game with Host.Run,
 * presses buttons found by their path under Data.gameUI with EventSystem.Click, and then checks
 * the hero's State, Unit.playerTeam and what PlayerPrefs hold. The Host collection stops these
 * tests from running in parallel with other classes in it, because they share one host and its
 * static game data. Most tests also assert that Host.Exceptions is empty after running, so
 * anything the host gathered there during the frames fails the test.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnitSpace;
using Xunit;

/// <summary>
/// The hero's life from the start: its name from its story, its level points spent on the point
/// panel, each career's main and soul skills, devote from kills opening the next hero's creation,
/// a dead hero reviving, a continued game's gold and devote, and the start's loading overlay,
/// settings and movie speaker.
/// </summary>
[Collection("Host")]
public class HeroLifeTests : GameRun
{
    [Fact]
    public void TheHeroIsNamedByItsStoryAndTheCreationsTalkHasASpeaker()
    {
        State hero = CreateHero(1, 0);
        Assert.Equal("General", hero.unitName);
        Assert.Equal("soldier", Data.meshManage.meshMovie.talker.text);
    }

    [Fact]
    public void ALevelPointGoesIntoForceFromThePointPanel()
    {
        State hero = CreateHero(0, 0);
        // This is exactly the XP for level 1, so one level point is pending after a few runs.
        // forceSum is read only after that, so the +1 below is measured from the levelled hero.
        hero.soulCore.RewardHeroXp(Data.heroUp.LevelXP(1));
        Host.Run(5);
        Assert.Equal(1, hero.soulCore.levelCount);
        float force = hero.soulCore.forceSum;

        // The left column's first button is the pending level point.
        EventSystem.Click(Data.gameUI.transform.Find("left").GetChild(1).gameObject);
        Assert.True(Data.meshManage.meshPoint.IsOpen);
        EventSystem.Click(Data.gameUI.transform.Find("point/force").gameObject);
        Host.Run(5);
        Assert.Empty(Host.Exceptions);
        // The comparison uses 3 decimal places because forceSum is a float.
        Assert.Equal(force + 1, hero.soulCore.forceSum, 3);
        Assert.Equal(0, SaveKey.LevelCountGet("0"));
        // The assign array is indexed from PropertyType.soul, so force's entry sits at force minus
        // soul. Spending the point also drops the saved level count back to 0.
        Assert.Equal(1, PlayerPrefsA.GetIntArray(SaveKey.assign + "0")[PropertyType.force - PropertyType.soul]);
        Assert.False(Data.meshManage.meshPoint.IsOpen);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    public void EachCareerHasItsMainSkillAndThreeSoulSkillsOnTheBar(int career)
    {
        // Every career from 0 to 3 must give the same bar layout: soul skills in slots 0 to 2 and
        // the main skill in slot 3. Assert.Same requires these to be the very objects, not copies.
        State hero = CreateHero(career, 0);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(4, hero.skillOnGrid.skillInfos.Length);
        for (int i = 0; i < 3; i++)
        {
            Assert.Same(hero.soulCore.soulsSkill[i], hero.skillOnGrid.skillInfos[i]);
            Assert.NotNull(hero.soulCore.soulsSkill[i].skillActive);
        }
        Assert.Same(hero.soulCore.mainSkill, hero.skillOnGrid.skillInfos[3]);
        Assert.Equal(1, hero.soulCore.skillCount);
    }

    [Fact]
    public void AKillsDevoteOpensTheNextHerosCreation()
    {
        State hero = CreateHero(1, 0);
        // Devote is set one short of the threshold in heroDevote[1], so the creation button stays
        // hidden until the kill below adds at least one more.
        Unit.playerTeam.PlayerDevoteData(0, Data.heroDevote.heroDevote[1] - 1);
        Transform create = Data.gameUI.transform.Find("heroCreate/heroUI/create");
        Assert.False(create.gameObject.activeInHierarchy);

        State enemy = Beside(hero, 2);
        // The hero is the source and the enemy takes the damage. The test relies on 5000 real
        // damage killing the enemy so that the kill is credited to the hero.
        enemy.SkillDamage(hero.gameObject, 5000, DamageType.real, SkillType.soul);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        Assert.True(Unit.playerTeam.playerSet[0].devote >= Data.heroDevote.heroDevote[1]);
        Assert.True(create.gameObject.activeInHierarchy);
    }

    [Fact]
    public void ADeadHeroRevivesAndItsRevivesLeftAreSaved()
    {
        State hero = CreateHero(1, 0);
        State enemy = Beside(hero, 2);
        hero.SkillDamage(enemy.gameObject, 50000, DamageType.real, SkillType.soul);
        Host.Run(5);
        Assert.True(hero.IsDead);
        Host.Run(300);
        Assert.Empty(Host.Exceptions);
        Assert.False(hero.IsDead);
        Assert.True(hero.HP > 0);
        // After one revive, the save holds 2 under this key.
        Assert.Equal(2, PlayerPrefs.GetInt("2relive-1"));
    }

    [Fact]
    public void AContinuedGameHasTheGoldAndDevoteOfTheSave()
    {
        CreateHero(1, 0);
        Unit.playerTeam.PlayerGoldData(0, 50);
        Unit.playerTeam.PlayerDevoteData(0, 7);
        // Gold is compared with the value read here, not with 50, while devote is compared with
        // the 7 passed in.
        int gold = Unit.playerTeam.playerSet[0].gold;

        // Reset writes PlayerPrefs out and forgets them, so starting level2 again must load the
        // gold and devote from the save.
        Host.Reset();
        Scenes.Start("level2");
        Host.Run(60);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(gold, Unit.playerTeam.playerSet[0].gold);
        Assert.Equal(7, Unit.playerTeam.playerSet[0].devote);
    }

    [Fact]
    public void TheStartEndsTheLoadingAndTakesTheSavedSettings()
    {
        PlayerPrefs.SetInt("checkunit", 1);
        Scenes.Start("level2");
        Host.Run(30);
        Assert.True(Data.isReadLoad);
        Host.Run(400);
        Assert.False(Data.isReadLoad);
        Assert.False(Data.isOnLoading);
        Assert.False(Data.ON_MAIN_GUI);
        Assert.Empty(Object.FindObjectsOfType<LoadingImage>());

        // The settings come with the UI on the new hero.
        EventSystem.Click(Data.gameUI.transform.Find("heroCreate/choose").GetChild(1).gameObject);
        Host.Run(60);
        // The same choose button is pressed a second time, after 60 runs. The long run after it
        // gives the new hero and its settings toggle time to appear before they are checked.
        EventSystem.Click(Data.gameUI.transform.Find("heroCreate/choose").GetChild(1).gameObject);
        Host.Run(500);
        Assert.True(Data.isChectUnit);
        Assert.True(Data.meshManage.meshSeco.meshSet.checkunitT.isOn);
    }
}
