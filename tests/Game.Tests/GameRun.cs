using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The stand-in engine's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class GameFolder
{
    // The game's Resources/ are read from the source tree, wherever the tests are built.
    [ModuleInitializer]
    internal static void Find()
    {
        Host.DataPath = typeof(GameFolder).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>()
            .First(a => a.Key == "GameFolder").Value;
    }
}

// A test's own run of the stand-in: a new start with its own PlayerPrefs file, dropped afterwards.
public abstract class GameRun : IDisposable
{
    protected GameRun()
    {
        Host.Reset();
        Host.PrefsPath = Path.Combine(Path.GetTempPath(), GetType().Name + "-" + Guid.NewGuid().ToString("N") + ".txt");
    }

    public void Dispose()
    {
        string path = Host.PrefsPath;
        Host.Reset();
        Host.LoadScene = null;
        File.Delete(path);
        Host.PrefsPath = null;
    }

    // A new run of level2 with no save, its hero created with the career and the major's row
    // clicked in the creation, the given frames run after the major's click; the lists start with
    // a slot template.
    protected static State CreateHero(int career, int major, int frames = 500)
    {
        Host.Reset();
        File.Delete(Host.PrefsPath);
        Scenes.Start("level2");
        Host.Run(200);
        Transform choose = Data.gameUI.transform.Find("heroCreate/choose");
        EventSystem.Click(choose.GetChild(career + 1).gameObject);
        Host.Run(60);
        EventSystem.Click(choose.GetChild(major + 1).gameObject);
        Host.Run(frames);
        return Data.localPlayer.GetComponent<State>();
    }

    // A unit of the type as a spawn group makes it (ScreenMeshUnit.SpawnUnit and LaunchUnit).
    protected static State Spawn(int typeId, int playerId, Vector3 point)
    {
        GameObject unit = Unit.UnitCreate(typeId, playerId, 1, -1, 0, point);
        unit.AddComponent<Action_LaunchAI>();
        return unit.GetComponent<State>();
    }

    // What the targeting UI does once a unit or a point is picked: the caster's first skill is cast at it.
    protected static SkillInfo Cast(State caster, State target)
    {
        SkillInfo skill = caster.skillOnGrid.skillInfos[0];
        skill.spellTarget = target.gameObject;
        skill.spellPoint = target.transform.position;
        caster.monoCtrl.SpellEffect(skill);
        return skill;
    }

    // The summoned units of the player with that name under the level.
    protected static int Summoned(int playerId, string unitName)
    {
        int count = 0;
        foreach (Transform child in Data.levelBase)
        {
            State state = child.GetComponent<State>();
            if (state && state.IsSummoned && state.playerId == playerId && state.unitName == unitName)
            {
                count++;
            }
        }
        return count;
    }

    // A unit of the level's data beside the hero.
    protected static State Beside(State hero, int playerId)
    {
        Vector3 near = hero.transform.position + new Vector3(1, 0, 0);
        GameObject unit = Unit.UnitCreate(0, playerId, 1, -1, 0, near);
        unit.AddComponent<Action_LaunchAI>();
        Host.Run(30);
        return unit.GetComponent<State>();
    }
}
