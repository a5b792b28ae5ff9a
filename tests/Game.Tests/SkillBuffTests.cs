using System;
using System.IO;
using UnityEngine;
using UnitSpace;
using Xunit;

/// <summary>
/// The hero skills that build, summon or lift their own side, attached and cast the way
/// SkillsTests does: summons and buildings come for the caster's player; buffs and auras raise a
/// stat of the caster or of the friend they are cast on.
/// </summary>
[Collection("Host")]
public class SkillBuffTests : GameRun
{
    public SkillBuffTests()
    {
        Scenes.Start("level2");
        Host.Run(120);
    }

    // A tap on the slot for a skill with no target; the point or unit the targeting UI picks for
    // the others.
    static void Cast(State caster, SkillInfo skill, State target)
    {
        if (skill.spellType == SpellType.none)
        {
            caster.monoCtrl.Spell(skill);
        }
        else
        {
            skill.spellTarget = target.gameObject;
            skill.spellPoint = target.transform.position;
            caster.monoCtrl.SpellEffect(skill);
        }
    }

    [Theory]
    [InlineData("CannonTower", "炮塔", 1, 1)]
    [InlineData("LifeSpring", "活力之泉", 1, 1)]
    [InlineData("FlagSoldier", "八旗斧兵", 1, 1)]
    // The camp sends out its first spider one interval (4 s) after it stands.
    [InlineData("BarrackWarrior", "蜘蛛营地", 1, 1)]
    [InlineData("BarrackWarrior", "机械蜘蛛", 1, 5)]
    public void SkillSummonsForTheCastersPlayer(string skillName, string unitName, int count, int seconds)
    {
        State caster = SkillsTests.NewUnit(3, 100, 0, 0, skillName);
        State friend = SkillsTests.NewUnit(3, 102, 0, 0);
        SkillsTests.Settle();
        SkillInfo skill = caster.skillOnGrid.skillInfos[0];

        Cast(caster, skill, friend);
        Host.Run(30 * seconds);
        Assert.Empty(Host.Exceptions);
        Assert.True(skill.coolDelay.OnCoolDelay);
        Assert.Equal(count, Summoned(3, unitName));
    }

    [Theory]
    [InlineData("ChargeHorn", "atkSpd", false)]
    [InlineData("CornerPower", "HPRestore", false)]
    [InlineData("CrisisSense", "atkSpd", false)]
    [InlineData("ForceWhips", "atkSpd", false)]
    [InlineData("KnifeShadow", "atk", false)]
    [InlineData("OfficerAnger", "atk", false)]
    [InlineData("SilentGod", "atkSpd", false)]
    [InlineData("WineRice", "HPRestore", false)]
    [InlineData("Metamorphosis", "HP", false)]
    // Takes its share of the attack of the enemies around.
    [InlineData("OutwitWay", "atk", false)]
    [InlineData("FlameArmour", "def", true)]
    [InlineData("MedicalBox", "HP", true)]
    public void SkillRaisesAStatOfItsSide(string skillName, string stat, bool onFriend)
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, skillName);
        // Both within the caster's search, where the auras look for units.
        State friend = SkillsTests.NewUnit(0, 101, 0, 0);
        // An enemy that stands still: in the world (its collider on) but with no AI started.
        Unit.UnitCreate(0, 2, 1, -1, 0, new Vector3(101.4f, 0, 100)).GetComponent<BoxCollider>().enabled = true;
        SkillsTests.Settle();
        SkillInfo skill = caster.skillOnGrid.skillInfos[0];
        State target = onFriend ? friend : caster;
        target.HP -= 100;
        float before = Stat(target, stat);

        Cast(caster, skill, friend);
        Host.Run(45);
        Assert.Empty(Host.Exceptions);
        Assert.True(Stat(target, stat) > before, stat + " " + before + " -> " + Stat(target, stat));
    }

    [Fact]
    public void CrisisSensesAttackSpeedGoesWithTheSkill()
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, "CrisisSense");
        SkillsTests.Settle();
        SkillInfo skill = caster.skillOnGrid.skillInfos[0];
        float atkSpd = caster.atkSpd;

        Cast(caster, skill, caster);
        Host.Run(45);
        Assert.True(caster.atkSpd > atkSpd);
        Skill.SKILL_SELL(caster.gameObject, skill);
        Host.Step();
        Assert.Empty(Host.Exceptions);
        Assert.Equal(atkSpd, caster.atkSpd);
    }

    [Fact]
    public void WhipsLiftTheFriendsAttackAsItStrikes()
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, "BrutalWhips");
        State friend = SkillsTests.NewUnit(0, 101, 0, 0);
        State enemy = SkillsTests.NewUnit(2, 101.4f, 0, 0);
        SkillsTests.Settle();
        SkillInfo skill = caster.skillOnGrid.skillInfos[0];
        float atk = friend.atk;

        Cast(caster, skill, friend);
        Host.Run(30);
        friend.monoCtrl.AttackUnit(enemy.gameObject);
        Host.Run(90);
        Assert.Empty(Host.Exceptions);
        // Level 0: 30 more for each attack begun, up to five.
        Assert.True(friend.atk >= atk + 30);
        Assert.Equal(0f, (friend.atk - atk) % 30);
    }

    [Fact]
    public void EnemyTakenOverFightsForTheCasterUntilTheTimeIsOut()
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, "ArmChange");
        State enemy = SkillsTests.NewUnit(2, 101.4f, 0, 0);
        SkillsTests.Settle();
        SkillInfo skill = caster.skillOnGrid.skillInfos[0];

        Cast(caster, skill, enemy);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(0, enemy.playerId);

        // Level 0: 8 seconds.
        Host.Run(30 * 8);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(2, enemy.playerId);
    }

    [Theory]
    [InlineData("ImmuneShield")]
    [InlineData("MajorShield")]
    public void ShieldTakesTheBlowsOfItsCaster(string skillName)
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, skillName);
        SkillsTests.Settle();
        SkillInfo skill = caster.skillOnGrid.skillInfos[0];
        caster.MP = caster.MPBase = 100;

        Cast(caster, skill, caster);
        Host.Run(45);
        float hp = caster.HP;
        caster.SkillDamage(caster.gameObject, 50, DamageType.real, SkillType.soul);
        Assert.Empty(Host.Exceptions);
        // The immune shield takes the whole blow, the major shield half of it for mana.
        Assert.True(hp - caster.HP < 30, hp + " -> " + caster.HP);
    }

    [Fact]
    public void TheTwoFlagSoldiersMergeIntoOne()
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, "FlagSoldier", "MergeSoldier");
        // An archer's reach, so that its search (where the merge looks) holds both soldiers.
        caster.atkRange = 300;
        SkillsTests.Settle();
        SkillInfo flag = Array.Find(caster.skillOnGrid.skillInfos, s => s.scriptName == "FlagSoldier");
        SkillInfo merge = Array.Find(caster.skillOnGrid.skillInfos, s => s.scriptName == "MergeSoldier");
        caster.monoCtrl.Spell(flag);
        Host.Run(30);
        State[] soldiers = Array.FindAll(UnityEngine.Object.FindObjectsOfType<State>(), s => s.GetComponent<MergeSoldierMark>());
        Assert.Equal(2, soldiers.Length);
        float hp = soldiers[0].HPBase + soldiers[1].HPBase;

        merge.spellPoint = (soldiers[0].transform.position + soldiers[1].transform.position) / 2;
        caster.monoCtrl.SpellEffect(merge);
        Host.Run(45);
        Assert.Empty(Host.Exceptions);
        Assert.True(soldiers[0] == null && soldiers[1] == null);
        State merged = Assert.Single(UnityEngine.Object.FindObjectsOfType<State>(), s => s.name == "trainMerge");
        Assert.Equal(0, merged.playerId);
        Assert.Same(caster.transform, merged.GetComponent<Action_Follow>().Target);
        // Level 0: its own health and half of the two soldiers'.
        float own = ((GameObject)Resources.Load("unitType/trainMerge")).GetComponent<State>().HPBase;
        Assert.Equal(own + (int)(hp * 0.5f), merged.HPBase);
    }

    [Fact]
    public void EnemiesAroundAreForcedToStrikeEachOther()
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, "ForceCooperate");
        State first = SkillsTests.NewUnit(2, 101, 0, 0);
        State second = SkillsTests.NewUnit(2, 101.4f, 0, 0);
        SkillsTests.Settle();
        SkillInfo skill = caster.skillOnGrid.skillInfos[0];

        caster.monoCtrl.Spell(skill);
        Host.Run(30);
        Assert.Same(second.gameObject, first.target);
        Assert.Same(first.gameObject, second.target);
        Host.Run(90);
        Assert.Empty(Host.Exceptions);
    }

    static float Stat(State state, string stat)
    {
        return (float)typeof(State).GetField(stat).GetValue(state);
    }
}
