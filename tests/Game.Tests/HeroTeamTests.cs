using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnitSpace;
using Xunit;

/// <summary>
/// The hero beyond its first creation: once the player's devote reaches the next hero's price the
/// create button shows, and a click on it creates a hero of another career, after which a click
/// on a hero hands control between them; a saved hero comes back with its HP and place; a skill
/// point learns a soul skill from the skill bar, and a drag on the spell panel casts it.
/// </summary>
[Collection("Host")]
public class HeroTeamTests : GameRun
{
    // Clicks slot index of the creation's list (a career or a major); the list's first child is the
    // slot template.
    static void Choose(int index)
    {
        EventSystem.Click(Data.gameUI.transform.Find("heroCreate/choose").GetChild(index + 1).gameObject);
    }

    // The level with no save, and the first hero created: the first career and its first major;
    // with payNext the player earns on the way the devote the next hero costs.
    static void CreateFirstHero(bool payNext)
    {
        Scenes.Start("level2");
        Host.Run(200);
        Choose(0);
        Host.Run(60);
        Choose(0);
        if (payNext)
            Unit.playerTeam.PlayerDevoteData(0, Data.heroDevote.heroDevote[1]);
        Host.Run(500);
    }

    [Fact]
    public void TheCreateButtonMakesAGeneralAndAClickOnAHeroTakesControl()
    {
        CreateFirstHero(true);
        GameObject first = Data.localPlayer;
        Transform create = Data.gameUI.transform.Find("heroCreate/heroUI/create");
        Assert.True(create.gameObject.activeInHierarchy);

        EventSystem.Click(create.gameObject);
        Host.Run(200);
        // The first hero's career is taken: a click on it shows the tip and the list stays.
        Choose(0);
        Assert.Equal("Valiant: a front-line fighter. This career already has a hero.", Data.meshManage.tips.GetComponent<UnityEngine.UI.Text>().text);
        Choose(1);
        Host.Run(60);
        Choose(0);
        Host.Run(500);
        Assert.Empty(Host.Exceptions);
        GameObject second = Data.localPlayer;
        State secondState = second.GetComponent<State>();
        Assert.NotEqual(first, second);
        Assert.Equal(second, Data.playerCtrl.Target);
        Assert.Equal(Career.general, secondState.soulCore.career);
        Assert.Equal(Major.command, secondState.soulCore.major);
        Assert.Equal(ConsumeType.MP, secondState.consumeType);
        Assert.Equal(CtrlType.computer, first.GetComponent<State>().ctrlType);
        Assert.Equal(2, SaveGame.HeroListUseCount());
        Assert.Equal(1001, PlayerPrefs.GetInt(SaveKey.dataId + "1"));
        Assert.Equal(0, Unit.playerTeam.playerSet[0].devote);

        // A tap on the first hero: it takes control, the second goes back to its hero point.
        second.transform.position += new Vector3(20, 0, 0);
        Vector3 tap = Camera.main.WorldToScreenPoint(first.transform.position + Vector3.up);
        EventSystem.Click(Data.gameUI.transform.Find("back").gameObject, tap);
        Host.Run(300);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(first, Data.playerCtrl.Target);
        Assert.Equal(CtrlType.player, first.GetComponent<State>().ctrlType);
        Assert.Equal(CtrlType.computer, secondState.ctrlType);
        Assert.Equal(0, SaveKey.HeroListLastGet());
        Assert.True(Vector3.Distance(second.transform.position, Data.heroPoints[1]) < 1);

        // The next run brings both back, the first one under control.
        Host.Reset();
        Scenes.Start("level2");
        Host.Run(60);
        Assert.Empty(Host.Exceptions);
        Assert.Equal("本地玩家(0)", Data.playerCtrl.Target.name);
        Assert.Equal(CtrlType.computer, Data.ScreenBase.transform.Find("本地玩家(1)").GetComponent<State>().ctrlType);
        Assert.True(Data.gameUI.transform.Find("heroCreate/heroUI").gameObject.activeSelf);
    }

    [Fact]
    public void ASavedHeroComesBackWithItsHPAndPlace()
    {
        CreateFirstHero(false);
        GameObject hero = Data.localPlayer;
        State state = hero.GetComponent<State>();
        EventSystem.Click(Data.gameUI.transform.Find("back").gameObject, new Vector2(Screen.width / 2, Screen.height - 10));
        Host.Run(300);
        Vector3 place = hero.transform.position;
        // Hurt, then saved as the game's save points do (an item, a relive, a cutscene).
        state.HP = state.HPBase / 2;
        SaveMapUnit.SaveState(state);

        Host.Reset();
        Scenes.Start("level2");
        for (int i = 0; i < 60 && !Data.localPlayer; i++)
            Host.Step();
        Host.Run(5);
        Assert.Empty(Host.Exceptions);
        state = Data.localPlayer.GetComponent<State>();
        Assert.True(Vector3.Distance(place, Data.localPlayer.transform.position) < 1);
        Assert.InRange(state.HP, state.HPBase / 2, state.HPBase / 2 + 5);
    }

    [Fact]
    public void ANewHerosSkillPointLearnsChargeHorseAndADragOnTheSpellPanelCastsIt()
    {
        CreateFirstHero(false);
        State state = Data.localPlayer.GetComponent<State>();
        // A new hero has one skill point, shown on the left.
        foreach (UIMeshLeftOrder order in Data.meshManage.meshLeft.GetComponentsInChildren<UIMeshLeftOrder>())
        {
            if (order.order == "skillCount")
                EventSystem.Click(order.gameObject);
        }
        Assert.True(Data.meshManage.isLevelUp);
        GameObject slot = Data.gameUI.transform.Find("skillSlot/0").gameObject;
        SkillInfo chargeHorse = slot.GetComponent<UISkillShow>().skillInfo;
        Assert.Equal("ChargeHorse", chargeHorse.name);
        EventSystem.Click(slot.transform.Find("icon").gameObject);
        Host.Run(5);
        Assert.Empty(Host.Exceptions);
        Assert.True(chargeHorse.IsSoulStudied(state));
        Assert.Equal(0, state.soulCore.skillCount);
        Assert.False(Data.meshManage.isLevelUp);

        // An enemy of the level's data near the hero, dragged onto from the spell panel.
        Vector3 near = Data.localPlayer.transform.position + new Vector3(5, 0, 0);
        State enemy = Unit.UnitCreate(0, 2, 1, -1, 0, near).GetComponent<State>();
        enemy.gameObject.AddComponent<Action_LaunchAI>();
        Host.Run(5);
        float hp = enemy.HP;
        EventSystem.Click(slot.transform.Find("icon").gameObject);
        Assert.True(Data.meshManage.meshSpell.IsOpen);
        // A click on the spell panel's cancel ends the aim with no cast.
        EventSystem.Click(Data.gameUI.transform.Find("spell/cancel").gameObject);
        Assert.False(Data.meshManage.meshSpell.IsOpen);
        Assert.False(chargeHorse.coolDelay.OnCoolDelay);
        EventSystem.Click(slot.transform.Find("icon").gameObject);
        GameObject panel = Data.gameUI.transform.Find("spell/panel").gameObject;
        EventSystem.Drag(panel, panel, Camera.main.WorldToScreenPoint(enemy.transform.position));
        Assert.False(Data.meshManage.meshSpell.IsOpen);
        Host.Run(90);
        Assert.Empty(Host.Exceptions);
        Assert.True(chargeHorse.coolDelay.OnCoolDelay);
        Assert.True(enemy.HP < hp);
    }
}
