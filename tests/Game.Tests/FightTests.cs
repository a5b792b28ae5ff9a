using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Fights in a level started through the example's scenes: units made from the unit templates as
/// the spawn groups make them, an attack, a death with its rewards, a stun, an aura and a summon.
/// </summary>
[Collection("Host")]
public class FightTests : GameRun
{
    public FightTests()
    {
        Scenes.Start("level2");
        Host.Run(120);
    }

    [Fact]
    public void MeleeAttackApproachesSwingsAndHurts()
    {
        State attacker = Spawn(0, 0, new Vector3(100, 0, 100));
        State victim = Spawn(0, 2, new Vector3(104, 0, 100));
        victim.IsNoAtk = true;
        Host.Run(5);
        FightWatch watch = FightWatch.On(attacker.triggerCtrl, ref attacker.triggerCtrl.atkBeginEvent, "AtkBegin");
        FightWatch.On(attacker.triggerCtrl, ref attacker.triggerCtrl.atkSpellEvent, "AtkSpell");
        FightWatch hit = FightWatch.On(victim.triggerCtrl, ref victim.triggerCtrl.atkedBeginEvent, "AtkedBegin");

        attacker.monoCtrl.AttackUnit(victim.gameObject);
        Host.Run(90);
        Assert.Empty(Host.Exceptions);
        Assert.True(attacker.transform.position.x > 103);
        Assert.InRange(victim.HP, 100, 190);
        Assert.True(watch.atkBegin > 0 && watch.atkSpell == watch.atkBegin);
        Assert.Equal(watch.atkBegin, hit.atkedBegin);
        Assert.Same(attacker.gameObject, victim.damager);
    }

    [Fact]
    public void ArcherShootsAMissileThatHurtsOnArrival()
    {
        State archer = Spawn(1, 0, new Vector3(100, 0, 100));
        State victim = Spawn(0, 2, new Vector3(104, 0, 100));
        victim.IsNoAtk = true;
        Host.Run(5);
        GameObject look = new GameObject("look");
        look.transform.position = new Vector3(102, 0, 100);
        Data.cameraCtrl.LaunchCamera(true);
        Data.cameraCtrl.CameraToUnitAtOnce(look);
        // Nothing in the scripts starts a new unit's on-screen judging; the revival's call does.
        archer.onScreen.ResetOnScreen();
        Host.Run(2);
        Assert.True(archer.IsOnScren);

        archer.monoCtrl.AttackUnit(victim.gameObject);
        Missile missile = null;
        for (int i = 0; i < 30 && !missile; i++)
        {
            Host.Step();
            Missile[] flying = UnityEngine.Object.FindObjectsOfType<Missile>();
            missile = Array.Find(flying, m => m.transform.parent == Data.levelBase);
        }
        Assert.NotNull(missile);
        float hp = victim.HP;
        Host.Run(2);
        // The archer's "default" missile shows model/missile/default.
        Assert.NotNull(missile.GetComponentInChildren<Effect>());
        Host.Run(20);
        Assert.True(missile == null);
        Assert.True(victim.HP < hp);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void KillRewardsTheHeroAndItsPlayer()
    {
        State hero = Spawn(0, 0, new Vector3(100, 0, 100));
        // Its soul core as a loaded hero gets it.
        hero.soulCore = hero.transform.Find("grid").gameObject.AddComponent<SoulCore>();
        SaveHero.LoadHeroDataXml(hero.soulCore);
        hero.soulCore.level = 1;
        State victim = Spawn(0, 2, new Vector3(102, 0, 100));
        // Set on the unit in the scene: the devote reward on its death.
        victim.gameObject.AddComponent<Action_RewardDevtoe>();
        Host.Run(5);
        int xp = hero.soulCore.XP + Unit.UnitXPCount(victim);
        int gold = Unit.playerTeam.playerSet[0].gold + Unit.UnitGoldCount(victim);
        int devote = Unit.playerTeam.playerSet[0].devote + Unit.UnitDevoteCount(victim);

        victim.AttackDamage(hero.gameObject, 1000, UnitSpace.DamageType.real);
        Host.Run(15);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(xp, hero.soulCore.XP);
        Assert.Equal(gold, Unit.playerTeam.playerSet[0].gold);
        Assert.Equal(devote, Unit.playerTeam.playerSet[0].devote);
        Assert.Equal(gold, Data.screenInfo.GetInt("gold0"));
        Assert.True(victim != null);
        Host.Run(90);
        Assert.True(victim == null);
    }

    [Fact]
    public void UnitRevivesWhileItsCountLasts()
    {
        State unit = Spawn(0, 2, new Vector3(100, 0, 100));
        // Set on the unit in the scene: one revival.
        unit.gameObject.AddComponent<Action_Relive>().time = 1;
        State killer = Spawn(0, 0, new Vector3(110, 0, 100));
        Host.Run(5);
        string key = "relive" + unit.prefabId;
        Assert.Equal(1, Data.screenInfo.GetInt(key));

        unit.AttackDamage(killer.gameObject, 1000, UnitSpace.DamageType.real);
        Host.Run(45);
        Assert.Empty(Host.Exceptions);
        Assert.False(unit.IsDead);
        Assert.Equal(unit.HPBase + unit.HPMagic, unit.HP);
        Assert.Equal(0, Data.screenInfo.GetInt(key));

        unit.AttackDamage(killer.gameObject, 1000, UnitSpace.DamageType.real);
        Host.Run(45);
        Assert.True(unit == null);
    }

    [Fact]
    public void StunStopsTheAttackUntilItWearsOff()
    {
        State attacker = Spawn(0, 0, new Vector3(100, 0, 100));
        State victim = Spawn(0, 2, new Vector3(100.2f, 0, 100));
        victim.IsNoAtk = true;
        Host.Run(5);
        attacker.monoCtrl.AttackUnit(victim.gameObject);
        UnitBuff.StuneUnit(victim.gameObject, attacker.gameObject, 1f);
        Host.Step();
        Assert.True(attacker.IsStunned);
        float hp = victim.HP;
        Host.Run(25);
        Assert.Equal(hp, victim.HP);

        Host.Run(10);
        Assert.Empty(Host.Exceptions);
        Assert.False(attacker.IsStunned);
        Assert.DoesNotContain(attacker.buffList, b => b);
        // Out of the stun the unit attacks where the stunner stood.
        Host.Run(60);
        Assert.True(victim.HP < hp);
    }

    // A unit with a skill of the given kind as a learned skill holds it: the skill object under a
    // SkillInfo whose owner is the unit.
    static T LearnSkill<T>(State unit, int parms) where T : MonoBehaviour
    {
        GameObject holder = new GameObject("skill");
        holder.SetActive(false);
        holder.transform.parent = unit.transform.Find("grid");
        SkillInfo info = holder.AddComponent<SkillInfo>();
        info.isFinish = true;
        info.owner = unit.gameObject;
        info.parms = parms;
        GameObject skill = new GameObject(typeof(T).Name);
        skill.transform.parent = holder.transform;
        T mono = skill.AddComponent<T>();
        holder.SetActive(true);
        return mono;
    }

    [Fact]
    public void AppointTalentsAuraRaisesAttackOfFriendsInRange()
    {
        State hero = Spawn(0, 0, new Vector3(100, 0, 100));
        State friend = Spawn(0, 0, new Vector3(102, 0, 100));
        State far = Spawn(0, 0, new Vector3(110, 0, 100));
        State enemy = Spawn(0, 2, new Vector3(100, 0, 102));
        Host.Run(5);
        float atk = friend.atk;
        AppointTalents skill = LearnSkill<AppointTalents>(hero, 1);

        skill.SendMessage("SpellSpecialSkillEffect", hero.gameObject);
        Host.Run(3);
        Assert.Empty(Host.Exceptions);
        // Level 1: +20 attack in 350 yards (3.5) around the hero.
        Assert.Equal(atk + 20, friend.atk);
        Assert.Equal(atk, far.atk);
        Assert.Equal(atk, enemy.atk);

        // A unit that leaves keeps the aura 1.5 seconds longer.
        friend.transform.position = new Vector3(110, 0, 110);
        Host.Run(30);
        Assert.Equal(atk + 20, friend.atk);
        Host.Run(30);
        Assert.Equal(atk, friend.atk);
    }

    [Fact]
    public void ConscriptionSummonsSoldiersWithTheAddedStats()
    {
        State hero = Spawn(0, 0, new Vector3(100, 0, 100));
        Host.Run(5);
        Conscription skill = LearnSkill<Conscription>(hero, 1);

        skill.SendMessage("SpellSpecialSkillEffect", hero.gameObject);
        Host.Run(3);
        Assert.Empty(Host.Exceptions);
        SummonUnit[] summons = UnityEngine.Object.FindObjectsOfType<SummonUnit>();
        Assert.Equal(2, summons.Length);
        // Level 1: 250 HP and 15% of the hero's HP (200), 15 attack, 2 defence; no soul core adds
        // none.
        State summon = summons[0].GetComponent<State>();
        Assert.Equal(280f, summon.HPBase);
        Assert.Equal(15f, summon.atk);
        Assert.Equal(2f, summon.def);
        Assert.Equal(hero.playerId, summon.playerId);
        Assert.Same(hero.transform, summon.GetComponent<Action_Follow>().Target);
    }
}

/// <summary>
/// Counts the events of the unit it sits beside.
/// </summary>
public class FightWatch : MonoBehaviour
{
    public int atkBegin, atkSpell, atkedBegin;

    public static FightWatch On(TriggerCtrl trigger, ref string[] channel, string name)
    {
        FightWatch watch = trigger.GetComponent<FightWatch>() ?? trigger.gameObject.AddComponent<FightWatch>();
        trigger.AddEventString(ref channel, name);
        return watch;
    }

    void AtkBeginTrigger() { atkBegin++; }
    void AtkSpellTrigger() { atkSpell++; }
    void AtkedBeginTrigger() { atkedBegin++; }
}
