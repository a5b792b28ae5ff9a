using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnitSpace;
using Xunit;

/// <summary>
/// The heroes' passive skills on a unit of level2, put on its grid as SkillsTests does, then left
/// to fight beside a friend against an enemy: each changes the stat its own code promises, on the
/// unit it promises, against a plain unit of the same kind far off. Those that answer a cast, a
/// friend's kill or a brush with death are shown on their own, and so are the passives the
/// ideaMan and adviser careers give a created hero.
/// </summary>
[Collection("Host")]
public class SkillPassiveTests : GameRun
{
    public SkillPassiveTests()
    {
        Scenes.Start("level2");
        Host.Run(120);
    }

    static float Stat(State state, string stat)
    {
        switch (stat)
        {
            case "atk": return state.atk;
            case "def": return state.def;
            case "atkSpd": return state.atkSpd;
            case "miss": return state.miss;
            case "HPRestore": return state.HPRestore;
            default: return state.HP;
        }
    }

    // How the owner meets the enemy: "fight" attacks it; "magic" attacks one whose armour takes
    // off nearly all of an attack, so what it loses is the skill's magic; "kill" attacks one about
    // to die; "hurt" is attacked by it at 1 HP; "leave" is attacked by such an armoured one, which
    // then walks off. least: the least change the skill's level 0 gives (a fall when negative).
    [Theory]
    [InlineData("ActionNorm", "leave", "enemy", "HP", -70)]
    [InlineData("AngerEye", "fight", "owner", "atk", 8)]
    [InlineData("ArmorSoldier", "fight", "friend", "def", 3)]
    [InlineData("ArmourAway", "fight", "enemy", "def", -3)]
    [InlineData("AttackDefense", "fight", "owner", "atk", 10)]
    [InlineData("AutoMissile", "magic", "enemy", "HP", -50)]
    [InlineData("Concentrate", "fight", "owner", "atkSpd", 0.15f)]
    [InlineData("FightPressure", "magic", "enemy", "HP", -70)]
    [InlineData("FireSoul", "magic", "enemy", "HP", -20)]
    [InlineData("GraspSituation", "magic", "owner", "miss", 5)]
    [InlineData("ImmortalLift", "hurt", "owner", "atkSpd", 0.45f)]
    [InlineData("MightyArray", "fight", "owner", "def", 3)]
    [InlineData("NiceFight", "fight", "owner", "miss", 10)]
    [InlineData("RowWin", "kill", "owner", "atk", 10)]
    [InlineData("SameEnemy", "magic", "owner", "atk", 5)]
    [InlineData("SunderArmor", "hurt", "owner", "HPRestore", 6)]
    [InlineData("WorkTogether", "fight", "owner", "def", 1)]
    public void PassiveChangesWhatItsCodePromises(string skill, string setup, string who, string stat, float least)
    {
        State owner = SkillsTests.NewUnit(0, 100, 0, 0, skill);
        State friend = SkillsTests.NewUnit(0, 99, 0, 0);
        State enemy = SkillsTests.NewUnit(2, 102, 0, 0);
        State plain = SkillsTests.NewUnit(0, 130, 0, 0);
        SkillsTests.Settle();
        if (setup == "magic" || setup == "leave")
            enemy.def = 1000;
        if (setup == "kill")
            enemy.HP = 1;
        if (setup == "hurt")
            owner.HP = 1;
        if (setup == "hurt" || setup == "leave")
            enemy.monoCtrl.AttackUnit(owner.gameObject);
        else
            owner.monoCtrl.AttackUnit(enemy.gameObject);
        if (setup == "leave")
        {
            Host.Run(300);
            enemy.monoCtrl.MoveToLoc(new Vector3(100, 0, 110));
        }
        Host.Run(setup == "hurt" ? 60 : setup == "leave" ? 150 : 300);
        Assert.Empty(Host.Exceptions);
        State unit = who == "owner" ? owner : who == "friend" ? friend : enemy;
        float change = Stat(unit, stat) - Stat(plain, stat);
        Assert.True(least > 0 ? change >= least : change <= least, skill + " changed " + stat + " by " + change);
    }

    // A mirror image takes none of the passive's buffs, and losing the skill finds nothing to undo.
    [Theory]
    [InlineData("SameEnemy", "sameEnemy")]
    [InlineData("WorkTogether", "workTogether")]
    public void AMirrorImageTakesNoCountedPassive(string skill, string buff)
    {
        State mirror = SkillsTests.NewUnit(0, 100, 0, 0, skill);
        mirror.gameObject.AddComponent<MirrorImage>();
        SkillsTests.Settle();
        Host.Step();
        Assert.DoesNotContain(mirror.buffList, b => b && b.name.StartsWith(buff));
        Skill.SKILL_SELL(mirror.gameObject, mirror.skillOnGrid.skillInfos[0]);
        Host.Step();
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void NearDeathTheOwnerCallsMilitia()
    {
        State owner = SkillsTests.NewUnit(0, 100, 0, 0, "LoyalMilitia");
        SkillsTests.Settle();
        owner.HP = owner.HPBase / 3;
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        int count = 0;
        foreach (Transform child in Data.levelBase)
        {
            State state = child.GetComponent<State>();
            if (state && state.IsSummoned && state.playerId == 0)
            {
                count++;
                Assert.Equal(owner.transform, state.GetComponent<Action_Follow>().Target);
            }
        }
        Assert.Equal(2, count);
    }

    [Fact]
    public void ACastDrainsEnemiesAroundAndShieldsTheOwner()
    {
        State owner = SkillsTests.NewUnit(0, 100, 0, 0, "FireBall", "PerfectIdea");
        State enemy = SkillsTests.NewUnit(2, 102, 0, 0);
        SkillsTests.Settle();
        owner.HP = 100;
        SkillInfo fireBall = owner.skillOnGrid.skillInfos[0];
        fireBall.spellTarget = enemy.gameObject;
        owner.monoCtrl.SpellEffect(fireBall);
        enemy.monoCtrl.AttackUnit(owner.gameObject);
        Host.Run(60);
        Assert.Empty(Host.Exceptions);
        // Level 0: 3 in 100 of the enemy's 200 HP, and no hurt for 3 s after the cast.
        Assert.InRange(owner.HP, 106, 107);
    }

    [Fact]
    public void AKillInTheHaloSometimesHealsTheOwner()
    {
        State owner = SkillsTests.NewUnit(0, 100, 0, 0, "DelayRestore");
        State friend = SkillsTests.NewUnit(0, 101, 0, 0);
        State[] enemies = new State[20];
        for (int i = 0; i < enemies.Length; i++)
            enemies[i] = SkillsTests.NewUnit(2, 102, 0, 0);
        SkillsTests.Settle();
        owner.HP = 50;
        // One in four of the friend's kills sends a heal of 100 HP to the owner.
        foreach (State enemy in enemies)
            enemy.SkillDamage(friend.gameObject, 1000, DamageType.real, SkillType.item);
        Host.Run(90);
        Assert.Empty(Host.Exceptions);
        Assert.True(owner.HP >= 150);
    }

    [Fact]
    public void IdeaManSoulSkillsBreakArmourAndAdviserSharesAFriendsLastBlows()
    {
        // The ideaMan's soul skill hits take 8 def and 15 magicDef off what they hit, for 5 s.
        State ideaMan = CreateHero(2, 0);
        Assert.Equal(Career.ideaMan, ideaMan.soulCore.career);
        State enemy = Beside(ideaMan, 2);
        float def = enemy.def;
        enemy.SkillDamage(ideaMan.gameObject, 10, DamageType.magic, SkillType.soul);
        Assert.Equal(def - 8, enemy.def);
        Host.Run(6 * 30);
        Assert.Equal(def, enemy.def);
        Assert.Empty(Host.Exceptions);

        // The adviser's halo: a friend in it under a third of its HP shares a blow with the
        // others in it.
        State adviser = CreateHero(3, 0);
        Assert.Equal(Career.adviser, adviser.soulCore.career);
        State friend = Beside(adviser, 0);
        State other = Beside(adviser, 0);
        friend.HP = friend.HPBase / 5;
        float hp = friend.HP;
        float otherHP = other.HP;
        friend.SkillDamage(adviser.gameObject, 20, DamageType.real, SkillType.item);
        Assert.Empty(Host.Exceptions);
        Assert.InRange(friend.HP, hp - 11, hp - 9);
        Assert.InRange(other.HP, otherHP - 11, otherHP - 9);
    }
}
