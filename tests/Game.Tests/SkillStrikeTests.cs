using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The hero's strike skills (HeroActive) on a unit of level2, attached and cast as SkillsTests
/// does: the ones that hit at the cast (at once, by missile, by a field or a barrage at the point),
/// the ones that make their owner's next attacks strike harder, the sweep that hits beside the one
/// struck and the cloak whose strike slows.
/// </summary>
[Collection("Host")]
public class SkillStrikeTests : GameRun
{
    public SkillStrikeTests()
    {
        Scenes.Start("level2");
        Host.Run(120);
    }

    [Theory]
    [InlineData("BombArrow")]
    [InlineData("ShootHeart")]
    [InlineData("TigerCannon")]
    [InlineData("DecisiveChoose")]
    [InlineData("VoiceShock")]
    [InlineData("IronHorse")]
    [InlineData("ChargeHorse")]
    [InlineData("FireballRoll")]
    [InlineData("FlameBomb")]
    [InlineData("DragonBoat")]
    [InlineData("CometImpact")]
    [InlineData("OrderBall")]
    public void CastHitsTheEnemy(string name)
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, name);
        State enemy = SkillsTests.NewUnit(2, 101, 0, 0);
        // The same pair without the skill, out of the way: the two come to blows by themselves.
        SkillsTests.NewUnit(0, 300, 0, 0);
        State plainEnemy = SkillsTests.NewUnit(2, 301, 0, 0);
        SkillsTests.Settle();
        float hp = enemy.HP;

        SkillInfo skill = Cast(caster, enemy);
        Host.Run(150);
        Assert.Empty(Host.Exceptions);
        Assert.True(skill.coolDelay.OnCoolDelay);
        Assert.True(hp - enemy.HP > plainEnemy.HPBase - plainEnemy.HP, name);
    }

    [Theory]
    [InlineData("WolfSpear")]
    [InlineData("SnakeLance")]
    [InlineData("ThunderSword")]
    [InlineData("StrongCrossbows")]
    [InlineData("LatentShoot")]
    [InlineData("TotalLose")]
    [InlineData("ShootBomb")]
    public void CastMakesTheNextAttacksHitHarder(string name)
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, name);
        State enemy = SkillsTests.NewUnit(2, 101, 0, 0);
        // The same fight without the skill, out of the way.
        State plain = SkillsTests.NewUnit(0, 300, 0, 0);
        State plainEnemy = SkillsTests.NewUnit(2, 301, 0, 0);
        SkillsTests.Settle();
        float hp = enemy.HP;
        Assert.Equal(hp, plainEnemy.HPBase);

        Cast(caster, enemy);
        Host.Run(30);
        Assert.Equal(hp, enemy.HP);
        caster.monoCtrl.AttackUnit(enemy.gameObject);
        plain.monoCtrl.AttackUnit(plainEnemy.gameObject);
        Host.Run(120);
        Assert.Empty(Host.Exceptions);
        Assert.True(hp - enemy.HP > plainEnemy.HPBase - plainEnemy.HP, name);
    }

    [Fact]
    public void SweepHitsTheEnemiesBesideTheOneStruck()
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, "SweepEnemy");
        State enemy = SkillsTests.NewUnit(2, 101, 0, 0);
        State beside = SkillsTests.NewUnit(2, 101.4f, 0, 0);
        SkillsTests.Settle();
        float hp = beside.HP;

        Cast(caster, enemy);
        Host.Run(30);
        caster.monoCtrl.AttackUnit(enemy.gameObject);
        Host.Run(120);
        Assert.Empty(Host.Exceptions);
        Assert.True(beside.HP < hp, "beside " + (hp - beside.HP));
    }

    [Fact]
    public void CloakedOwnerSlowsWhatItStrikes()
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, "StealthAttack");
        State enemy = SkillsTests.NewUnit(2, 101, 0, 0);
        // A body to fade: the plain one a unit without its action model gets.
        Unit.ResetUnactionModel(caster);
        SkillsTests.Settle();

        // The cloak falls after a quarter turn, half the cast and 3 s of fading.
        Cast(caster, enemy);
        Host.Run(30 + 3 * 30);
        Assert.Empty(Host.Exceptions);
        Assert.True(caster.IsCloaking);
        caster.monoCtrl.AttackUnit(enemy.gameObject);
        Host.Run(120);
        Assert.Empty(Host.Exceptions);
        Assert.NotNull(enemy.triggerCtrl.GetComponent<UnitRetardMono>());
    }
}
