using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Hero skills as the game hands them out: the shop's items that carry one as an equip design
/// (itemType 05xx actives, 06xx passives), bought by a created hero and cast from its item slot at
/// a cost in the pool of its career:
/// SweetDew's rain (through the stand-in's particle collisions), WishesMachetes' evasion,
/// ImmuneShield's purge of a debuff, and a passive design (NiceFight) that works while the item is
/// carried. The refilling zone's soldier carries its passives, and a unit born of its DoomBirth
/// takes the AI skill template its ability index names (ScreenUnitAbility).
/// </summary>
[Collection("Host")]
public class SkillGivenTests : GameRun
{
    // What the shop does when the player picks the good of the type and buys it.
    static SkillInfo Buy(State hero, string type)
    {
        UIMeshShop shop = Data.meshManage.meshShop;
        Unit.playerTeam.PlayerGoldData(hero.playerId, 1000);
        // The shop shows 20 goods at once, then one more a frame.
        shop.MeshShopOpen(true);
        Host.Run(Data.goods.normals.Length);
        shop.SelectToBuy(Array.FindIndex(Data.goods.normals, g => g.type == type));
        Host.Run(6);
        shop.ClickMeshShop("buy");
        Host.Run(30);
        return Array.Find(hero.itemOnGrid.skillInfos, s => s && s.name == type);
    }

    [Fact]
    public void TheShopsRainHealsTheFriendsUnderIt()
    {
        State hero = CreateHero(0, 0);
        State friend = Beside(hero, 1);
        SkillInfo rain = Buy(hero, "0554");
        Assert.Equal("SweetDew", rain.skillActive.name);
        friend.IsHPRestore = false;
        friend.HP = 50;

        // A tap on the item's slot: a skill with no target casts at once.
        hero.monoCtrl.Spell(rain);
        Host.Run(4 * 30);
        Assert.Empty(Host.Exceptions);
        Assert.True(rain.coolDelay.OnCoolDelay);
        // Level 0: 20 HP a second from the first second on.
        Assert.True(friend.HP >= 50 + 40);
    }

    [Fact]
    public void WishesMachetesGivesItsCasterEvasion()
    {
        State hero = CreateHero(0, 0);
        SkillInfo machetes = Buy(hero, "0511");
        float miss = hero.miss;

        hero.monoCtrl.Spell(machetes);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        Assert.NotNull(hero.triggerCtrl.GetComponent<WishesMachetesMono>());
        Assert.Equal(miss + 100, hero.miss);
    }

    // A book costs whoever casts it, in the pool its career pays with: WishesMachetes' 30 of a
    // valiant's AP, KnifeShadow's 30 of a general's MP; with less the cast is refused with the tip.
    [Theory]
    [InlineData(0, "0511", "AP")]
    [InlineData(1, "0512", "MP")]
    public void ABookCostsItsCasterInThePoolOfItsCareer(int career, string book, string pool)
    {
        State hero = CreateHero(career, 0);
        SkillInfo skill = Buy(hero, book);
        hero.AP = hero.MP = 10;
        hero.monoCtrl.Spell(skill);
        Host.Run(30);
        Assert.False(skill.coolDelay.OnCoolDelay);
        Assert.Equal("<color=#ff0000>Cannot cast: needs 30 " + pool + ".</color>", Data.gameUI.transform.Find("tips").GetComponent<UnityEngine.UI.Text>().text);

        hero.AP = hero.MP = 100;
        hero.monoCtrl.Spell(skill);
        Host.Run(30);
        Assert.True(skill.coolDelay.OnCoolDelay);
        Assert.InRange(pool == "AP" ? hero.AP : hero.MP, 70, 72);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ImmuneShieldPurgesItsCastersDebuff()
    {
        State hero = CreateHero(0, 0);
        SkillInfo shield = Buy(hero, "0565");
        // A slow, a debuff that may be purged.
        UnitBuff.RetardUnit(hero.gameObject, 20, 20, 5);
        Host.Run(2);
        Assert.Contains(hero.buffList, b => b && b.name.StartsWith("unitRetard"));

        hero.monoCtrl.Spell(shield);
        Host.Run(30);
        Assert.Empty(Host.Exceptions);
        Assert.DoesNotContain(hero.buffList, b => b && b.name.StartsWith("unitRetard"));
    }

    [Fact]
    public void APassiveDesignWorksWhileItsItemIsCarried()
    {
        State hero = CreateHero(0, 0);
        float miss = hero.miss;
        Buy(hero, "0610");
        Assert.Empty(Host.Exceptions);
        // NiceFight at level 0: 10 evasion.
        Assert.Equal(miss + 10, hero.miss);
    }

    [Fact]
    public void AZonesSoldierCarriesItsPassivesAndItsDoomBornUnitTheSkillsOfItsAbility()
    {
        // The camera comes to the refilling zone, whose soldiers carry Stune and DoomBirth among
        // their skills.
        Scenes.Start("level2");
        Host.Run(120);
        ScreenBlackHole zone = UnityEngine.Object.FindObjectsOfType<ScreenBlackHole>()[0];
        GameObject look = new GameObject("look");
        look.transform.position = zone.transform.position;
        Data.cameraCtrl.CameraToUnitAtOnce(look);
        Data.cameraCtrl.LaunchCamera(true);
        Host.Run(Mathf.CeilToInt(zone.interval * 30) + 20);
        State soldier = zone.units[0].GetComponent<State>();
        Assert.NotNull(soldier.triggerCtrl.GetComponent<StuneMono>());

        soldier.DamageTarget(soldier.gameObject, 100000, UnitSpace.DamageType.real);
        Host.Run(10);
        Assert.Empty(Host.Exceptions);
        // DoomBirth at level 0: a soldier five levels above the one that died, of its player.
        State born = Array.Find(Data.screenUnit.GetComponentsInChildren<State>(), u => u.level == soldier.level + 5);
        Assert.Equal(soldier.playerId, born.playerId);
        Assert.Equal(new[] { "FireBall", "Stune" }, born.GetComponent<Action_AISkill>().skillList);
        Assert.Equal("FireBall", born.skillOnGrid.skillInfos[0].name);
    }
}
