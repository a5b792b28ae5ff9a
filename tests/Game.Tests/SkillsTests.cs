using System;
using System.IO;
using UnityEngine;
using UnitSpace;
using Xunit;

/// <summary>
/// Skills on a unit of level2: a skillType prefab attached through the grid (SkillOnGrid), set up by
/// SkillInfoStart and made live by SKILL_Done, then cast through MonoCtrl and AI_Spell, hitting and
/// cooling down; the AI casts its skills through Action_AISkill. One skill of each kind: a target
/// damage skill (FireBall), a missile bursting around its target (AirExplosion), a passive on the
/// attack-end event (Stune), a summon (SummonNone) and a halo dropped at a point (WinFlag).
/// </summary>
[Collection("Host")]
public class SkillsTests : GameRun
{
    public SkillsTests()
    {
        Scenes.Start("level2");
        Host.Run(120);
    }

    // A unit of the level's data as a spawn group makes it (type 0, the soldier), started by its AI,
    // with the skills of its FightSkill: ScreenUnitFrame hands them to Action_AISkill, which puts
    // each skillType prefab on the unit's grid at the given level.
    internal static State NewUnit(int playerId, float x, int level, int chance, params string[] skills)
    {
        GameObject unit = Unit.UnitCreate(0, playerId, 1, -1, 0, new Vector3(x, 0, 100));
        unit.AddComponent<Action_LaunchAI>();
        if (skills.Length > 0)
        {
            FightSkill fight = new FightSkill();
            fight.chance = chance;
            fight.interval = 1;
            fight.assign = new FightAssign[skills.Length];
            for (int i = 0; i < skills.Length; i++)
            {
                fight.assign[i] = new FightAssign();
                fight.assign[i].skill = skills[i];
                fight.assign[i].level = level;
                fight.assign[i].chance = chance;
            }
            unit.GetComponent<ScreenUnitFrame>().SkillBaseData(fight);
        }
        return unit.GetComponent<State>();
    }

    // Two frames for ScreenUnitFrame, one for Action_AISkillFrame, five for SkillInfoStart and two
    // for SKILL_Done.
    internal static void Settle()
    {
        Host.Run(12);
    }

    [Fact]
    public void UnitCastsAtTargetHitsItAndCoolsDown()
    {
        State caster = NewUnit(0, 100, 0, 0, "FireBall");
        State enemy = NewUnit(2, 104, 0, 0);
        Settle();
        SkillInfo fireBall = caster.skillOnGrid.skillInfos[0];
        Assert.Empty(Host.Exceptions);
        Assert.Same(caster.gameObject, fireBall.owner);
        Assert.Equal(SpellType.unit, fireBall.spellType);
        Assert.Equal("Fire Ball", fireBall.typeName);
        Assert.False(fireBall.coolDelay.OnCoolDelay);

        // What the targeting UI does once a target is picked.
        float hp = enemy.HP;
        fireBall.spellTarget = enemy.gameObject;
        caster.monoCtrl.SpellEffect(fireBall);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        // Level 0 of the skill: 75 magic damage, a little of it resisted.
        Assert.InRange(hp - enemy.HP, 70f, 75f);
        Assert.True(fireBall.coolDelay.OnCoolDelay);
        Assert.False(fireBall.SpellSkillCondition(caster, true));

        Host.Run(8 * 30);
        Assert.False(fireBall.coolDelay.OnCoolDelay);
        Assert.True(fireBall.SpellSkillCondition(caster, true));
    }

    [Fact]
    public void PassiveStunsWhatItsOwnerHits()
    {
        UnityEngine.Random.InitState(1);
        State caster = NewUnit(0, 100, 4, 0, "Stune");
        State enemy = NewUnit(2, 104, 0, 0);
        Settle();
        Assert.NotNull(caster.triggerCtrl.GetComponent<StuneMono>());

        // 15 in 100 of its attacks stun.
        caster.monoCtrl.AttackUnit(enemy.gameObject);
        bool stunned = false;
        for (int i = 0; i < 900 && !stunned; i++)
        {
            Host.Step();
            stunned = enemy.IsStunned;
        }
        Assert.Empty(Host.Exceptions);
        Assert.True(stunned);
    }

    [Fact]
    public void SelfSkillTappedSummonsFightersForItsOwner()
    {
        State caster = NewUnit(0, 100, 0, 0, "SummonNone");
        Settle();
        SkillInfo summon = caster.skillOnGrid.skillInfos[0];

        // A tap on the skill's slot: a skill with no target casts at once.
        caster.monoCtrl.Spell(summon);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        Assert.True(summon.coolDelay.OnCoolDelay);
        int count = 0;
        foreach (Transform child in Data.levelBase)
        {
            State state = child.GetComponent<State>();
            if (state && state.IsSummoned)
            {
                count++;
                Assert.Equal(0, state.playerId);
                Assert.Equal("剑兵", state.unitName);
            }
        }
        Assert.Equal(2, count);
    }

    [Fact]
    public void FlagAtPointGivesFriendsInRangeItsHaloUntilItFalls()
    {
        State caster = NewUnit(0, 100, 0, 0, "WinFlag");
        State friend = NewUnit(0, 103, 0, 0);
        State enemy = NewUnit(2, 104, 0, 0);
        Settle();
        SkillInfo flag = caster.skillOnGrid.skillInfos[0];
        float atk = friend.atk;
        float enemyAtk = enemy.atk;

        // What the targeting UI does once a point is picked.
        flag.spellPoint = new Vector3(102, 0, 100);
        caster.monoCtrl.SpellEffect(flag);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(atk + 10, friend.atk);
        Assert.Equal(enemyAtk, enemy.atk);

        Host.Run(10 * 30);
        Assert.Equal(atk, friend.atk);
    }

    [Fact]
    public void MissileBurstsOnTargetAndHalfHitsEnemiesAround()
    {
        State caster = NewUnit(0, 100, 0, 0, "AirExplosion");
        // All within the caster's search, which is where the skill looks for units around.
        State friend = NewUnit(0, 100.5f, 0, 0);
        State target = NewUnit(2, 101, 0, 0);
        State near = NewUnit(2, 101.4f, 0, 0);
        Settle();
        SkillInfo skill = caster.skillOnGrid.skillInfos[0];
        float hp = target.HP;

        skill.spellTarget = target.gameObject;
        caster.monoCtrl.SpellEffect(skill);
        // A quarter turn, half the cast, and the missile's flight; the half stun around (0.5 s) is
        // still on.
        Host.Run(40);
        Assert.Empty(Host.Exceptions);
        Assert.True(skill.coolDelay.OnCoolDelay);
        // Level 0: 75 and a 1 s stun to the target, half of both around (less a little resisted,
        // plus what the units nearby strike); friends are spared.
        Assert.True(hp - target.HP > 70);
        Assert.True(hp - near.HP > 35);
        Assert.True(target.IsStunned);
        Assert.NotNull(near.triggerCtrl.GetComponent<UnitStuneMono>());
        Assert.Null(friend.triggerCtrl.GetComponent<UnitStuneMono>());
    }
}
