using System;
using System.IO;
using UnityEngine;
using UnitSpace;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// What is built and shown as the camera sees it, in level2: unit bodies (ArmatureManager and
/// ArmatureModel from the model the unit data names), a humanoid's body pulled back together as it
/// revives, and the target panel fed by the unit it shows.
/// </summary>
[Collection("Host")]
public class ModelsTests : GameRun
{
    public ModelsTests()
    {
        Scenes.Start("level2");
        Host.Run(120);
    }

    [Fact]
    public void GenericAndUnactionUnitsGetTheirBodiesOnScreen()
    {
        State knight = Unit.UnitCreate(2, 2, 1, -1, 0, new Vector3(100, 0, 100)).GetComponent<State>();
        State wagon = Unit.UnitCreate(3, 2, 1, -1, 0, new Vector3(104, 0, 100)).GetComponent<State>();
        State away = Unit.UnitCreate(2, 2, 1, -1, 0, new Vector3(100, 0, -2000)).GetComponent<State>();
        Data.cameraCtrl.LaunchCamera(true);
        Data.cameraCtrl.CameraToUnitAtOnce(knight.gameObject);
        Host.Run(20);
        Assert.Empty(Host.Exceptions);

        Assert.Equal("knight", knight.armature.name);
        Assert.Same(knight.armature.GetComponent<PartsBone>(), knight.partsBone);
        Assert.True(knight.armature.GetComponent<Animator>().enabled);
        Assert.Same(Data.prefabs.GetComponent<AnimatorPres>().AnimatorCtrl("hero"),
            knight.armature.GetComponent<Animator>().runtimeAnimatorController);
        Transform sword = Assert.Single(knight.partsBone.weapons);
        Assert.Equal("sword", sword.name);
        Assert.Equal("@hand", sword.parent.name);
        Assert.True(sword.renderer.enabled);

        Assert.Equal("wagon", wagon.armature.name);
        Assert.NotNull(wagon.armature.GetComponent<MeshRenderer>());
        Assert.NotNull(wagon.animatorCtrl);

        Assert.Null(away.armature);
    }

    [Fact]
    public void RevivedHumanoidGetsItsPartsBackOnItsBones()
    {
        // A hero with a humanoid body, built as Start_CreateHero builds a saved one, with one revive
        // (its prefab carries Action_Relive).
        GameObject unit = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("unit/本地玩家"), new Vector3(100, 0, 100), Quaternion.identity);
        unit.transform.parent = Data.ScreenBase.transform;
        State hero = unit.GetComponent<State>();
        Unit.ScreenUnitBase(unit);
        Unit.ResetHumanoidModelAtOnce(hero);
        unit.GetComponent<Action_Relive>().time = 1;
        State killer = Unit.UnitCreate(0, 2, 1, -1, 0, new Vector3(110, 0, 100)).GetComponent<State>();
        killer.IsNoAtk = true;
        Data.cameraCtrl.LaunchCamera(true);
        Data.cameraCtrl.CameraToUnitAtOnce(unit);
        Host.Run(30);
        Transform[] parts = (Transform[])hero.partsBone.parts.Clone();
        Transform[] bones = Array.ConvertAll(parts, p => p.parent);

        hero.AttackDamage(killer.gameObject, 10000, DamageType.real);
        Host.Run(60);
        Assert.True(hero.IsDead);
        Assert.All(parts, p => Assert.Same(Data.levelBase, p.parent));

        // Revived after the death time (3 s), once the parts have flown back.
        Host.Run(150);
        Assert.Empty(Host.Exceptions);
        Assert.False(hero.IsDead);
        // A player's unit revives at half its HP.
        Assert.Equal((hero.HPBase + hero.HPMagic) / 2, hero.HP);
        Assert.Equal(bones, Array.ConvertAll(parts, p => p.parent));
        Assert.Equal(0, unit.GetComponent<Action_Relive>().time);
    }

    [Fact]
    public void TheTargetPanelShowsTheChangesOfTheUnitItShows()
    {
        // The hero created as example/input.txt clicks it; its interface opens on the panel.
        Host.Run(80);
        EventSystem.Click(Data.gameUI.transform.Find("heroCreate/choose/prefab(Clone)").gameObject);
        Host.Run(60);
        EventSystem.Click(Data.gameUI.transform.Find("heroCreate/choose/prefab(Clone)").gameObject);
        Host.Run(500);
        State hero = Data.localPlayer.GetComponent<State>();
        UITargetSlot panel = Data.meshManage.targetSlot;
        Assert.Same(panel, hero.targetSlot);
        // Filled as the panel opened.
        Assert.Equal(Mathf.FloorToInt(hero.HP) + "/" + Mathf.FloorToInt(hero.HPBase + hero.HPMagic), panel.hptext.text);

        hero.soulCore.RewardHeroXp(Data.heroUp.LevelXP(hero.soulCore.level) + 10);
        hero.HP -= 1;
        hero.UpdateStateUI(PropertyType.HP);
        Host.Run(6);
        Assert.Empty(Host.Exceptions);
        Assert.Equal(hero.level.ToString(), panel.unitLevel.text);
        Assert.Equal(Mathf.FloorToInt(hero.HP) + "/" + Mathf.FloorToInt(hero.HPBase + hero.HPMagic), panel.hptext.text);

        // Another unit on the panel: only it sends its changes there.
        State other = Unit.UnitCreate(0, 1, 1, -1, 0, new Vector3(100, 0, 100)).GetComponent<State>();
        Host.Run(5);
        Data.meshManage.OpenInterface(other.gameObject);
        Assert.Null(hero.targetSlot);
        Assert.Same(panel, other.targetSlot);
    }
}
