// The program's start: the host's part of the game, standing in for the Unity player. It creates the
// boot scene's objects (Scenes.cs), answers each scene load with that scene's objects, runs the
// stand-in's frame loop at 30 frames a second and feeds the player's input from a file at the frames
// it names. The game's log goes to standard output; the save goes to PlayerPrefs.txt in the working
// folder.
//
//   dotnet run --project example -- <level> <frames> [inputfile]
//
// The input file holds one event a line, "<frame> <what> <arguments>"; empty lines and lines starting
// with # are skipped:
//   30 key Space                  a key goes down (a KeyCode name)
//   40 tap 640 360                a finger touches the screen point and lifts a frame later
//   45 mouse 640 360              the left mouse button is let go at the screen point
//   50 click heroCreate/choose/prefab(Clone)
//                                 a click on a UI object: its path under the game UI, or the name
//                                 of an active object
//   55 click heroCreate/choose/#3 a path's part #N names the child at index N among its siblings
//                                 (from 0), for like-named objects: here the third row, after
//                                 the hidden row template
//   60 click back 640 360         a click on a UI object at a screen point (the full-screen
//                                 background "back" takes a tap on the ground, or on a world
//                                 object that takes clicks there, such as a dropped item)
//   65 tap @guard1                a screen point given as "@name": where the level's object of that
//                                 name is seen at that frame (of several units, a living one, the
//                                 nearest to the controlled unit); with none, the line is left out
//   70 drag spell/panel 640 300   a press on a UI object, a drag to the screen point and the
//                                 release there, dropped on the background "back" (the ground)
//   80 drag itemSlot/#0 640 300 45
//                                 the same with the press held 45 frames first (a long press
//                                 takes an item or weapon up to move it)
//   85 pinch 200 500 10           two fingers touch across the screen's middle 200 px apart,
//                                 move apart to 500 px over 10 frames and lift a frame later
//                                 (the camera comes nearer; fingers that close take it away)
//   90 show                       prints the units (what each does, its own behaviours, its radar
//                                 mark, its arrows' effects), what lies on the ground, the
//                                 controlled unit's grids, gold and XP, and the target panel's buffs
//   95 print mark_global          prints the game UI's object at that path, or every active object
//                                 of that name: where it is, and what its camera (and its distance
//                                 from the unit it follows), text, line, particles (their colour,
//                                 playing or not) or agent holds
//   96 report                     prints what the level's parts hold (Scenes.Report)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("usage: dotnet run --project example -- <level> <frames> [inputfile]");
            return 2;
        }
        int frames = int.Parse(args[1], CultureInfo.InvariantCulture);
        List<string[]> input = new List<string[]>();
        if (args.Length > 2)
        {
            foreach (string line in File.ReadAllLines(args[2]))
            {
                string text = line.Trim();
                if (text.Length > 0 && !text.StartsWith("#"))
                {
                    input.Add(text.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries));
                }
            }
        }

        // One sequence of random numbers every run, so that an input file's taps meet the same game.
        UnityEngine.Random.InitState(0);
        Scenes.Start(args[0]);
        for (int frame = 1; frame <= frames && !Host.QuitRequested; frame++)
        {
            foreach (string[] e in input)
            {
                int at = int.Parse(e[0], CultureInfo.InvariantCulture);
                if (at == frame)
                {
                    Feed(e);
                }
                else if (at == frame - 1 && e[1] == "tap" && !Unseen(e))
                {
                    Input.AddTouch(0, Point(e[2]), TouchPhase.Ended);
                }
                else if (e[1] == "drag" && at + Hold(e) == frame)
                {
                    Drop(e, true);
                }
                else if (e[1] == "pinch" && at < frame && frame <= at + Spread(e, 2) + 1)
                {
                    Pinch(e, frame - at);
                }
            }
            Host.Step();
            SkillLog.Frame(frame);
        }

        Console.WriteLine("== " + frames + " frames: scene " + Application.loadedLevelName
            + ", local player " + (Data.localPlayer ? Data.localPlayer.name : "none")
            + ", " + UnityEngine.Object.FindObjectsOfType<State>().Length + " units"
            + ", " + Host.Exceptions.Count + " script exceptions");
        foreach (State unit in UnityEngine.Object.FindObjectsOfType<State>())
        {
            Console.WriteLine("   " + unit.name + " of player " + unit.playerId + " at " + unit.transform.position
                + ", HP " + Mathf.Round(unit.HP) + ", " + Doing(unit) + (unit.target ? " " + unit.target.name : ""));
        }
        Carries();
        return 0;
    }

    // What the local player has: gold, the hero's items and weapons (by the names the tables give
    // them, with an item's uses).
    static void Carries()
    {
        if (!Data.localPlayer)
            return;
        State hero = Data.localPlayer.GetComponent<State>();
        string line = "   hero on screen at " + (Vector2)Camera.main.WorldToScreenPoint(hero.transform.position)
            + ", gold " + Unit.playerTeam.playerSet[hero.playerId].gold + ", action " + hero.action + "; items:";
        foreach (SkillInfo info in hero.itemOnGrid ? hero.itemOnGrid.skillInfos : new SkillInfo[0])
            line += info ? " " + info.SkillTypeName() + (info.useTime > 0 ? " x" + info.useTime : "") + Merged(info) + ";" : " -;";
        line += " weapons:";
        foreach (SkillInfo info in hero.weaponOnGrid ? hero.weaponOnGrid.skillInfos : new SkillInfo[0])
            line += info ? " " + info.SkillTypeName() + ";" : " -;";
        Console.WriteLine(line);
    }

    // The parts merged into a thing: " +force".
    static string Merged(SkillInfo info)
    {
        string parts = "";
        foreach (SkillOracle part in info.GetComponentsInChildren<SkillOracle>())
            parts += " +" + part.name;
        return parts;
    }

    // What a unit's AI is doing.
    static string Doing(State unit)
    {
        if (unit.IsDead)
            return "dead";
        if (unit.IsReturn)
            return "returning";
        if (unit.IsAttack)
            return "attacking";
        if (unit.IsMove)
            return "moving";
        return unit.IsStopSleep ? "asleep" : "standing";
    }

    static void Feed(string[] e)
    {
        if (Unseen(e))
        {
            return;
        }
        switch (e[1])
        {
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), e[2]));
                break;
            case "tap":
                Input.AddTouch(0, Point(e[2]), TouchPhase.Began);
                break;
            case "show":
                Show(e[0]);
                break;
            case "mouse":
                Input.Click(Point(e[2]));
                break;
            case "pinch":
                Pinch(e, 0);
                break;
            case "drag":
                GameObject from = Hold(e) > 0 ? Find(e[2].Split(' ')[0]) : null;
                if (Hold(e) == 0)
                {
                    Drop(e, false);
                }
                else if (from)
                {
                    EventSystem.Press(from);
                }
                break;
            case "click":
                string[] words = e[2].Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
                GameObject found = Find(words[0]);
                if (found && words.Length > 1)
                {
                    EventSystem.Click(found, Point(words[1]));
                }
                else if (found)
                {
                    EventSystem.Click(found);
                }
                break;
            case "print":
                Print(e[0], e[2]);
                break;
            case "report":
                Console.WriteLine("-- frame " + e[0] + ":");
                Scenes.Report();
                break;
            default:
                Console.WriteLine("input: unknown event " + e[1]);
                break;
        }
    }

    static void Print(string frame, string name)
    {
        List<GameObject> found = new List<GameObject>();
        Transform ui = Data.gameUI ? Data.gameUI.transform.Find(name) : null;
        if (ui)
        {
            found.Add(ui.gameObject);
        }
        else
        {
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                if (t.name == name)
                {
                    found.Add(t.gameObject);
                }
            }
        }
        Console.WriteLine("frame " + frame + ", " + name + ": " + found.Count + " found");
        foreach (GameObject go in found)
        {
            string under = "the scene";
            for (Transform t = go.transform.parent; t; t = t.parent)
            {
                under = t == go.transform.parent ? t.name : t.name + "/" + under;
            }
            string text = "   " + (go.activeInHierarchy ? "active" : "inactive") + " under " + under + " at " + go.transform.position;
            Camera cam = go.GetComponent<Camera>();
            if (cam)
            {
                Rect r = cam.pixelRect;
                text += ", camera " + (cam.enabled ? "on" : "off") + " in the screen's rectangle (" + r.x + ", " + r.y + ", " + r.width + ", " + r.height + ")";
            }
            CameraCtrl follow = go.GetComponent<CameraCtrl>();
            if (follow)
            {
                text += ", " + follow.distance + " from the unit it follows";
            }
            ParticleSystem particles = go.GetComponent<ParticleSystem>();
            if (particles)
            {
                text += ", particles of colour " + particles.startColor + (particles.isPlaying ? ", playing" : ", stopped");
            }
            Text label = go.GetComponent<Text>();
            if (label)
            {
                text += ", text \"" + label.text + "\"";
            }
            LineRenderer line = go.GetComponent<LineRenderer>();
            if (line)
            {
                text += ", a line " + line.startWidth + " wide";
            }
            NavMeshAgent agent = go.GetComponent<NavMeshAgent>();
            if (agent && agent.hasPath)
            {
                text += ", its path to " + agent.path.corners[agent.path.corners.Length - 1];
            }
            Console.WriteLine(text);
        }
    }

    // A UI object by its path under the game UI (a part #N is the child at index N), or the name of
    // an active object.
    static GameObject Find(string path)
    {
        Transform target = Data.gameUI ? Data.gameUI.transform : null;
        foreach (string part in path.Split('/'))
        {
            int index;
            if (target && part.StartsWith("#") && int.TryParse(part.Substring(1), out index))
            {
                target = index < target.childCount ? target.GetChild(index) : null;
            }
            else if (target)
            {
                target = target.Find(part);
            }
        }
        GameObject found = target ? target.gameObject : GameObject.Find(path);
        if (!found)
        {
            Console.WriteLine("input: no UI object " + path);
        }
        return found;
    }

    // The level's active object of that name; of several units, a living one before a fallen one,
    // then the one nearest the controlled unit.
    static GameObject Seen(string name)
    {
        State seen = null;
        foreach (State unit in UnityEngine.Object.FindObjectsOfType<State>())
        {
            if (unit.name == name && unit.gameObject.activeInHierarchy && (!seen || Before(unit, seen)))
            {
                seen = unit;
            }
        }
        return seen ? seen.gameObject : GameObject.Find(name);
    }

    static bool Before(State unit, State other)
    {
        if (unit.IsDead != other.IsDead)
        {
            return other.IsDead;
        }
        Vector3 from = Data.ctrlTarget ? Data.ctrlTarget.transform.position : Vector3.zero;
        return Vector3.Distance(unit.transform.position, from) < Vector3.Distance(other.transform.position, from);
    }

    // An input line whose "@name" no object answers now is left out.
    static bool Unseen(string[] e)
    {
        int name = e.Length > 2 ? e[2].IndexOf('@') : -1;
        if (name < 0 || (Camera.main && Seen(e[2].Substring(name + 1))))
        {
            return false;
        }
        Console.WriteLine("input: no object seen " + e[2].Substring(name) + ", the line is left out");
        return true;
    }

    // A drag line: "<path> x y [hold]".
    static int Hold(string[] e)
    {
        string[] words = e[2].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        return words.Length > 3 ? int.Parse(words[3], CultureInfo.InvariantCulture) : 0;
    }

    // A pinch line: "<from> <to> <frames>", its word at that index.
    static int Spread(string[] e, int index)
    {
        return int.Parse(e[2].Split((char[])null, StringSplitOptions.RemoveEmptyEntries)[index], CultureInfo.InvariantCulture);
    }

    // The pinch's two fingers at its step: they touch <from> px apart, move to be <to> px apart over
    // <frames> frames, and lift the frame after.
    static void Pinch(string[] e, int step)
    {
        int frames = Spread(e, 2);
        TouchPhase phase = step == 0 ? TouchPhase.Began : step > frames ? TouchPhase.Ended : TouchPhase.Moved;
        float spread = Mathf.Lerp(Spread(e, 0), Spread(e, 1), (float)step / frames);
        Input.AddTouch(0, new Vector2(Screen.width / 2 - spread / 2, Screen.height / 2), phase);
        Input.AddTouch(1, new Vector2(Screen.width / 2 + spread / 2, Screen.height / 2), phase);
    }

    // The drag to the screen point and the release there over the background (its press held or not).
    static void Drop(string[] e, bool held)
    {
        string[] words = e[2].Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
        GameObject from = Find(words[0]), back = Find("back");
        if (from && back)
        {
            EventSystem.Drag(from, back, Point(words[1]), held);
        }
    }

    static void Show(string frame)
    {
        Console.WriteLine("-- frame " + frame + ":");
        foreach (State unit in UnityEngine.Object.FindObjectsOfType<State>())
        {
            string own = string.Empty;
            foreach (MonoBehaviour mono in unit.GetComponentsInChildren<MonoBehaviour>(true))
            {
                string type = mono.GetType().Name;
                if (type.StartsWith("Action_") && type != "Action_LaunchAI" && type != "Action_StateSave" || type.StartsWith("Order_")
                    || type == "AI_GroupAtk" || type == "AI_Hatred" || type == "MoveThenTurn" || type == "AI_Turn" && mono.enabled)
                {
                    own += " " + type;
                }
            }
            string mark = unit.raderMark ? ", mark " + unit.raderMark.transform.Find("mark_miniMap").GetComponent<MeshRenderer>().sharedMaterial.name : string.Empty;
            string arrows = unit.missileEffect.Length > 0 ? ", arrows carry " + string.Join(" ", unit.missileEffect) : string.Empty;
            Console.WriteLine("   " + unit.name + " (" + unit.modelType + " " + (unit.armature ? unit.armature.name : "no model") + ") of player " + unit.playerId
                + " at " + unit.transform.position + ScreenAt(unit.transform.position) + ", HP " + Mathf.Round(unit.HP) + ", " + Doing(unit) + (unit.target ? " " + unit.target.name : string.Empty)
                + mark + arrows + (own.Length > 0 ? ", has" + own : string.Empty));
        }
        foreach (SkillInfo info in UnityEngine.Object.FindObjectsOfType<SkillInfo>())
        {
            if (!info.transform.parent)
            {
                Console.WriteLine("   on the ground: " + (info.isAdds ? "part " + info.name : info.skillType + " " + info.name + " (" + info.SkillTypeName() + ")")
                    + " at " + info.transform.position + ScreenAt(info.transform.position));
            }
        }
        foreach (SkillHitUse hit in UnityEngine.Object.FindObjectsOfType<SkillHitUse>())
        {
            Console.WriteLine("   on the ground: pick-up " + hit.name + " at " + hit.transform.position + ScreenAt(hit.transform.position));
        }
        State hero = Data.ctrlTarget ? Data.ctrlTarget.GetComponent<State>() : null;
        if (hero)
        {
            Console.WriteLine("   " + hero.name + ": items " + Names(hero.itemOnGrid ? Array.ConvertAll(hero.itemOnGrid.skillInfos, i => i ? i.gameObject : null) : null)
                + ", weapons " + Names(hero.weaponOnGrid ? Array.ConvertAll(hero.weaponOnGrid.skillInfos, i => i ? i.gameObject : null) : null)
                + ", parts " + Names(hero.partsOnGrid ? hero.partsOnGrid.partsList : null)
                + ", gold " + Unit.playerTeam.playerSet[hero.playerId].gold + ", devote " + Unit.playerTeam.playerSet[hero.playerId].devote + (hero.soulCore ? ", XP " + hero.soulCore.XP : string.Empty));
        }
        if (Data.meshManage && Data.meshManage.meshTarget)
        {
            string buffs = string.Empty;
            foreach (UIBuffShow show in Data.meshManage.targetSlot.transform.Find("buff").GetComponentsInChildren<UIBuffShow>())
            {
                buffs += " " + show.GetComponent<UnityEngine.UI.Image>().sprite.name + " " + show.GetComponent<UnityEngine.UI.Image>().fillAmount.ToString("0.00");
            }
            Console.WriteLine("   target panel: " + Data.meshManage.meshTarget.name + ", buff icons:" + (buffs.Length > 0 ? buffs : " none"));
        }
    }

    // Where a point shows on the screen, for a tap on it.
    static string ScreenAt(Vector3 point)
    {
        Vector3 at = Camera.main.WorldToScreenPoint(point);
        return " screen " + Mathf.Round(at.x) + " " + Mathf.Round(at.y);
    }

    static string Names(GameObject[] list)
    {
        if (list == null)
            return "(no grid)";
        List<string> names = new List<string>();
        foreach (GameObject one in list)
            if (one)
                names.Add(one.name);
        return names.Count > 0 ? string.Join(" ", names) : "none";
    }

    // A screen point "x y", or "@name": the point where the named object of the level is seen now.
    static Vector2 Point(string text)
    {
        if (text.StartsWith("@"))
        {
            GameObject seen = Seen(text.Substring(1));
            Vector3 point = seen ? Camera.main.WorldToScreenPoint(seen.transform.position) : Vector3.zero;
            return new Vector2(point.x, point.y);
        }
        string[] xy = text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        return new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
    }
}
