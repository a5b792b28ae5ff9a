using System;
using System.IO;
using UnityEngine;
using UnitSpace;
using Xunit;

/// <summary>
/// The hero's area and field skills (HeroActive): each cast through MonoCtrl and AI_Spell at a
/// point or a unit, leaving its field (a sphere or box collider, a summoned whirlwind, a halo) or
/// its mark on the units caught, which then suffer what the skill's own code promises.
/// </summary>
[Collection("Host")]
public class SkillAreaTests : GameRun
{
    public SkillAreaTests()
    {
        Scenes.Start("level2");
        Host.Run(120);
    }

    // The unit caught (an enemy, or a wounded friend for the healing fog) stands out of reach of
    // the caster's and its own search, so nothing but the skill touches it.
    [Theory]
    [InlineData("FireFog", "hurt")]
    [InlineData("WaterFog", "healed")]
    [InlineData("FlashThunder", "hurt")]
    [InlineData("ThunderCloud", "stunned")]
    [InlineData("Tornado", "hurt")]
    [InlineData("HouseShock", "slowed")]
    [InlineData("Diplomacy", "bound")]
    [InlineData("LawWall", "slowed")]
    [InlineData("NetPitfall", "bound")]
    [InlineData("SoldierTruce", "disarmed")]
    [InlineData("ProtocolIdea", "disarmed")]
    [InlineData("LowerMorale", "slowed")]
    [InlineData("DespairArea", "stunned")]
    [InlineData("CatchGeneral", "bound")]
    [InlineData("BrokenBravery", "hurt")]
    [InlineData("EvilAttack", "disarmed")]
    [InlineData("ForceIdea", "stunned")]
    [InlineData("WonderfulIdea", "slowed")]
    public void UnitInTheFieldSuffersItsEffect(string name, string effect)
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, name);
        State unit = SkillsTests.NewUnit(effect == "healed" ? 0 : 2, 104, 0, 0);
        SkillsTests.Settle();
        unit.HP -= 100;
        float hp = unit.HP;
        float atkSpd = unit.atkSpd;
        float movSpd = unit.movSpd;

        Cast(caster, unit);
        bool done = false;
        for (int i = 0; i < 5 * 30 && !done; i++)
        {
            Host.Step();
            switch (effect)
            {
                case "hurt": done = unit.HP < hp - 10; break;
                case "healed": done = unit.HP > hp + 10; break;
                case "stunned": done = unit.IsStunned; break;
                case "slowed": done = unit.atkSpd < atkSpd && unit.movSpd < movSpd; break;
                case "disarmed": done = unit.IsNoAtk; break;
                case "bound": done = unit.IsNoMove; break;
            }
        }
        Assert.Empty(Host.Exceptions);
        Assert.True(done);
    }

    // Marks that hurt the marked enemy when it moves or attacks: it is sent at a friend who
    // does not strike back.
    [Theory]
    [InlineData("ProhibitMove")]
    [InlineData("ProhibitAttack")]
    public void MarkedEnemyIsHurtWhenItActs(string name)
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, name);
        State enemy = SkillsTests.NewUnit(2, 104, 0, 0);
        State friend = SkillsTests.NewUnit(0, 104, 0, 0);
        friend.transform.position = new Vector3(104, 0, 97);
        friend.IsNoAtk = true;
        SkillsTests.Settle();

        Cast(caster, enemy);
        Host.Run(30);
        Assert.Equal(enemy.HPBase, enemy.HP);
        enemy.monoCtrl.AttackUnit(friend.gameObject);
        Host.Run(90);
        Assert.Empty(Host.Exceptions);
        Assert.True(enemy.HP < enemy.HPBase);
    }

    // The marked enemy is stunned by the fifth magic hit it takes, each one harder.
    [Fact]
    public void MentalityMarkStunsOnTheFifthMagicHit()
    {
        State caster = SkillsTests.NewUnit(0, 100, 0, 0, "MentalityAttack");
        State enemy = SkillsTests.NewUnit(2, 104, 0, 0);
        SkillsTests.Settle();
        Cast(caster, enemy);
        Host.Run(30);

        float hp = enemy.HP;
        for (int i = 0; i < 5; i++)
        {
            Assert.False(enemy.IsStunned);
            enemy.SkillDamage(caster.gameObject, 10, DamageType.magic, SkillType.soul);
        }
        Host.Step();
        Assert.Empty(Host.Exceptions);
        Assert.True(enemy.IsStunned);
        Assert.True(hp - enemy.HP > 50);
    }
}
