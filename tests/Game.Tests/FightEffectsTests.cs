using System;
using System.IO;
using UnityEngine;
using UnitSpace;
using Xunit;

/// <summary>
/// What a fight shows and leaves on a unit, in a level started through the example's scenes: a
/// hero's body flying apart at its death, poison and slows and their purging, the floating text of
/// a knock, and a missile with no model of its own.
/// </summary>
[Collection("Host")]
public class FightEffectsTests : GameRun
{
    public FightEffectsTests()
    {
        Scenes.Start("level2");
        Host.Run(120);
    }

    // A hero with a humanoid body, built as Start_CreateHero builds a saved one, from the hero's
    // unit data.
    static State Hero(Vector3 point)
    {
        GameObject hero = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("unit/本地玩家"), point, Quaternion.identity);
        hero.transform.parent = Data.ScreenBase.transform;
        State state = hero.GetComponent<State>();
        state.ctrlType = CtrlType.computer;
        Unit.ScreenUnitBase(hero);
        Unit.ResetHumanoidModelAtOnce(state);
        return state;
    }

    // The camera on the unit, as the player's camera follows its hero.
    static void Look(State unit)
    {
        Data.cameraCtrl.LaunchCamera(true);
        Data.cameraCtrl.CameraToUnitAtOnce(unit.gameObject);
    }

    [Fact]
    public void HeroBodyFliesApartAtDeathAndIsClearedAway()
    {
        State hero = Hero(new Vector3(100, 0, 100));
        State killer = Spawn(0, 2, new Vector3(110, 0, 100));
        Host.Run(30);
        // Its revives used up.
        hero.GetComponent<Action_Relive>().time = 0;
        Transform[] parts = (Transform[])hero.partsBone.parts.Clone();
        Assert.Equal(14, parts.Length);

        hero.AttackDamage(killer.gameObject, 10000, DamageType.real);
        Host.Run(60);
        Assert.Empty(Host.Exceptions);
        // The parts leave the body and drop one by one.
        PartsBoneBomb bomb = Array.Find(UnityEngine.Object.FindObjectsOfType<PartsBoneBomb>(), b => b.name == "death");
        Assert.Equal(parts, bomb.bombModels);
        Assert.All(parts, p => Assert.Same(Data.levelBase, p.parent));
        Assert.Contains(parts, p => p.GetComponent<Rigidbody>());
        Assert.Contains(parts, p => !p.GetComponent<Rigidbody>());

        // After the death time the hero goes, and its parts 2 seconds later.
        Host.Run(40);
        Assert.True(hero == null);
        Assert.All(parts, p => Assert.True(p != null));
        Host.Run(60);
        Assert.All(parts, p => Assert.True(p == null));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PoisonHurtsEachSecondAndSlowsUntilItWearsOff()
    {
        State unit = Spawn(0, 2, new Vector3(100, 0, 100));
        State speller = Spawn(0, 0, new Vector3(110, 0, 100));
        Host.Run(5);
        UnitBase.HPRestoreBase(unit, 0);
        float hp = unit.HP;
        float movSpd = unit.movSpd;
        float atkSpdSize = unit.atkSpdSize;

        // 10 a second, attack speed -20 and move speed -30% for 3 seconds.
        UnitBuff.PoisonUnit(speller.gameObject, unit.gameObject, 10, 20, 30, 3);
        Host.Step();
        Assert.Equal(movSpd * 0.7f, unit.movSpd, 3);
        Assert.Equal(atkSpdSize - 20, unit.atkSpdSize);
        Host.Run(70);
        Assert.Equal(hp - 20, unit.HP);
        Assert.Same(speller.gameObject, unit.damager);

        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(movSpd, unit.movSpd);
        Assert.Equal(atkSpdSize, unit.atkSpdSize);
        hp = unit.HP;
        Host.Run(40);
        Assert.Equal(hp, unit.HP);
    }

    [Fact]
    public void PurgesTakeOffWhatMayBePurged()
    {
        State unit = Spawn(0, 2, new Vector3(100, 0, 100));
        State speller = Spawn(0, 0, new Vector3(110, 0, 100));
        Host.Run(5);
        float movSpd = unit.movSpd;
        float atkSpdSize = unit.atkSpdSize;
        // A slow that wears off before the poison is purged leaves empty places before it in the
        // buff list.
        UnitBuff.RetardUnit(unit.gameObject, 20, 30, 0.5f);
        UnitBuff.PoisonUnit(speller.gameObject, unit.gameObject, 10, 0, 30, 10);
        Host.Run(30);
        Assert.Equal(movSpd * 0.7f, unit.movSpd, 3);

        UnitBuff.PurgeDebuffUnit(unit.gameObject);
        Host.Step();
        Assert.Equal(movSpd, unit.movSpd);
        Assert.DoesNotContain(unit.buffList, b => b);

        // A mirror image sheds every buff that may be purged, as MirrorImage does at its start.
        UnitBuff.RetardUnit(unit.gameObject, 20, 30, 5);
        UnitBuff.StuneUnit(speller.gameObject, unit.gameObject, 5);
        Host.Step();
        Assert.True(unit.IsStunned);
        unit.gameObject.AddComponent<Action_PurgeBuff>();
        Host.Step();
        Assert.Empty(Host.Exceptions);
        Assert.False(unit.IsStunned);
        Assert.Equal(movSpd, unit.movSpd);
        Assert.Equal(atkSpdSize, unit.atkSpdSize);
        Assert.DoesNotContain(unit.buffList, b => b);
    }

    [Fact]
    public void KnockShowsItsDamageAsFloatingTextOverTheAttacker()
    {
        State attacker = Spawn(0, 0, new Vector3(100, 0, 100));
        State victim = Spawn(0, 2, new Vector3(101, 0, 100));
        victim.IsNoAtk = true;
        // Every hit knocks for double damage.
        attacker.knock = 100;
        attacker.knoPower = 200;
        Look(attacker);
        Host.Run(5);
        Assert.True(attacker.IsOnScren);
        float hp = victim.HP;

        attacker.monoCtrl.AttackUnit(victim.gameObject);
        Float3DText text = null;
        for (int i = 0; i < 60 && !text; i++)
        {
            Host.Step();
            Float3DText[] texts = UnityEngine.Object.FindObjectsOfType<Float3DText>();
            text = texts.Length > 0 ? texts[0] : null;
        }
        Assert.NotNull(text);
        Assert.Same(Data.levelBase, text.transform.parent);
        // 12 attack and a four-sided die, doubled: 26 to 32.
        string shown = text.GetComponent<TextMesh>().text;
        Assert.EndsWith("!", shown);
        int damage = int.Parse(shown.TrimEnd('!'));
        Assert.InRange(damage, 26, 32);
        Host.Step();
        // Defence 2 takes about 10.7% off.
        Assert.InRange(hp - victim.HP, damage * 0.89f - 1, damage * 0.9f + 1);

        // It is thrown up and removed once it falls below the attacker.
        Host.Step();
        Assert.True(text.transform.position.y > attacker.damagePoint.position.y);
        Host.Run(60);
        Assert.True(text == null);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void MissileWithoutItsOwnModelShowsTheDefaultOne()
    {
        State healer = Spawn(0, 0, new Vector3(100, 0, 100));
        State hurt = Spawn(0, 0, new Vector3(103, 0, 100));
        Look(healer);
        Host.Run(5);
        UnitBase.HPRestoreBase(hurt, 0);
        hurt.HP -= 100;
        float hp = hurt.HP;
        Assert.Null(Resources.Load("model/missile/treatment"));

        // A heal missile as the medical box sends one.
        GameObject missile = Unit.CreateMissile("treatment", 3, 0);
        missile.AddComponent<MedicalBoxFly>().HpData = 30;
        Unit.MissileFlyToUnit(healer.gameObject, hurt.gameObject, missile, missile, healer.transform.position, "RestroeLife");
        Host.Run(2);
        Assert.Equal("default(Clone)", missile.GetComponentInChildren<Effect>().name);
        Host.Run(60);
        Assert.True(missile == null);
        Assert.Equal(hp + 30, hurt.HP);
        Assert.Empty(Host.Exceptions);
    }
}
