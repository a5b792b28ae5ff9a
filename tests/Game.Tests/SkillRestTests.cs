using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnitSpace;
using Xunit;

/// <summary>
/// The skills that need more than a plain soldier: a hero created the game's way casts those that
/// draw on its soul core or its skill bar (TrainSoldier, MentalityForce, the pools) and takes
/// control of a unit with ControlUnit; an archer of the level's data holds those that work on
/// missiles (Rebound, BoomTrack); a soldier those that work on its attacks and casts. MultipleArrow
/// is not here: nothing in the game asks its mono for the extra targets.
/// </summary>
[Collection("Host")]
public class SkillRestTests : GameRun
{
    public SkillRestTests()
    {
        Scenes.Start("level2");
        Host.Run(120);
    }

    // A hero of the given career (its first major) created in a new run of the level, with the
    // skills put on its grid as the grid loader does for saved units; a hero's skills are its soul
    // skills, learned as a skill point on the skill bar learns them.
    static State CreateHero(int career, params string[] skills)
    {
        State hero = CreateHero(career, 0);
        if (skills.Length > 0)
        {
            hero.skillOnGrid.SkillSkillInfos(skills, new int[skills.Length]);
            SkillsTests.Settle();
            foreach (SkillInfo skill in hero.skillOnGrid.skillInfos)
                skill.SkillLevelUp();
            SkillsTests.Settle();
        }
        return hero;
    }

    // An archer (type 1 of the level's data) started by its AI, with one skill as NewUnit gives.
    static State Archer(int playerId, float x, string skill)
    {
        GameObject unit = Unit.UnitCreate(1, playerId, 1, -1, 0, new Vector3(x, 0, 100));
        unit.AddComponent<Action_LaunchAI>();
        if (skill != null)
        {
            FightSkill fight = new FightSkill();
            fight.assign = new FightAssign[] { new FightAssign() };
            fight.assign[0].skill = skill;
            unit.GetComponent<ScreenUnitFrame>().SkillBaseData(fight);
        }
        return unit.GetComponent<State>();
    }

    [Fact]
    public void HeroTrainsAGeneralAtThePoint()
    {
        State hero = CreateHero(0, "TrainSoldier");
        SkillInfo skill = hero.skillOnGrid.skillInfos[0];
        skill.spellPoint = hero.transform.position + new Vector3(3, 0, 0);
        hero.monoCtrl.SpellEffect(skill);
        Host.Run(60);
        Assert.Empty(Host.Exceptions);
        Assert.True(skill.coolDelay.OnCoolDelay);
        Assert.Equal(1, Summoned(hero.playerId, "将军"));
    }

    [Fact]
    public void HeroMindAddsItsIntellectAndPoliticsToItsBlows()
    {
        // The adviser's soul core has intellect and politics.
        State hero = CreateHero(3, "MentalityForce");
        SkillInfo skill = hero.skillOnGrid.skillInfos[0];
        Vector3 near = hero.transform.position + new Vector3(1, 0, 0);
        State enemy = Unit.UnitCreate(0, 2, 1, -1, 0, near).GetComponent<State>();
        enemy.gameObject.AddComponent<Action_LaunchAI>();
        Host.Run(5);
        enemy.def = 1000;
        hero.MP = hero.MPBase = 1000;
        hero.monoCtrl.Spell(skill);
        Host.Run(30);
        float hp = enemy.HP;
        hero.monoCtrl.AttackUnit(enemy.gameObject);
        Host.Run(60);
        Assert.Empty(Host.Exceptions);
        float bonus = (hero.soulCore.intellectSum + hero.soulCore.politicsSum) * skill.skillActive.GetComponent<MentalityForce>().Rate() * 0.01f;
        Assert.True(bonus > 0);
        Assert.True(hp - enemy.HP >= bonus * 0.9f, "lost " + (hp - enemy.HP) + " of " + bonus);
        Assert.True(hero.MP < 1000);
    }

    // A general pays its skills with MP: ChargeHorn costs 30 at level 0; with less the cast is
    // refused with the tip.
    [Fact]
    public void ACastSpendsItsMPAndTooLittleRefusesIt()
    {
        State hero = CreateHero(1, "ChargeHorn");
        SkillInfo skill = hero.skillOnGrid.skillInfos[0];
        hero.MP = 10;
        hero.monoCtrl.Spell(skill);
        Host.Run(30);
        Assert.False(skill.coolDelay.OnCoolDelay);
        Assert.Equal("<color=#ff0000>Cannot cast: needs 30 MP.</color>", Data.gameUI.transform.Find("tips").GetComponent<UnityEngine.UI.Text>().text);
        hero.MP = 100;
        hero.monoCtrl.Spell(skill);
        Host.Run(30);
        Assert.True(skill.coolDelay.OnCoolDelay);
        Assert.InRange(hero.MP, 70, 72);
    }

    // Career 0 spends AP, career 1 MP; the HP pool is slot 1, the AP or MP one slot 0. Level 0
    // of a pool gives 5 in 100 of its 2000 HP, or 10 in 100 of its 200 AP or 1000 MP.
    [Theory]
    [InlineData(0, 1, "HP", 100)]
    [InlineData(0, 0, "AP", 20)]
    [InlineData(1, 0, "MP", 100)]
    public void APoolTappedRefillsTheHero(int career, int slot, string pool, float gain)
    {
        State hero = CreateHero(career);
        hero.HPBase = hero.MPBase = hero.APBase = 5000;
        hero.HP = hero.MP = hero.AP = 1;
        Host.Run(5);
        EventSystem.Click(Data.gameUI.transform.Find("poolSlot/" + slot + "/icon").gameObject);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        float value = pool == "HP" ? hero.HP : pool == "MP" ? hero.MP : hero.AP;
        Assert.InRange(value - 1, gain, gain + 5);
    }

    [Fact]
    public void ATapOnAUnitWithControlUnitTakesControlOfIt()
    {
        State hero = CreateHero(0);
        Vector3 near = hero.transform.position + new Vector3(8, 0, 0);
        GameObject unit = SkillsTests.NewUnit(hero.playerId, near.x, 0, 0, "ControlUnit").gameObject;
        unit.transform.position = near;
        SkillsTests.Settle();
        Vector3 tap = Camera.main.WorldToScreenPoint(unit.transform.position + Vector3.up);
        EventSystem.Click(Data.gameUI.transform.Find("back").gameObject, tap);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(unit, Data.playerCtrl.Target);
    }

    [Fact]
    public void ReboundSendsAnArcherShotBack()
    {
        State holder = SkillsTests.NewUnit(0, 100, 0, 0, "Rebound");
        State archer = Archer(2, 103, null);
        SkillsTests.Settle();
        SkillInfo skill = holder.skillOnGrid.skillInfos[0];
        // Only a unit on screen shoots missiles; off screen its blows land at once.
        Camera.main.GetComponent<CameraCtrl>().CameraToUnitAtOnce(holder.gameObject);
        holder.monoCtrl.Spell(skill);
        Host.Run(30);
        float hp = holder.HP;
        float archerHp = archer.HP;
        archer.monoCtrl.AttackUnit(holder.gameObject);
        Host.Run(90);
        Assert.Empty(Host.Exceptions);
        // The arrows turn back on the archer and leave the holder unhurt.
        Assert.True(archerHp - archer.HP > 0);
        Assert.True(holder.HP >= hp);
    }

    [Fact]
    public void BoomTrackFiresAtATargetThatGetsAway()
    {
        State archer = Archer(0, 100, "BoomTrack");
        State enemy = SkillsTests.NewUnit(2, 103, 0, 0);
        SkillsTests.Settle();
        archer.monoCtrl.AttackUnit(enemy.gameObject);
        Host.Run(60);
        // Beyond its 1200 yards the archer gives its life for a missile that leaves on the target
        // a ghost of its side, 60 HP and 20 attack at level 0, sent to strike it.
        enemy.transform.position = new Vector3(115, 0, 100);
        Host.Run(150);
        // The archer's own death has no killer, so its devote reward throws, and nothing else.
        Assert.IsType<NullReferenceException>(Assert.Single(Host.Exceptions));
        Assert.True(archer.IsDead);
        State ghost = null;
        foreach (State unit in enemy.GetComponentsInChildren<State>())
        {
            if (unit != enemy)
                ghost = unit;
        }
        Assert.Equal("附骨晶鬼", ghost.unitName);
        Assert.Equal(archer.playerId, ghost.playerId);
        Assert.Equal(60, ghost.HP);
        Assert.Equal(20, ghost.atk);
        Assert.Equal(enemy.gameObject, ghost.target);
    }

    [Fact]
    public void BreakDefendLowersTheDefenceOfWhatItsOwnerStrikes()
    {
        State owner = SkillsTests.NewUnit(0, 100, 0, 0, "BreakDefend");
        State enemy = SkillsTests.NewUnit(2, 101, 0, 0);
        // It stands, so the two don't walk through each other on the stand-in's straight paths.
        enemy.IsNoMove = true;
        SkillsTests.Settle();
        float def = enemy.def;
        // Each blow, as it is about to land, takes 5 def off what it strikes for 3 s at level 0.
        owner.monoCtrl.AttackUnit(enemy.gameObject);
        Host.Run(90);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(def - 5, enemy.def);
    }

    [Fact]
    public void FightSupplyRaisesThePlayersPools()
    {
        State hero = CreateHero(0);
        SkillsTests.NewUnit(hero.playerId, 100, 0, 0, "FightSupply");
        SkillsTests.Settle();
        Assert.Empty(Host.Exceptions);
        // Level 0 of the skill lifts the pools to their level 1: 4000 HP.
        Assert.Equal(4000, Data.meshManage.poolSlot.GetComponent<UIPoolData>().poolHPMax);
    }

    [Fact]
    public void SkillSpeedQuickensItsOwnerAfterFiveCasts()
    {
        State owner = SkillsTests.NewUnit(0, 100, 0, 0, "SkillSpeed", "SummonNone");
        SkillsTests.Settle();
        SkillInfo skill = owner.skillOnGrid.skillInfos[1];
        float atkSpd = owner.atkSpd;
        for (int i = 0; i < 5; i++)
        {
            skill.coolDelay.gameObject.AddComponent<CoolDelayReset>();
            Host.Run(2);
            owner.monoCtrl.Spell(skill);
            Host.Run(30);
        }
        Assert.Empty(Host.Exceptions);
        Assert.True(owner.atkSpd > atkSpd, "atkSpd " + owner.atkSpd + " of " + atkSpd);
    }
}
