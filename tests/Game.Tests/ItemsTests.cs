using System;
using System.IO;
using UnityEngine;
using UnitSpace;
using Xunit;

/// <summary>
/// Items and weapons: a killed unit drops what its drop table names, a unit walks to a thing on the
/// ground and takes it into its grid, picked-up gold goes to the player, and an item's uses run down
/// and are saved.
/// </summary>
[Collection("Host")]
public class ItemsTests : GameRun
{
    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    // A unit as the unit prefabs hold it: its event hub, its AI behaviours beside MonoCtrl, and
    // the grids of items, weapons and parts; launched and able to walk.
    static State NewUnit(string name, Vector3 at)
    {
        GameObject unit = new GameObject(name);
        unit.SetActive(false);
        unit.transform.position = at;
        unit.AddComponent<NavMeshAgent>();
        Child(unit, "trigger").AddComponent<TriggerCtrl>();
        GameObject mono = Child(unit, "mono");
        mono.AddComponent<MonoCtrl>();
        mono.AddComponent<AI_Stop>().enabled = false;
        mono.AddComponent<AI_Move>().enabled = false;
        mono.AddComponent<AI_Item>().enabled = false;
        mono.AddComponent<AI_Weapon>().enabled = false;
        mono.AddComponent<AI_Part>().enabled = false;
        GameObject grid = Child(unit, "grid");
        State state = unit.AddComponent<State>();
        state.itemOnGrid = grid.AddComponent<ItemOnGrid>();
        state.itemOnGrid.skillInfos = new SkillInfo[6];
        state.weaponOnGrid = grid.AddComponent<WeaponOnGrid>();
        state.weaponOnGrid.skillInfos = new SkillInfo[2];
        state.partsOnGrid = grid.AddComponent<PartsOnGrid>();
        state.modelType = ModelType.unaction;
        state.movSpd = state.movSpdData = 5f;
        // What Action_LaunchAI sets as the unit comes to life.
        state.agent = unit.GetComponent<NavMeshAgent>();
        state.IsLaunch = true;
        unit.SetActive(true);
        return state;
    }

    [Fact]
    public void KilledUnitDropsTheItemAndWeaponOfItsTable()
    {
        GameObject equip = new GameObject("equip");
        ScreenDorpItem items = Child(equip, "物品掉落_0").AddComponent<ScreenDorpItem>();
        ScreenDorpWeapon weapons = Child(equip, "武器掉落_0").AddComponent<ScreenDorpWeapon>();
        items.DorpList();
        weapons.DorpList();
        // A drop every time.
        items.odds = weapons.odds = 99;

        State enemy = NewUnit("enemy", new Vector3(10, 0, 10));
        enemy.gameObject.AddComponent<ScreenUnitFrame>().DorpBaseData(items, weapons, 1, 1);
        // Killed by a sword user: the weapon is a sword of the unit's level.
        State killer = NewUnit("killer", Vector3.zero);
        killer.weaponUse = new string[] { "sword" };
        enemy.level = 1;
        Host.Run(3);
        enemy.damager = killer.gameObject;
        enemy.DeathState();
        Host.Run(6);

        GameObject item = GameObject.Find("0101");
        GameObject weapon = GameObject.Find("1301");
        Assert.NotNull(item);
        Assert.NotNull(weapon);
        Assert.Equal(new Vector3(10, 0, 10), item.transform.position);
        // Set up on the ground: a finished skill with its look to tap on.
        Assert.True(item.GetComponent<SkillInfo>().isFinish);
        Assert.NotNull(weapon.GetComponent<SkillInfo>().modelFit);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void UnitWalksToGroundThingsAndTakesThemIntoItsGrids()
    {
        State hero = NewUnit("hero", Vector3.zero);
        hero.ctrlType = CtrlType.player;
        GameObject item = Skill.ITEM_CREATE("0101", new Vector3(4, 0, 0));
        GameObject weapon = Skill.WEAPON_CREATE("0901", new Vector3(-4, 0, 0));
        Host.Run(6);

        hero.monoCtrl.PickUpItem(item);
        Host.Run(60);
        // It walked into pick-up range (1.5) and no farther.
        Assert.Equal(2.5f, hero.transform.position.x, 1);
        SkillInfo info = item.GetComponent<SkillInfo>();
        Assert.Same(info, hero.itemOnGrid.skillInfos[0]);
        Assert.False(info.modelFit.activeSelf);
        Assert.Same(hero.gameObject, info.owner);
        Assert.Equal("0101", PlayerPrefsA.GetStringArray(SaveKey.itemList + "0")[0]);

        hero.monoCtrl.PickUpWeapon(weapon);
        Host.Run(60);
        Assert.Same(weapon.GetComponent<SkillInfo>(), hero.weaponOnGrid.skillInfos[0]);
        Assert.Equal("sabre", hero.action);
        Assert.Equal("0901", PlayerPrefsA.GetStringArray(SaveKey.weaponList + "0")[0]);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void GoldPickedUpGoesToThePlayer()
    {
        Scenes.Start("level2");
        Host.Run(120);
        // What the level's start throws is the business of its own tests.
        Host.Exceptions.Clear();
        State hero = NewUnit("hero", new Vector3(50, 0, 50));
        hero.gameObject.AddComponent<SphereCollider>();
        hero.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        hero.soulCore = hero.gameObject.AddComponent<SoulCore>();
        hero.ctrlType = CtrlType.player;
        Data.localPlayer = Data.ctrlTarget = hero.gameObject;
        int gold = Unit.playerTeam.playerSet[0].gold;

        // A gold pick-up on the ground where the hero stands.
        GameObject pickup = new GameObject("gold");
        pickup.transform.position = hero.transform.position;
        pickup.AddComponent<SphereCollider>().isTrigger = true;
        SkillHitUse hitUse = pickup.AddComponent<SkillHitUse>();
        hitUse.index = 9;
        hitUse.data = 150;
        Host.Run(2);
        Assert.Equal(gold + 150, Unit.playerTeam.playerSet[0].gold);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void EachUseOfAnItemCountsDownAndIsSaved()
    {
        State hero = NewUnit("hero", Vector3.zero);
        hero.ctrlType = CtrlType.player;
        // A potion of two uses, picked up where the hero stands.
        GameObject potion = Skill.ITEM_CREATE("0102", Vector3.zero);
        Host.Run(6);
        hero.monoCtrl.PickUpItem(potion);
        Host.Run(4);
        SkillInfo info = potion.GetComponent<SkillInfo>();
        Assert.Same(hero.gameObject, info.owner);

        // A cast of the item fires its spellToItem, as SkillInfo.SpellSkillEffect does.
        TriggerCtrl trigger = potion.GetComponent<TriggerCtrl>();
        trigger.TriggerMethod(trigger.spellToItem);
        Assert.Equal(1, info.useTime);
        Assert.Equal(1, PlayerPrefsA.GetIntArray(SaveKey.itemTime + "0")[0]);

        // The last use empties the slot and the potion goes.
        trigger.TriggerMethod(trigger.spellToItem);
        Host.Run(10);
        Assert.Null(hero.itemOnGrid.skillInfos[0]);
        Assert.True(potion == null);
        Assert.Equal("null", PlayerPrefsA.GetStringArray(SaveKey.itemList + "0")[0]);
        Assert.Empty(Host.Exceptions);
    }

}
