// The host's log of the skills in a run: each cast (a skill whose cool-down starts) and each buff or
// state that a unit gets or loses (stunned, no move, no attack, silenced, unrivaled, cloaked), with
// its frame, so that a run shows which skills the level's units and the hero use.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SkillLog
{
    static readonly Dictionary<SkillInfo, bool> cooling = new Dictionary<SkillInfo, bool>();
    static readonly Dictionary<State, string[]> marks = new Dictionary<State, string[]>();

    public static void Frame(int frame)
    {
        foreach (State unit in Object.FindObjectsOfType<State>())
        {
            foreach (SkillInfo skill in unit.GetComponentsInChildren<SkillInfo>())
            {
                bool on = skill.coolDelay && skill.coolDelay.OnCoolDelay;
                bool was;
                if (on && cooling.TryGetValue(skill, out was) && !was)
                {
                    string what = skill.scriptName.Length > 0 ? skill.scriptName : skill.name;
                    if (skill.skillType == UnitSpace.SkillType.item || skill.skillType == UnitSpace.SkillType.weapon)
                    {
                        what += " of " + skill.skillType + " " + skill.name;
                    }
                    Print(frame, unit, "casts " + what);
                }
                cooling[skill] = on;
            }
            string[] now = Marks(unit);
            string[] before;
            if (!marks.TryGetValue(unit, out before))
            {
                before = new string[0];
            }
            string[] got = now.Except(before).ToArray();
            string[] lost = before.Except(now).ToArray();
            if (got.Length > 0)
            {
                Print(frame, unit, "gets " + string.Join(", ", got));
            }
            if (lost.Length > 0)
            {
                Print(frame, unit, "loses " + string.Join(", ", lost));
            }
            marks[unit] = now;
        }
    }

    static string[] Marks(State unit)
    {
        List<string> list = new List<string>();
        foreach (GameObject buff in unit.buffList)
        {
            if (buff)
            {
                list.Add(buff.name.Replace("(Clone)", string.Empty));
            }
        }
        if (unit.IsStunned) list.Add("stunned");
        if (unit.IsNoMove) list.Add("no move");
        if (unit.IsNoAtk) list.Add("no attack");
        if (unit.IsNoSpell) list.Add("silenced");
        if (unit.IsUnrivaled) list.Add("unrivaled");
        if (unit.IsCloaking) list.Add("cloaked");
        return list.Distinct().ToArray();
    }

    static void Print(int frame, State unit, string what)
    {
        Debug.Log("frame " + frame + ": " + unit.name + " of player " + unit.playerId + " " + what);
    }
}
