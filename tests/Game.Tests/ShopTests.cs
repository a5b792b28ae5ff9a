using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnitSpace;
using Xunit;

/// <summary>
/// Items, weapons and the shop from the start: a created hero opens the shop from its target panel,
/// buys an item and a weapon of its own type (named as the tables give them), uses the item, merges
/// a stone into an item and sells one; drops an item and a weapon on the ground and takes them back
/// by a tap.
/// </summary>
[Collection("Host")]
public class ShopTests : GameRun
{
    // A click on the game UI's object at path, where "#n" names the n-th child.
    static void Click(string path)
    {
        Transform at = Data.gameUI.transform;
        foreach (string part in path.Split('/'))
        {
            at = part.StartsWith("#") ? at.GetChild(int.Parse(part.Substring(1))) : at.Find(part);
        }
        EventSystem.Click(at.gameObject);
        Host.Run(6);
    }

    // The shop group of the target panel, shown for one's own hero.
    static void OpenShop()
    {
        EventSystem.Click(Data.gameUI.transform.Find("target/shop").gameObject);
    }

    // Buys the n-th good of the shop's tab (good 0 is the row's hidden template).
    static void Buy(string tab, int n)
    {
        Click("shop/type/" + tab);
        Click("shop/scroll/view/goods(Clone)/#" + n);
        Click("shop/buy");
    }

    // The oracle merge of the first two item slots: the item, then the stone put into it.
    static void MergeOracle()
    {
        Click("shop/type/oraclemix");
        Click("shop/merge/item/item0");
        Click("shop/merge/item/item1");
        Click("shop/merge/pickup");
    }

    static string Text(string path)
    {
        return Data.gameUI.transform.Find(path).GetComponent<Text>().text;
    }

    [Fact]
    public void TheTargetPanelsShopSellsAnItemAndAWeaponOfTheHerosType()
    {
        State hero = CreateHero(0, 0);
        int gold = Unit.playerTeam.playerSet[0].gold;
        // An enemy's panel hides the shop group: a tap there opens nothing.
        Data.meshManage.OpenInterface(Beside(hero, 2).gameObject);
        OpenShop();
        Assert.False(Data.meshManage.meshShop.IsOpne);
        Data.meshManage.OpenInterface(hero.gameObject);
        OpenShop();
        Assert.True(Data.meshManage.meshShop.IsOpne);

        Click("shop/scroll/view/goods(Clone)/#3");
        Assert.StartsWith("Healing Potion <color=#ffff00>50</color>", Text("shop/describe"));
        Click("shop/buy");
        // Only the valiant's three swords are on offer.
        Click("shop/type/weapon");
        Assert.Equal(4, Data.gameUI.transform.Find("shop/scroll/view/goods(Clone)").childCount);
        Click("shop/scroll/view/goods(Clone)/#1");
        Assert.StartsWith("Iron Sword", Text("shop/describe"));
        Click("shop/buy");
        // The steel sword is of level 2: the level-1 hero is refused it.
        Click("shop/scroll/view/goods(Clone)/#2");
        Click("shop/buy");
        Assert.Equal("Your level is too low for this.", Text("tips"));
        Host.Run(10);

        Assert.Equal("0103", hero.itemOnGrid.skillInfos[0].name);
        Assert.Equal("1301", hero.weaponOnGrid.skillInfos[0].name);
        Assert.Equal(gold - 200, Unit.playerTeam.playerSet[0].gold);
        // Held in the hand of the sword's animation set.
        Assert.Equal("sword", hero.action);
        Assert.Equal("@hand", Assert.Single(hero.partsBone.weapons).parent.name);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void GoldSpentInTheShopStaysSpentInTheNextRun()
    {
        CreateHero(0, 0);
        OpenShop();
        Buy("item", 1);
        int gold = Unit.playerTeam.playerSet[0].gold;
        Assert.Equal(500, gold);

        Host.Reset();
        Scenes.Start("level2");
        Host.Run(120);
        Assert.Equal(gold, Unit.playerTeam.playerSet[0].gold);
    }

    [Fact]
    public void TheSlotsTapUsesTheItem()
    {
        State hero = CreateHero(0, 0);
        OpenShop();
        Buy("item", 3);
        Data.meshManage.meshShop.MeshShopOpen(false);
        Host.Run(10);
        hero.IsHPRestore = false;
        hero.HP = 10;

        Click("itemSlot/0/icon");
        Host.Run(60);
        Assert.Equal(510, hero.HP);
        Assert.Equal(1, hero.itemOnGrid.skillInfos[0].useTime);
        Assert.Equal(1, PlayerPrefsA.GetIntArray(SaveKey.itemTime + "0")[0]);

        // Its last use, once cooled down, empties the slot.
        Host.Run(300);
        Click("itemSlot/0/icon");
        Host.Run(60);
        Assert.Null(hero.itemOnGrid.skillInfos[0]);
        Assert.Equal("null", PlayerPrefsA.GetStringArray(SaveKey.itemList + "0")[0]);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TheShopMergesABoughtStoneIntoAnItemAndBuysBackHalf()
    {
        State hero = CreateHero(0, 0);
        OpenShop();
        Buy("item", 1);
        Buy("itemmix", 1);
        Host.Run(10);
        SkillInfo stone = hero.itemOnGrid.skillInfos[1];
        Assert.Equal("Force Stone", stone.SkillTypeName());
        Assert.Equal(SkillRace.oracle, stone.race);
        float force = hero.soulCore.forceSum;
        int gold = Unit.playerTeam.playerSet[0].gold;

        // Ring and stone: half the ring's 100, 100 for the stone's level, no fee for parts.
        MergeOracle();
        SkillInfo ring = hero.itemOnGrid.skillInfos[0];
        Assert.Equal("1/0/0", ring.adds);
        Assert.Null(hero.itemOnGrid.skillInfos[1]);
        Assert.Equal(gold - 150, Unit.playerTeam.playerSet[0].gold);
        // The stone's force goes with the ring now.
        Assert.Equal(force, hero.soulCore.forceSum);
        Assert.Equal("force", Assert.Single(ring.propertyPas).name);

        Buy("item", 2);
        Click("shop/sell/item/1");
        Click("shop/sell");
        Assert.Null(hero.itemOnGrid.skillInfos[1]);
        // Bread: 20 gold for two uses, sold for half of 40.
        Assert.Equal(gold - 150 - 20 + 20, Unit.playerTeam.playerSet[0].gold);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AnActiveOracleIsBoughtAtItsLevelAndMergesItsSkillIntoAnItem()
    {
        State hero = CreateHero(0, 0);
        OpenShop();
        Buy("item", 1);
        // The active stone rolls a design of use level 3: a level-1 hero is refused it.
        Buy("itemmix", 2);
        Assert.Null(hero.itemOnGrid.skillInfos[1]);
        hero.soulCore.RewardHeroXp(350);
        Click("shop/buy");
        Host.Run(10);
        SkillInfo stone = hero.itemOnGrid.skillInfos[1];
        Assert.Equal("Active Oracle Stone", stone.SkillTypeName());
        Assert.Equal(3, stone.useLevel);
        EquipDesign design = Skill.SkillAddsToEquip(stone.adds)[0];
        Assert.Equal(EquipType.active, design.type);

        MergeOracle();
        SkillInfo ring = hero.itemOnGrid.skillInfos[0];
        Assert.Equal(stone.adds, ring.adds);
        Assert.Equal(((EquipActive)design.index).ToString(), ring.skillActive.name);
        Assert.Empty(Host.Exceptions);
    }

    // A slot held until its thing is picked up, then dragged to the ground beside the hero.
    static void DragToGround(string slot, State hero)
    {
        GameObject show = Data.gameUI.transform.Find(slot).gameObject;
        EventSystem.Press(show);
        Host.Run(45);
        Vector3 point = Camera.main.WorldToScreenPoint(hero.transform.position + new Vector3(3, 0, 0));
        EventSystem.Drag(show, Data.gameUI.transform.Find("back").gameObject, point, true);
        Host.Run(60);
    }

    // A tap on the ground at the thing's screen point.
    static void Tap(SkillInfo thing)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(thing.transform.position);
        EventSystem.Click(Data.gameUI.transform.Find("back").gameObject, point);
        Host.Run(60);
    }

    [Fact]
    public void AnItemAndAWeaponDroppedOnTheGroundAreTappedBack()
    {
        State hero = CreateHero(0, 0);
        OpenShop();
        Buy("item", 1);
        Buy("weapon", 1);
        Data.meshManage.meshShop.MeshShopOpen(false);
        Host.Run(10);
        SkillInfo ring = hero.itemOnGrid.skillInfos[0];
        SkillInfo sword = hero.weaponOnGrid.skillInfos[0];

        UISkillShow slot = Data.gameUI.transform.Find("itemSlot/0").GetComponent<UISkillShow>();
        DragToGround("itemSlot/0", hero);
        Assert.Null(hero.itemOnGrid.skillInfos[0]);
        Assert.Null(slot.skillInfo);
        Assert.Null(ring.transform.parent);
        Assert.True(ring.modelFit.activeSelf);
        DragToGround("weaponSlot/0", hero);
        Assert.Null(hero.weaponOnGrid.skillInfos[0]);
        // Bare-handed without it.
        Assert.Equal("boxing", hero.action);

        Tap(ring);
        Assert.Same(ring, hero.itemOnGrid.skillInfos[0]);
        // Its slot shows it again, to be used or dropped.
        Assert.Same(ring, slot.skillInfo);
        Tap(sword);
        Assert.Same(sword, hero.weaponOnGrid.skillInfos[0]);
        Assert.Equal("sword", hero.action);
        Assert.Empty(Host.Exceptions);
    }
}
