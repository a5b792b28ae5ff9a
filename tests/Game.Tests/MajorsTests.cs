using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnitSpace;
using Xunit;

/// <summary>
/// The passives a created hero's career and major give it (SoulCore.CareerBase): the valiant's
/// majors, the anger its hits give back and its frontal block; the general's command and
/// intellect, the ideaMan's strategy row, the adviser's politics; and a mirror (MirrorImage, SummonUnit) that runs out of time.
/// </summary>
[Collection("Host")]
public class MajorsTests : GameRun
{
    [Fact]
    public void ValiantMajorsAnswerItsAttacks()
    {
        // Force: each finished attack adds a quarter of forceSum as real damage, which armour
        // does not take off.
        State hero = CreateHero(0, 0);
        Assert.Equal(Major.force, hero.soulCore.major);
        State enemy = Beside(hero, 2);
        enemy.def = 1000;
        enemy.unitType = UnitType.Person;
        hero.IsAPRestore = false;
        hero.AP = 0;
        hero.monoCtrl.AttackUnit(enemy.gameObject);
        Host.Run(300);
        Assert.Empty(Host.Exceptions);
        Assert.True(enemy.HPBase - enemy.HP >= hero.soulCore.forceSum * 0.25f * 3);
        // RestoreAnger: each hit on a person gives back APRestore of anger.
        Assert.True(hero.AP >= hero.APRestore * 3);
        // CareerValiant: about one in four blows from the front is blocked, here 30 blows as an
        // attacker's AI lands them, face to face.
        State other = Beside(hero, 2);
        other.transform.position = hero.transform.position + hero.transform.forward * 2;
        other.transform.LookAt(hero.transform);
        int blocked = 0;
        for (int i = 0; i < 30; i++)
        {
            float hp = hero.HP;
            hero.AttackDamage(other.gameObject, 20, DamageType.attack);
            if (hero.HP == hp)
                blocked++;
        }
        Assert.InRange(blocked, 1, 15);
        Assert.Contains(hero.GetComponentsInChildren<Transform>(), point => point.name == "valiantBlock");

        // Agility: one in four attacks heals the hero by agilitySum.
        hero = CreateHero(0, 1);
        Assert.Equal(Major.agility, hero.soulCore.major);
        enemy = Beside(hero, 2);
        enemy.def = 1000;
        enemy.IsNoAtk = true;
        hero.IsHPRestore = false;
        hero.HP = 10;
        hero.monoCtrl.AttackUnit(enemy.gameObject);
        Host.Run(300);
        Assert.Empty(Host.Exceptions);
        Assert.True(hero.HP >= 10 + hero.soulCore.agilitySum);

        // Anger: one in four attacks gives a 4 s majorAnger buff of half to one and a half angerSum.
        hero = CreateHero(0, 2);
        Assert.Equal(Major.anger, hero.soulCore.major);
        enemy = Beside(hero, 2);
        enemy.IsNoAtk = true;
        // It stands the blows until one of them angers the hero.
        enemy.HPBase = enemy.HP = 5000;
        // An anger buff from the hero's fights in the level so far runs out first.
        for (int i = 0; i < 150 && Array.Exists(hero.buffList, b => b && b.name == "majorAnger"); i++)
            Host.Step();
        float atk = hero.atk;
        hero.monoCtrl.AttackUnit(enemy.gameObject);
        BuffInfo anger = null;
        for (int i = 0; i < 300 && !anger; i++)
        {
            Host.Step();
            foreach (GameObject buff in hero.buffList)
                if (buff && buff.name == "majorAnger")
                    anger = buff.GetComponent<BuffInfo>();
        }
        Assert.Empty(Host.Exceptions);
        Assert.NotNull(anger);
        Assert.InRange(anger.data, hero.soulCore.angerSum * 0.5f, hero.soulCore.angerSum * 1.5f);
        Assert.Equal(atk + anger.data, hero.atk, 3);
        Host.Run(5 * 30);
        Assert.Equal(atk, hero.atk, 3);
    }

    [Fact]
    public void GeneralsCommandAddsHPAndIntellectSharpensSoulSkills()
    {
        // Command: an HP buff of commandSum times pHP2, set a second after the start.
        State hero = CreateHero(1, 0);
        Assert.Equal(Major.command, hero.soulCore.major);
        Host.Run(45);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(hero.soulCore.commandSum * Data.pHP2, hero.HPMagic, 3);

        // Intellect: a soul skill's damage on a unit with no soul core grows 0.3% an intellect point.
        hero = CreateHero(1, 2);
        Assert.Equal(Major.intellect, hero.soulCore.major);
        State enemy = Beside(hero, 2);
        float hp = enemy.HP;
        enemy.SkillDamage(hero.gameObject, 100, DamageType.real, SkillType.soul);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(100 * (1 + hero.soulCore.intellectSum * 0.003f), hp - enemy.HP, 2);
    }

    [Fact]
    public void IdeaMansThirdRowIsStrategy()
    {
        Assert.Equal(Major.strategy, CreateHero(2, 2).soulCore.major);
    }

    [Fact]
    public void AdvisersPoliticsHealsFriendsAround()
    {
        // The adviser's first row: once a second, 0.3 politicsSum HP to each friend in search range.
        State hero = CreateHero(3, 0);
        Assert.Equal(Major.politics, hero.soulCore.major);
        // Ten more points from a book.
        hero.soulCore.AddBookValue(PropertyType.politics, 10);
        State friend = Beside(hero, 0);
        friend.IsHPRestore = false;
        friend.HP = 10;
        Host.Run(95);
        Assert.Empty(Host.Exceptions);
        Assert.InRange(friend.HP, 10 + hero.soulCore.politicsSum * 0.3f * 2, 10 + hero.soulCore.politicsSum * 0.3f * 4);
    }

    [Fact]
    public void AdvisersStrategySometimesRestoresHPAndMPOnACast()
    {
        // The adviser's third row; its first soul skill (OutwitWay) learned and cast from its slot.
        State hero = CreateHero(3, 2);
        Assert.Equal(Major.strategy, hero.soulCore.major);
        SkillInfo skill = Data.gameUI.transform.Find("skillSlot/0").GetComponent<UISkillShow>().skillInfo;
        Assert.Equal("OutwitWay", skill.name);
        skill.SkillLevelUp();
        Host.Run(5);
        hero.IsHPRestore = hero.IsMPRestore = false;
        hero.HPBase = hero.MPBase = 5000;
        // MP enough for the twelve casts' cost, so what they give back leaves HP and MP equal.
        hero.HP = 10;
        hero.MP = 10 + 12 * skill.skillActive.GetComponent<SpellParms>().levelParms[skill.parms].mp;
        // One in four casts gives back twice strategySum of each.
        for (int i = 0; i < 12; i++)
        {
            skill.coolDelay.gameObject.AddComponent<CoolDelayReset>();
            Host.Run(2);
            hero.monoCtrl.Spell(skill);
            Host.Run(30);
        }
        Assert.Empty(Host.Exceptions);
        float gain = hero.soulCore.strategySum * 2;
        Assert.True(gain > 0 && hero.HP - 10 >= gain, "HP " + hero.HP + " of " + gain);
        Assert.Equal(hero.HP, hero.MP);
    }

    // PuzzleAttack's mirror cannot cast or pick up; when its time is out its summon sends
    // SummonOver, which slows the enemies around it, and the caster's cloak buff ends.
    [Fact]
    public void AMirrorOutOfTimeSlowsTheEnemiesAroundAndTheCloakEnds()
    {
        Scenes.Start("level2");
        Host.Run(120);
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, "PuzzleAttack");
        State enemy = SkillsTests.NewUnit(2, 101, 0, 0);
        Data.cameraCtrl.LaunchCamera(true);
        Data.cameraCtrl.CameraToUnitAtOnce(caster.gameObject);
        caster.onScreen.ResetOnScreen();
        SkillsTests.Settle();
        enemy.monoCtrl.AttackUnit(caster.gameObject);
        Host.Run(10);
        float movSpd = enemy.movSpd;
        caster.monoCtrl.Spell(caster.skillOnGrid.skillInfos[0]);
        Host.Run(30);
        State mirror = enemy.target.GetComponent<State>();
        Assert.True(mirror.IsNoSpell && mirror.IsNoItem && !mirror.isHoldCorpse);
        Assert.True(caster.IsCloaking);
        Host.Run((int)(mirror.summonTime * 30) + 10);
        // The skill stops its caster, which clears AI_Spell's skill before AI_Spell reads it again,
        // and the mirror's death has no killer for its devote reward: two NullReferenceExceptions,
        // and nothing else.
        Assert.Equal(2, Host.Exceptions.Count);
        Assert.All(Host.Exceptions, e => Assert.IsType<NullReferenceException>(e));
        Assert.False(caster.IsCloaking);
        Assert.True(enemy.movSpd < movSpd);
    }
}
