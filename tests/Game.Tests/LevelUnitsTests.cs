using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnitSpace;
using Xunit;

/// <summary>
/// The level's units from the start: what a killed unit of a spawn group drops, a part picked up by
/// a tap, the placed units' own behaviours, the models of each kind, the effects a ranged unit's
/// arrows carry, the radar marks and the buff icons of the unit on the target panel.
/// </summary>
[Collection("Host")]
public class LevelUnitsTests : GameRun
{
    static GameObject Placed(string behaviour)
    {
        foreach (GameObject unit in Data.screenInfo.units)
        {
            if (unit && (unit.GetComponent(behaviour) || unit.transform.Find("trigger").GetComponent(behaviour)))
                return unit;
        }
        return null;
    }

    [Fact]
    public void AKilledUnitOfASpawnGroupDropsAnItemAWeaponAPartAndAPickUp()
    {
        State hero = CreateHero(0, 0);
        // An archer of group 1, whose data names drop table 2: a skill book and the Thunder Sword.
        State unit = Array.Find(Data.meshStart.meshUnit[0].units, u => u.GetComponent<State>().typeId == 1).GetComponent<State>();
        // Its drops as the level's data gave them, each made certain.
        Transform trigger = unit.triggerCtrl.transform;
        trigger.GetComponent<Death_DorpItem>().odds = 99;
        trigger.GetComponent<Death_DorpWeapon>().odds = 99;
        unit.GetComponent<Action_DorpPart>().pro = 99;
        trigger.GetComponent<Death_SpawnItems>().odds = 99;
        unit.transform.position = new Vector3(100, 0, 100);
        // Killed by the hero.
        unit.AttackDamage(hero.gameObject, 100000, DamageType.real);
        Host.Run(10);

        Assert.Empty(Host.Exceptions);
        SkillInfo[] lying = Array.FindAll(UnityEngine.Object.FindObjectsOfType<SkillInfo>(),
            s => !s.transform.parent && Vector3.Distance(s.transform.position, unit.transform.position) < 1);
        Assert.Contains(lying, s => (s.name.StartsWith("05") || s.name.StartsWith("06")) && s.skillType == SkillType.item);
        Assert.Contains(lying, s => s.name == "1390" && s.skillType == SkillType.weapon);
        Assert.Contains(lying, s => s.isAdds && s.modelFit);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<SkillHitUse>(), h => Vector3.Distance(h.transform.position, unit.transform.position) < 3);
    }

    [Fact]
    public void ADeathDropsOneToThreePickUpsAsTheLevelsDataSays()
    {
        CreateHero(0, 0);
        // defaultUnit's Death_SpawnItems gives minCount 1 and maxCount 3: twenty deaths, each made
        // certain, drop more than twenty pick-ups.
        State unit = Data.meshStart.meshUnit[0].units[0].GetComponent<State>();
        Death_SpawnItems spawn = unit.triggerCtrl.GetComponent<Death_SpawnItems>();
        spawn.odds = 99;
        int before = UnityEngine.Object.FindObjectsOfType<SkillHitUse>().Length;
        for (int i = 0; i < 20; i++)
            spawn.SendMessage("SpawnItemTrigger");
        Host.Run(2);
        Assert.Empty(Host.Exceptions);
        Assert.True(UnityEngine.Object.FindObjectsOfType<SkillHitUse>().Length - before > 20);
    }

    [Fact]
    public void ATapOnADroppedPartPutsItOnTheHerosPartGrid()
    {
        State hero = CreateHero(0, 0);
        Vector3 near = hero.transform.position + new Vector3(3, 0, 0);
        GameObject part = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("part/partItem"), near, Quaternion.identity);
        part.GetComponent<SkillInfo>().isAdds = true;
        part.GetComponent<SkillInfo>().partType = PartType.head;
        Host.Run(6);
        GameObject look = part.GetComponent<SkillInfo>().modelFit;

        EventSystem.Click(look);
        Host.Run(60);
        Assert.Empty(Host.Exceptions);
        Assert.Same(part, hero.partsOnGrid.partsList[0]);
        Assert.True(look == null);
        Assert.Equal((int)PartType.head, PlayerPrefsA.GetIntArray(SaveKey.partType + hero.saveListId)[0]);
    }

    [Fact]
    public void PlacedUnitsActByTheirOwnBehaviours()
    {
        CreateHero(0, 0);
        GameObject patrol = Placed("Action_Patrol");
        GameObject loop = Placed("Action_MoveLoop");
        GameObject follow = Placed("Action_Follow");
        GameObject guard = Array.Find(Data.screenInfo.units, u => u && u.transform.position == new Vector3(22, 0, 8));
        // Both heroes' units at the patrol's south end go for it: the one that locked it and the one
        // it called.
        int group = 0;
        foreach (GameObject unit in Data.screenInfo.units)
        {
            if (unit && unit.transform.Find("trigger").GetComponent<AI_GroupAtk>())
            {
                Assert.Same(patrol, unit.GetComponent<State>().target);
                group++;
            }
        }
        Assert.Equal(2, group);
        float patrolWay = 0, loopWay = 0;
        for (int i = 0; i < 30; i++)
        {
            Host.Run(10);
            patrolWay = Math.Max(patrolWay, 14 - patrol.transform.position.z);
            loopWay = Math.Max(loopWay, Vector3.Distance(new Vector3(18, 0, 30), loop.transform.position));
        }

        Assert.Empty(Host.Exceptions);
        // The patrol walks south from its first point, the loop on from its first, the follower
        // keeps near the loop's archer.
        Assert.True(patrolWay > 2, "patrol went " + patrolWay);
        Assert.True(loopWay > 2, "loop went " + loopWay);
        Assert.Equal(loop.transform, follow.GetComponent<Action_Follow>().target);
        Assert.True(follow.GetComponent<State>().returnLoc != new Vector3(14, 0, 28));
        // The guard has turned to face east, and its MoveThenTurn is gone with the attack block it set.
        Assert.Equal(90, guard.transform.eulerAngles.y, 0);
        Assert.Null(guard.GetComponent<MoveThenTurn>());
        Assert.False(guard.GetComponent<State>().IsNoAtk);
    }

    [Fact]
    public void TheKnightsStrikeDrawsTheEnemiesInItsReachButTheOneWithHatredNo()
    {
        // A valiant made as units.txt makes it, whose hand-over starts the level's units; frame 420.
        CreateHero(0, 0, 160);
        State knight = Placed("AI_Hatred").GetComponent<State>();
        State kept = Placed("Action_HatredNo").GetComponent<State>();
        Assert.Contains(kept.transform, knight.search.RangeEnemy);
        Assert.Contains(Data.screenInfo.units, u => u && u.GetComponent<State>().playerId == 2 && u.GetComponent<State>().targetstate == knight);
        Assert.True(kept.IsAttack);
        Assert.NotSame(knight, kept.targetstate);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheLevelFieldsUnitsOfEachModelKind()
    {
        CreateHero(0, 0);
        State knight = Placed("AI_Hatred").GetComponent<State>();
        State soldier = Data.meshStart.meshUnit[0].units[0].GetComponent<State>();
        Assert.Equal(ModelType.generic, knight.modelType);
        Assert.Equal("knight", knight.armature.name);
        Assert.Equal(ModelType.humanoid, Data.localPlayer.GetComponent<State>().modelType);
        Assert.Equal(ModelType.unaction, soldier.modelType);
        Assert.Equal(soldier.modelName, soldier.armature.name);
        // Its own model, not the capsule of a model that is missing.
        Assert.NotNull(Resources.Load("model/unaction/" + soldier.modelName));
    }

    [Fact]
    public void ARangedUnitsArrowsCarryTheEffectsOfItsEvents()
    {
        Scenes.Start("level2");
        Host.Run(120);
        State archer = Spawn(1, 1, new Vector3(100, 0, 100));
        State enemy = Spawn(0, 2, new Vector3(104, 0, 100));
        Action_AtkKiller killer = archer.triggerCtrl.gameObject.AddComponent<Action_AtkKiller>();
        Host.Run(3);
        Assert.Equal(new[] { "AtkKillerMissile" }, archer.missileEffect);

        // The first arrow that lands kills, whatever its damage.
        Host.Run(150);
        Assert.Empty(Host.Exceptions);
        Assert.True(enemy.IsDead);
        archer.triggerCtrl.RemoveEventString(ref archer.triggerCtrl.atkEndEvent, "AtkKiller");
        Assert.Empty(archer.missileEffect);
    }

    [Fact]
    public void UnitsInTheRadarsReachCarryTheirMarks()
    {
        State hero = CreateHero(0, 0);
        Assert.Equal("mark_miniMap_target", Look(hero));
        Assert.Equal("mark_miniMap_enemy", Look(Placed("Action_Patrol").GetComponent<State>()));
        State loop = Placed("Action_MoveLoop").GetComponent<State>();
        Assert.Equal("mark_miniMap_firend", Look(loop));

        // Control passes to the archer: its mark turns to the target's, the hero's to a friend's.
        Data.playerCtrl.PlayerTargetAtOnce(loop.gameObject);
        Assert.Equal("mark_miniMap_target", Look(loop));
        Assert.Equal("mark_miniMap_firend", Look(hero));
    }

    static string Look(State unit)
    {
        return unit.raderMark.transform.Find("mark_miniMap").GetComponent<MeshRenderer>().sharedMaterial.name;
    }

    [Fact]
    public void TheBuffsOfTheUnitOnTheTargetPanelShowTheirIconsCountingDown()
    {
        State hero = CreateHero(0, 0);
        Data.meshManage.OpenInterface(hero.gameObject);
        Image icon = Data.meshManage.targetSlot.transform.Find("buff/0").GetComponent<Image>();
        Assert.False(icon.gameObject.activeSelf);

        // An atk pick-up's buff, for 30 s.
        Skill.MAGIC_UNIT(hero.gameObject, "hitUseatk", 10, 30f);
        Host.Run(2);
        Assert.True(icon.gameObject.activeSelf);
        Assert.Same(Data.buff, icon.sprite);
        Host.Run(450);
        Assert.InRange(icon.fillAmount, 0.45f, 0.55f);
        Host.Run(460);
        Assert.Empty(Host.Exceptions);
        Assert.False(icon.gameObject.activeSelf);
    }
}
