using UnityEngine;
using UnitSpace;
using Xunit;

/// <summary>
/// A unit's State taking damage and carrying a buff. Units are built as the unit
/// prefab holds them: a State with a TriggerCtrl child, its values set through UnitBase.
/// </summary>
[Collection("PlayerPrefs")]
public class StateTests
{
    public StateTests()
    {
        Host.Reset();
    }

    static State NewUnit(string name, float hp)
    {
        GameObject unit = new GameObject(name);
        GameObject trigger = new GameObject("triggerCtrl");
        trigger.transform.parent = unit.transform;
        trigger.AddComponent<TriggerCtrl>();
        State state = unit.AddComponent<State>();
        UnitBase.HPMaxBase(state, hp);
        return state;
    }

    [Fact]
    public void DefenceLowersAttackAndSkillDamage()
    {
        State attacker = NewUnit("attacker", 100);
        State victim = NewUnit("victim", 100);
        UnitBase.DefenseBase(victim, 10);
        UnitBase.MagicDefenseBase(victim, 50);

        // def 10 takes 37.5% off an attack: 40 becomes 25.
        Assert.Equal(25f, victim.AttackDamage(attacker.gameObject, 40, DamageType.attack), 3);
        Assert.Equal(75f, victim.HP, 3);
        // magicDef 50 halves a magic skill.
        Assert.Equal(10f, victim.SkillDamage(attacker.gameObject, 20, DamageType.magic, SkillType.item), 3);
        Assert.Equal(65f, victim.HP, 3);
        Assert.Same(attacker.gameObject, victim.damager);
    }

    [Fact]
    public void BuffChangesDefenceUntilDeleted()
    {
        State state = NewUnit("unit", 100);
        UnitBase.DefenseBase(state, 10);

        GameObject buff = new GameObject("buff_def");
        BuffInfo info = buff.AddComponent<BuffInfo>();
        info.startEvents = new string[0];
        info.removeEvents = new string[0];
        info.propertyType = PropertyType.def;
        info.dataType = DataType.number;
        info.data = 5;

        state.AddUnitBuff(buff);
        Assert.Equal(15f, state.def);
        Assert.Same(state.gameObject, info.target);

        state.DeleteSelectBuff(buff);
        Assert.Equal(10f, state.def);
        Assert.Null(state.buffList[0]);
    }
}
