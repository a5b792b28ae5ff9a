using System;
using System.IO;
using UnityEngine;
using UnitSpace;
using Xunit;

/// <summary>
/// The unit skills of the UnitActive and UnitPassive tables on a unit of level2, put on its grid the
/// way SkillsTests.NewUnit does: actives cast through MonoCtrl and AI_Spell, passives working off
/// their owner's attacks.
/// </summary>
[Collection("Host")]
public class SkillUnitTests : GameRun
{
    public SkillUnitTests()
    {
        Scenes.Start("level2");
        Host.Run(120);
    }

    // Cast at an enemy beside the caster: it takes at least the level-0 damage the skill's own
    // code deals (less a little resisted; a plain blow or two of the two units may add to it).
    [Theory]
    [InlineData("FireDash", 60, 90)]
    [InlineData("FireRain", 120, 80)]
    [InlineData("FireStone", 60, 70)]
    [InlineData("StromHemmer", 60, 70)]
    [InlineData("FightGas", 60, 28)]
    [InlineData("Smash", 150, 36)]
    [InlineData("FireHeart", 120, 45)]
    [InlineData("FireMeteorite", 60, 90)]
    public void ActiveHurtsTheEnemy(string skill, int frames, float damage)
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, skill);
        State enemy = SkillsTests.NewUnit(2, 101, 0, 0);
        SkillsTests.Settle();
        float hp = enemy.HP;
        SkillInfo info = Cast(caster, enemy);
        Host.Run(frames);
        Assert.Empty(Host.Exceptions);
        Assert.True(info.coolDelay.OnCoolDelay);
        Assert.True(hp - enemy.HP >= damage);
    }

    // Cast at a spent friend with room for more: it gets back what level 0 of the skill gives.
    [Theory]
    [InlineData("RegainHPOnce", 500, 0, 0)]
    [InlineData("RegainMPOnce", 0, 50, 0)]
    [InlineData("RegainAPOnce", 0, 0, 20)]
    [InlineData("RegainAllOnce", 100, 50, 20)]
    public void ActiveRestoresTheFriend(string skill, float hp, float mp, float ap)
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, skill);
        State friend = SkillsTests.NewUnit(0, 101, 0, 0);
        SkillsTests.Settle();
        SkillInfo info = caster.skillOnGrid.skillInfos[0];
        friend.HPBase = friend.MPBase = friend.APBase = 2000;
        friend.HP = friend.MP = friend.AP = 1;
        info.spellTarget = friend.gameObject;
        caster.monoCtrl.SpellEffect(info);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        Assert.True(info.coolDelay.OnCoolDelay);
        Assert.InRange(friend.HP - 1, hp, hp + 5);
        Assert.InRange(friend.MP - 1, mp, mp + 5);
        Assert.InRange(friend.AP - 1, ap, ap + 5);
    }

    // The owner fights an enemy with a second one beside it: over eight seconds its plain blows
    // take about 85 from the one it strikes and none from the other; the passive adds to that.
    [Theory]
    [InlineData("AnimalPower", 100, 0)]
    [InlineData("Catapult", 120, 80)]
    [InlineData("MagicStar", 150, 150)]
    [InlineData("SpurtingAtk", 80, 5)]
    public void PassiveAddsToItsOwnersFight(string skill, float targetLoss, float nearLoss)
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, skill);
        State target = SkillsTests.NewUnit(2, 101, 0, 0);
        State near = SkillsTests.NewUnit(2, 101.5f, 0, 0);
        SkillsTests.Settle();
        float hp = target.HP;
        float nearHp = near.HP;
        caster.monoCtrl.AttackUnit(target.gameObject);
        Host.Run(240);
        Assert.Empty(Host.Exceptions);
        Assert.True(hp - target.HP >= targetLoss);
        Assert.True(nearHp - near.HP >= nearLoss);
    }
}
