using UnityEngine;
using Xunit;

/// <summary>
/// The unit's event hub and the level's game start, run through the stand-in's
/// frame loop.
/// </summary>
[Collection("Host")]
public class CombatTests : GameRun
{

    static State NewUnit(string name)
    {
        GameObject unit = new GameObject(name);
        GameObject trigger = new GameObject("trigger");
        trigger.transform.parent = unit.transform;
        trigger.AddComponent<TriggerCtrl>();
        return unit.AddComponent<State>();
    }

    [Fact]
    public void EventReachesItsTriggerUntilRemoved()
    {
        State killer = NewUnit("killer");
        State enemy = NewUnit("enemy");
        // Action_AtkKiller registers "AtkKiller" on atkEndEvent in its Start.
        killer.triggerCtrl.gameObject.AddComponent<Action_AtkKiller>();
        Host.Step();

        TriggerCtrl trigger = killer.triggerCtrl;
        enemy.HP = 100;
        trigger.attacked = enemy.gameObject;
        trigger.TriggerMethod(trigger.atkEndEvent);
        Assert.Equal(0f, enemy.HP);

        enemy.HP = 100;
        trigger.RemoveEventString(ref trigger.atkEndEvent, "AtkKiller");
        trigger.TriggerMethod(trigger.atkEndEvent);
        Assert.Equal(100f, enemy.HP);
    }

    class GameStartCount : MonoBehaviour
    {
        public int count;

        void Start()
        {
            Data.ScreenBase.GetComponent<GameManage>().AddGamesStart(gameObject);
        }

        void GameStart()
        {
            count++;
        }
    }

    [Fact]
    public void RegisteredObjectsGetGameStartOnce()
    {
        // The level's renewing group registers itself and stays off until GameStart; the counter
        // registers the same object again.
        GameStartCount counter = null;
        Scenes.Start("level2");
        Host.LoadScene = name =>
        {
            Scenes.Load(name);
            if (name == "level2")
                counter = GameObject.Find("renovate").AddComponent<GameStartCount>();
        };
        for (int i = 0; i < 200 && !counter; i++)
            Host.Step();
        RenovateUnits renovate = counter.GetComponent<RenovateUnits>();

        Host.Step();
        Assert.False(renovate.enabled);

        Host.Run(5);
        Assert.True(renovate.enabled);
        Assert.Equal(1, counter.count);
    }
}
