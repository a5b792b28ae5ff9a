using System;
using System.IO;
using UnityEngine;
using UnitSpace;
using Xunit;

/// <summary>
/// Picked-up gold goes to the player.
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
    public void GoldPickedUpGoesToThePlayer()
    {
        Scenes.Start("level2");
        Host.Run(120);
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
}
