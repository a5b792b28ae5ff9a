/*
 * Static helpers that every other system calls to query, create, change and remove units, where
 * each unit is a GameObject carrying a State component that holds its data. The range and
 * nearest-unit queries never scan the scene. They walk a unit's precomputed search lists, measure
 * distance in the XZ plane only, and filter candidates through UnitBuff.AllowTarget or
 * UnitBuff.RelationState. Creation and summon helpers instantiate a prefab, fill State fields, and
 * then attach AI, summon and physics components. Model, weapon and missile helpers rebuild the
 * armature under the unit and keep State's references to it in step. The remaining helpers cover
 * nav agents, effects, buffs, movie-scene parts, point geometry and kill rewards.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using UnitSpace;

/// <summary>
/// Holds only static members apart from the shared playerTeam field, so callers pass the unit, or
/// its State, to each helper.
/// </summary>
public class Unit : UnitRange
{
    #region player team
    // player will invoke AI battle control , line up.
    public static PlayerTeam playerTeam;

    #endregion

    #region unit action
    // unit wakeup from sleep ,movie's behind.
    public static void WakeUp(State state)
    {
        // Wakes a unit only when both flags hold: it was put to sleep through Sleep, so
        // IsStopSleep is set, and its AI is still running, so IsAidoing is true. A unit stopped by
        // PauseUnit therefore stays asleep.
        if (!state.IsStopSleep || !state.IsAidoing)
        {
            return;
        }
        // The nav agent comes back on first, reversing the last step of Sleep.
        Unit.AgentEnabled(state, true);
        // When IsNullMono reports true, the unit is stopped through monoCtrl. Otherwise IsStop is
        // simply cleared.
        if (state.monoCtrl.IsNullMono())
        {
            state.monoCtrl.Stop();
        }
        else
        {
            state.IsStop = false;
        }
        // IsStopSleep is cleared last, so a second WakeUp call returns at the guard and changes
        // nothing.
        state.IsStopSleep = false;
    }
    // unit sleep, movie's foreside.
    public static void Sleep(State state)
    {
        // Both stop flags are raised before the agent is switched off. WakeUp later checks
        // IsStopSleep to know the unit was put to sleep here.
        state.IsStop = true;
        state.IsStopSleep = true;
        Unit.AgentEnabled(state, false);
    }
    /// <summary>
    /// This short form searches the plain buffPoint list, not the bone list.
    /// </summary>
    public static Transform FindEffectPoint(State state, string point)
    {
        return FindEffectPoint(state, point, false);
    }
    public static Transform FindEffectPoint(State state, string point, bool isBone)
    {
        // If no name matches, the method returns the unit's damagePoint. It returns null only when
        // damagePoint itself is unset.
        Transform defaultPoint = state.damagePoint;

        if (isBone)
        {
            for (int i = 0; i < state.buffPointBone.Length; i++)
            {
                // Bone anchors carry an "@" prefix that callers leave out. Passing "hand", for
                // example, matches a bone transform named "@hand".
                if (state.buffPointBone[i].name == "@" + point)
                {
                    return state.buffPointBone[i];
                }
            }
        }
        else
        {
            for (int i = 0; i < state.buffPoint.Length; i++)
            {
                if (state.buffPoint[i].name == point)
                {
                    return state.buffPoint[i];
                }
            }
        }
        return defaultPoint;
    }
    // reduce damage.
    public static float SkillDamage(GameObject source, GameObject target, float data, DamageType damType, SkillType skillType)
    {
        // The damage rule lives in the target's State. The value returned is whatever
        // State.SkillDamage computes from the raw data, damage type and skill type.
        return target.GetComponent<State>().SkillDamage(source, data, damType, skillType);
    }
    public static float AttackDamage(GameObject source, GameObject target, float data, DamageType damType)
    {
        // Same as SkillDamage, but it goes through State.AttackDamage with no skill type.
        return target.GetComponent<State>().AttackDamage(source, data, damType);
    }
    // units search range = unit radius + distance
    public static GameObject[] GetRangeUnits(GameObject source, float range, bool[] unitType, bool[] relaType)
    {
        // The range arrives in yards and is converted by Data.YardToRange into the world distance
        // used in every comparison below.
        float distance = Data.YardToRange(range);
        State state = source.GetComponent<State>();
        List<GameObject> units = new List<GameObject>();
        GameObject[] targets;

        // Candidates come only from the source's search.rangeUnits list. A unit that list has not
        // picked up is never returned, however close it is.
        foreach (GameObject one in state.search.rangeUnits)
        {
            // A destroyed GameObject tests false through Unity's bool conversion, so entries left
            // behind by Destroy are skipped. IsCanLocking then drops units that cannot be locked
            // on.
            if (one && IsCanLocking(one))
            {
                // Height is ignored: only x and z of both positions are compared.
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z),
                    new Vector2(source.transform.position.x, source.transform.position.z));
                // The candidate's own radius is added to the limit, so a large unit counts once
                // its edge is in range. With a converted distance of 3.0 and a radius of 0.5, a
                // unit whose centre is 3.4 away is included.
                if (compare <= distance + one.GetComponent<State>().radius)
                {
                    if (UnitBuff.AllowTarget(source, one, unitType, relaType))
                    {
                        units.Add(one);
                    }
                }
            }
        }

        // The list is copied into a new array. An empty search yields a zero-length array, not
        // null.
        targets = new GameObject[units.Count];
        units.CopyTo(targets);

        return targets;
    }
    // get units number ,want units and want distance factor.
    public static GameObject[] GetRangeUnits(State state, float range, bool[] unitType, bool[] relaType)
    {
        // Works like the GameObject overload, but measures from state.transform and calls the
        // State overload of AllowTarget.
        float distance = Data.YardToRange(range);
        List<GameObject> units = new List<GameObject>();
        GameObject[] targets;

        foreach (GameObject one in state.search.rangeUnits)
        {
            if (one && IsCanLocking(one))
            {
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z),
                    new Vector2(state.transform.position.x, state.transform.position.z));
                if (compare <= distance + one.GetComponent<State>().radius)
                {
                    // Relation and type filtering run last, after the cheaper distance test.
                    if (UnitBuff.AllowTarget(state, one, unitType, relaType))
                    {
                        units.Add(one);
                    }
                }
            }
        }

        targets = new GameObject[units.Count];
        units.CopyTo(targets);

        return targets;
    }
    // get target units number ,want units and want distance factor.
    public static GameObject[] GetRangeUnits(GameObject source, Transform target, float range, bool[] unitType, bool[] relaType)
    {
        // Candidates still come from the source's search list and are filtered against the source,
        // but distance is measured from target's position. A target far from the source only sees
        // units the source's list already holds.
        float distance = Data.YardToRange(range);
        State state = source.GetComponent<State>();
        List<GameObject> units = new List<GameObject>();
        GameObject[] targets;

        foreach (GameObject one in state.search.rangeUnits)
        {
            if (one && IsCanLocking(one))
            {
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z),
                    new Vector2(target.position.x, target.position.z));
                if (compare <= distance + one.GetComponent<State>().radius)
                {
                    if (UnitBuff.AllowTarget(source, one, unitType, relaType))
                    {
                        units.Add(one);
                    }
                }
            }
        }

        targets = new GameObject[units.Count];
        units.CopyTo(targets);

        return targets;
    }
    // get point by range loop units.
    public static GameObject[] GetPointRangeUnits(GameObject source,Vector3 point, float range, bool[] unitType, bool[] relaType)
    {
        // Unlike the GetRangeUnits overloads, no IsCanLocking check is made here. Any live unit in
        // the source's list that passes distance and AllowTarget is kept.
        float distance = Data.YardToRange(range);
        State state = source.GetComponent<State>();
        List<GameObject> units = new List<GameObject>();
        GameObject[] targets;
                
        foreach (GameObject one in state.search.rangeUnits)
        {
            if (one)
            {
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z),
                    new Vector2(point.x, point.z));
                if (compare <= distance + one.GetComponent<State>().radius)
                {
                    if (UnitBuff.AllowTarget(source,one,unitType,relaType))
                    {
                        units.Add(one);
                    }
                }
            }
        }

        targets = new GameObject[units.Count];
        units.CopyTo(targets);

        return targets;
    }
    public static GameObject[] GetRangeLockedEnemys(GameObject source, float range, bool[] unitType, bool[] relaType)
    {
        // Candidates must pass AllowTarget and IsCanBeAttack before distance is measured. The
        // check uses the same centre distance plus candidate radius as GetRangeUnits.
        float distance = Data.YardToRange(range);
        State state = source.GetComponent<State>();
        List<GameObject> units = new List<GameObject>();
        GameObject[] targets;

        foreach (GameObject one in state.search.rangeUnits)
        {
            // The && chain short-circuits, so IsCanBeAttack runs only for units AllowTarget
            // accepts.
            if (one && UnitBuff.AllowTarget(source, one, unitType, relaType) && IsCanBeAttack(one))
            {
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z),
                    new Vector2(source.transform.position.x, source.transform.position.z));
                
                if (compare <= distance + one.GetComponent<State>().radius)
                {
                    if (UnitBuff.AllowTarget(source, one, unitType, relaType))
                    {
                        units.Add(one);
                    }
                }
            }
        }

        targets = new GameObject[units.Count];
        units.CopyTo(targets);

        return targets;
    }
    // get point by range loop units.
    public static GameObject[] GetPointRangeLockedEnemys(GameObject source, Vector3 point, float range, bool[] unitType, bool[] relaType)
    {
        // This is the point-centred version of GetRangeLockedEnemys. The filtering is done once,
        // before the distance test, against the source.
        float distance = Data.YardToRange(range);
        State state = source.GetComponent<State>();
        List<GameObject> units = new List<GameObject>();
        GameObject[] targets;
                
        foreach (GameObject one in state.search.rangeUnits)
        {
            if (one && UnitBuff.AllowTarget(source, one, unitType, relaType) && IsCanBeAttack(one))
            {
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z),
                    new Vector2(point.x, point.z));
                
                if (compare <= distance + one.GetComponent<State>().radius)
                {
                    units.Add(one);
                }
            }
        }

        targets = new GameObject[units.Count];
        units.CopyTo(targets);

        return targets;
    }
    // get point by range loop units.
    public static GameObject[] GetTargetRangeLockedEnemys(GameObject speller,GameObject target, float range, bool[] unitType, bool[] relaType)
    {
        // Both the search list and the centre come from the target, while relation and type
        // filters are judged from the speller. This suits areas centred on the unit that was hit.
        float distance = Data.YardToRange(range);
        State state = target.GetComponent<State>();
        List<GameObject> units = new List<GameObject>();
        GameObject[] targets;

        Vector3 point = target.transform.position;
        foreach (GameObject one in state.search.rangeUnits)
        {
            // The speller decides which units count as allowed. The target only supplies the
            // neighbourhood.
            if (one && UnitBuff.AllowTarget(speller, one, unitType, relaType) && IsCanBeAttack(one))
            {
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z),
                    new Vector2(point.x, point.z));

                if (compare <= distance + one.GetComponent<State>().radius)
                {
                    units.Add(one);
                }
            }
        }

        targets = new GameObject[units.Count];
        units.CopyTo(targets);

        return targets;
    }

    // watch locked units in range.
    public static int GetRangeUnitNumber(Transform target, float range, bool[] unitType, bool[] relaType)
    {
        // This only counts matches and allocates no array. The target is both the centre and the
        // unit whose relations AllowTarget judges.
        float distance = Data.YardToRange(range);
        State state = target.GetComponent<State>();
        int found = 0;

        foreach (GameObject one in state.search.rangeUnits)
        {
            if (one)
            {
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z),
                    new Vector2(target.position.x, target.position.z));
                if (compare <= distance + one.GetComponent<State>().radius)
                {
                    // The target's own GameObject is the reference for AllowTarget. Units are
                    // counted as seen from the target, not from whoever called this.
                    if (UnitBuff.AllowTarget(target.gameObject, one, unitType, relaType))
                    {
                        found++;
                    }
                }
            }
        }
        return found;
    }
    // watch locked units in range.
    public static UnitsNumber GetRangeUnitsNumber(Transform target, float range, bool[] unitType, bool[] relaType)
    {
        // Returns the count together with the matching units in one UnitsNumber.
        float distance = Data.YardToRange(range);
        State state = target.GetComponent<State>();
        List<GameObject> units = new List<GameObject>();
        int found = 0;

        foreach (GameObject one in state.search.rangeUnits)
        {
            if (one)
            {
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z),
                    new Vector2(target.position.x, target.position.z));
                if (compare <= distance + one.GetComponent<State>().radius)
                {
                    if (UnitBuff.AllowTarget(target.gameObject,one,unitType,relaType))
                    {
                        found++;
                        units.Add(one);
                    }                                       
                }
            }
        }

        UnitsNumber number = new UnitsNumber();
        // With no match, the fresh UnitsNumber is returned with its fields at their defaults, so
        // fitUnits is not filled with an empty array here.
        if (found > 0)
        {
            number.number = found;
            number.fitUnits = new GameObject[found];
            units.CopyTo(number.fitUnits);
        }
        return number;
    }
    // find closest fit type no need find for back. close ~back
    public static GameObject FindRandomFitUnit(GameObject source, float range, bool[] unitType, bool[] relaType)
    {
        // The test here is centre-to-centre only and does not add the candidate's radius. A large
        // unit may therefore be excluded although GetRangeUnits would include it.
        float distance = Data.YardToRange(range);
        List<GameObject> founds = new List<GameObject>();
        State state = source.GetComponent<State>();
        GameObject target = null;
        GameObject[] set;
        
        Vector2 root = new Vector2(source.transform.position.x, source.transform.position.z);
        set = state.search.rangeUnits;
        foreach (GameObject one in set)
        {
            if (one)
            {
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z), root);
                if (compare <= distance)
                {
                    if (UnitBuff.AllowTarget(source, one, unitType, relaType))
                    {
                        founds.Add(one);
                    }
                }
            }
        }

        if (founds.Count > 0)
        {
            // Unity's integer Random.Range excludes its upper bound, so the index lies in 0 to
            // Count-1. Each match has the same chance, and null comes back when nothing matches.
            target = founds[UnityEngine.Random.Range(0, founds.Count)];
        }

        return target;
    }
    public static GameObject[] FindRandomFitUnits(GameObject source,int count, float range, bool[] unitType, bool[] relaType)
    {
        // Gathers every match with the same centre-only test as FindRandomFitUnit, then picks up
        // to count of them.
        float distance = Data.YardToRange(range);
        List<GameObject> founds = new List<GameObject>();
        State state = source.GetComponent<State>();
        Vector2 root = new Vector2(source.transform.position.x, source.transform.position.z);

        GameObject[] set = state.search.rangeUnits;
        foreach (GameObject one in set)
        {
            if (one)
            {
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z), root);
                if (compare <= distance)
                {
                    if (UnitBuff.AllowTarget(source, one, unitType, relaType))
                    {
                        founds.Add(one);
                    }
                }
            }
        }
        // RandomGameObjects decides which matches are kept. The list it returns is then copied
        // into an array of its size.
        founds = RandomGameObjects(founds, count);
        GameObject[] targets = new GameObject[founds.Count];
        founds.CopyTo(targets);

        return targets;
    }
    public static GameObject GetRandomEnemy(GameObject[] units)
    {
        // Destroyed entries and units that cannot be attacked are dropped before the draw.
        List<GameObject> units_list = new List<GameObject>();
        foreach (GameObject one in units)
        {
            if (one && IsCanBeAttack(one))
            {
                units_list.Add(one);
            }
        }
        // Null is returned when no entry survives the filter, including when the input array is
        // empty.
        if (units_list.Count == 0)
        {
            return null;
        }
        units = new GameObject[units_list.Count];
        units_list.CopyTo(units);

        // Each surviving unit has an equal chance of being picked.
        return units[UnityEngine.Random.Range(0, units.Length)];
    }
    // get locked units by range.
    public static GameObject[] GetRandomLockedEnemys(GameObject[] units, int count)
    {
        // When units.Length is already at or below count, the same array instance is returned
        // untouched.
        if (units.Length > count)
        {
            List<GameObject> units_list = new List<GameObject>();
            units_list = units.ToList<GameObject>();
            // The loop has no increment. It removes one random element per pass until Count equals
            // count. With 5 units and count 2, three random removals leave 2, in their original
            // relative order.
            for (int i = count; i < units_list.Count; )
            {
                units_list.RemoveAt(UnityEngine.Random.Range(0, units_list.Count));
            }
            units = new GameObject[units_list.Count];
            units_list.CopyTo(units);
        }
        return units;
    }
    public static GameObject FindClosestUnitInRange(Transform target, float range, RelaType type)
    {
        // Picks the nearest unit whose RelationState towards the target equals type, using
        // centre-to-centre distance within range.
        float distance = Data.YardToRange(range);
        State state = target.GetComponent<State>();
        GameObject closest = null;
        float minDist = float.PositiveInfinity;

        foreach (GameObject one in state.search.rangeUnits)
        {
            if (one)
            {
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z),
                    new Vector2(target.position.x, target.position.z));
                if (compare <= distance)
                {
                    // The strict < keeps the first unit met when two are at the same distance.
                    if (UnitBuff.RelationState(target.gameObject,one) == type && compare < minDist)
                    {
                        minDist = compare;
                        closest = one;
                    }
                }
            }
        }
        return closest;
    }
    public static GameObject FindClosestFitUnit(Transform target, float range, SpellTarget spellTarget)
    {
        // Unpacks a SpellTarget's unitType and relaType into the bool-array overload.
        return FindClosestFitUnit(target, range, spellTarget.unitType, spellTarget.relaType);
    }
    // find closest fit type no need find for back. close ~back
    public static GameObject FindClosestFitUnit(Transform target, float range, bool[] unitType, bool[] relaType)
    {
        // This is the nearest-unit variant of FindRandomFitUnit. It uses centre distance without
        // radius and the AllowTarget filter judged from the target.
        float distance = Data.YardToRange(range);
        State state = target.GetComponent<State>();
        GameObject closest = null;
        float minDist = float.PositiveInfinity;

        foreach (GameObject one in state.search.rangeUnits)
        {
            if (one)
            {
                float compare = Vector2.Distance(
                    new Vector2(one.transform.position.x, one.transform.position.z),
                    new Vector2(target.position.x, target.position.z));
                if (compare <= distance)
                {
                    // Ties keep the earlier unit in the search list, because the comparison is
                    // strict.
                    if (UnitBuff.AllowTarget(target.gameObject, one, unitType, relaType) && compare < minDist)
                    {
                        minDist = compare;
                        closest = one;
                    }
                }
            }
        }
        return closest;
    }
    public static GameObject FindClosestEnemyInRange(Transform target, float range)
    {
        // Enemy status is decided by player ids, not by the AllowTarget type filters.
        float distance = Data.YardToRange(range);
        State state = target.GetComponent<State>();
        GameObject closest = null;
        float minDist = float.PositiveInfinity;

        foreach (GameObject one in state.search.rangeUnits)
        {
            if (one)
            {
                State temp = one.GetComponent<State>();
                // Relation is checked before any distance maths, so friendly or unattackable units
                // cost no distance work.
                if (UnitBuff.RelationState(state.playerId, temp.playerId) == RelaType.enemy && IsCanBeAttack(temp))
                {
                    // The candidate's radius is subtracted, making this an edge distance. A unit 5
                    // away with radius 1 scores 4, both for the range test and for the ranking.
                    float compare = Vector2.Distance(
                        new Vector2(one.transform.position.x, one.transform.position.z),
                        new Vector2(target.position.x, target.position.z)) - temp.radius;
                    if (compare <= distance)
                    {
                        if (compare < minDist)
                        {
                            minDist = compare;
                            closest = one;
                        }
                    }
                }
            }
        }
        return closest;
    }
    public static Transform FindEnemyForAI(State state, float range)
    {
        Transform target = null;
        int ID = state.playerId;
        // min_distance starts at infinity, so the first valid enemy always becomes the provisional
        // target.
        float min_distance = float.PositiveInfinity;        
        float radius = Data.YardToRange(range);
        Vector2 source =
            new Vector2(state.transform.position.x, state.transform.position.z);

        // Unlike the other queries, this one walks search.RangeEnemy, which holds Transforms
        // instead of GameObjects.
        foreach (Transform one in state.search.RangeEnemy)
        {
            // may sometime lost target,when the level scene Destroy().
            if (one)
            {
                State temp = one.GetComponent<State>();
                if (UnitBuff.RelationState(ID, temp.playerId) == RelaType.enemy
                    && IsCanBeAttack(temp))
                {
                    float compare = Vector2.Distance(
                        new Vector2(one.position.x, one.position.z), source) - temp.radius;
                    // An enemy is taken only if UnitBase.IsLinkTransforms also accepts the pair.
                    // An enemy that is close but not linked is passed over, even when no other
                    // enemy is found.
                    if (compare <= radius && compare < min_distance 
                        && UnitBase.IsLinkTransforms(state.transform,one))
                    {
                        min_distance = compare;
                        target = one;
                    }
                }     
            }
        }        
        return target;
    }
    #endregion

    #region unit create
    public static GameObject UnitCreate(int typeId, int playerId, int level, int walkMask, float angle, Vector3 point)
    {
        // A typeId at or past the end of Data.unitType yields null, so callers must check the
        // result.
        if (Data.unitType.Length <= typeId)
        {
            return null;
        }
        // The unit spawns at point with no rotation. Yaw is applied a few lines below.
        GameObject unit = Instantiate(Data.unitType[typeId], point, Quaternion.identity) as GameObject;
        unit.transform.parent = Data.meshStart.unitParent;
        // Renaming drops the "(Clone)" suffix that Instantiate appends, so the unit's name matches
        // its prefab.
        unit.name = Data.unitType[typeId].name;
        unit.transform.eulerAngles = new Vector3(0, angle, 0);

        // The walkable mask must be set here, because this overload is the only creator that takes
        // one from the caller.
        unit.GetComponent<NavMeshAgent>().walkableMask = walkMask;
        State state = unit.GetComponent<State>();

        state.typeId = typeId;
        state.playerId = playerId;
        state.birthLoc = point;
        // The return location starts out equal to the spawn point.
        state.returnLoc = state.birthLoc;
        state.level = level;
        // AutoFightData runs only after typeId, playerId, birthLoc and level are set on the State.
        state.AutoFightData();
        // priority to show name.
        unit.AddComponent<ScreenUnitFrame>();
        return unit;
    }
    public static GameObject UnitCreate(GameObject prefab, int playerId, int level, float faceAngle, Vector3 point)
    {
        // Unlike the typeId overload, the prefab is instantiated first and then moved, it has no
        // range check, and it leaves typeId and the agent mask as the prefab has them.
        GameObject unit = Instantiate(prefab) as GameObject;
        unit.transform.parent = Data.meshStart.unitParent;
        unit.transform.eulerAngles = new Vector3(0, faceAngle, 0);
        unit.transform.position = point;
        State state = unit.GetComponent<State>();
        unit.name = prefab.name;

        state.playerId = playerId;
        state.birthLoc = point;
        state.returnLoc = state.birthLoc;
        state.level = level;
        state.AutoFightData();
        // priority to show name.
        unit.AddComponent<ScreenUnitFrame>();
        return unit;
    }
    #endregion
    #region unit spell create
    /// <summary>
    /// Shared body of every Summon helper. It spawns a unit marked as summoned and outcast, with no
    /// level set, parented under Data.levelBase instead of the unit parent. The string-named Summon
    /// helpers reach this overload, because Resources.Load returns UnityEngine.Object.
    /// </summary>
    private static GameObject SummonUnit(UnityEngine.Object prefab, SummonType type, int playerId, Vector3 point, float faceAngle, float lastTime)
    {
        Quaternion quaternion = Quaternion.identity;
        quaternion.eulerAngles = new Vector3(0, faceAngle, 0);
        GameObject summoned = Instantiate(prefab, point, quaternion) as GameObject;
        summoned.name = prefab.name;
        summoned.transform.parent = Data.levelBase;
        // -1 clears no areas, so the summoned unit may walk anywhere on the nav mesh.
        AgentWalkable(summoned, -1);
        State state = summoned.GetComponent<State>();
        // summonTime starts at zero. The actual lifetime is given to the SummonUnit component
        // through DelayTime below.
        state.IsSummoned = true;
        state.IsOutcast = true;
        state.summonTime = 0;

        state.unitName = prefab.name;
        state.playerId = playerId;
        state.birthLoc = point;
        // Normal summons get no extra behaviour. Buildings get a follow action and a hatred action
        // at hateLevel 3.
        switch (type)
        {
            case SummonType.normal:
                break;
            case SummonType.building:
                summoned.AddComponent<Action_Follow>();
                summoned.AddComponent<Action_Hatred>().hateLevel = 3;
                break;
        }
        // Every summon, of either type, gets Action_LaunchAI and a SummonUnit component carrying
        // its type and lastTime.
        summoned.AddComponent<Action_LaunchAI>();
        SummonUnit summonUnit = summoned.AddComponent<SummonUnit>();
        summonUnit.SummonType = type;
        summonUnit.DelayTime = lastTime;
        // The body is kinematic and ignores gravity, so physics neither moves nor drops the unit.
        // It is still present for physics interactions.
        UnityEngine.Rigidbody summonRigidbody = summoned.AddComponent<UnityEngine.Rigidbody>();
        summonRigidbody.useGravity = false;
        summonRigidbody.isKinematic = true;
        return summoned;
    }
    /// <summary>
    /// Identical to the Object overload. It is chosen when the caller already holds a GameObject
    /// prefab.
    /// </summary>
    private static GameObject SummonUnit(GameObject prefab, SummonType type, int playerId, Vector3 point, float faceAngle, float lastTime)
    {
        Quaternion quaternion = Quaternion.identity;
        quaternion.eulerAngles = new Vector3(0, faceAngle, 0);
        GameObject summoned = Instantiate(prefab, point, quaternion) as GameObject;
        summoned.name = prefab.name;
        summoned.transform.parent = Data.levelBase;
        AgentWalkable(summoned, -1);
        State state = summoned.GetComponent<State>();
        state.IsSummoned = true;
        state.IsOutcast = true;
        state.summonTime = 0;

        state.unitName = prefab.name;
        state.playerId = playerId;
        state.birthLoc = point;
        switch (type)
        {
            case SummonType.normal:
                break;
            case SummonType.building:
                summoned.AddComponent<Action_Follow>();
                summoned.AddComponent<Action_Hatred>().hateLevel = 3;
                break;
        }
        summoned.AddComponent<Action_LaunchAI>();
        SummonUnit summonUnit = summoned.AddComponent<SummonUnit>();
        summonUnit.SummonType = type;
        summonUnit.DelayTime = lastTime;
        UnityEngine.Rigidbody summonRigidbody = summoned.AddComponent<UnityEngine.Rigidbody>();
        summonRigidbody.useGravity = false;
        summonRigidbody.isKinematic = true;
        return summoned;
    }
    public static GameObject SummonNormal(string typeName, int playerId, Vector3 point, float faceAngle)
    {
        // The prefab is loaded from the Resources "unitType/" folder by name. For a name with no
        // asset there, Resources.Load returns null and Instantiate then throws.
        return SummonUnit(Resources.Load("unitType/" + typeName),
            SummonType.normal, playerId, point, faceAngle, 0);
    }
    public static GameObject SummonNormal(string typeName, int playerId, Vector3 point, float faceAngle, float lastTime)
    {
        return SummonUnit(Resources.Load("unitType/" + typeName),
            SummonType.normal, playerId, point, faceAngle, lastTime);
    }
    /// <summary>
    /// The typeId overloads read prefabs from Data.screenUnit.unitType, not from Data.unitType as
    /// UnitCreate does.
    /// </summary>
    public static GameObject SummonNormal(int typeId, int playerId, Vector3 point, float faceAngle)
    {
        return SummonUnit(Data.screenUnit.unitType[typeId],
            SummonType.normal, playerId, point, faceAngle, 0);
    }
    public static GameObject SummonNormal(int typeId, int playerId, Vector3 point, float faceAngle, float lastTime)
    {
        return SummonUnit(Data.screenUnit.unitType[typeId],
            SummonType.normal, playerId, point, faceAngle, lastTime);
    }
    public static GameObject SummonBuilding(string typeName, int playerId, Vector3 point, float faceAngle)
    {
        return SummonUnit(Resources.Load("unitType/" + typeName),
            SummonType.building, playerId, point, faceAngle, 0);
    }
    public static GameObject SummonBuilding(string typeName, int playerId, Vector3 point, float faceAngle, float lastTime)
    {
        return SummonUnit(Resources.Load("unitType/" + typeName),
            SummonType.building, playerId, point, faceAngle, lastTime);
    }
    public static GameObject SummonBuilding(int typeId, int playerId, Vector3 point, float faceAngle)
    {
        return SummonUnit(Data.screenUnit.unitType[typeId],
            SummonType.building, playerId, point, faceAngle, 0);
    }
    public static GameObject SummonBuilding(int typeId, int playerId, Vector3 point, float faceAngle, float lastTime)
    {
        return SummonUnit(Data.screenUnit.unitType[typeId],
            SummonType.building, playerId, point, faceAngle, lastTime);
    }
    public static GameObject SummonMirror(GameObject unit, float atkRate, float damRate, float lastTime)
    {
        // The original's path is cleared and its agent disabled before cloning, so the copy is
        // instantiated with a disabled agent at the same place.
        NavMeshAgent agent = unit.GetComponent<NavMeshAgent>();
        agent.ResetPath();
        agent.enabled = false;
        // The clone takes the original's position and rotation and is re-parented under
        // Data.levelBase.
        GameObject summoned = Instantiate(unit, unit.transform.position, unit.transform.rotation) as GameObject;
        summoned.transform.parent = Data.levelBase;
        SummonUnit summonUnit = summoned.AddComponent<SummonUnit>();
        summonUnit.DelayTime = lastTime;
        // Both agents are re-enabled only after the clone exists.
        agent.enabled = true;
        summoned.GetComponent<NavMeshAgent>().enabled = true;
        summoned.AddComponent<MirrorImage>();
        // A rate of 0 leaves the attack or damage multiplier component off. Any other value adds
        // or updates it with no expiry, because lastTime 0 is passed.
        if (atkRate != 0)
        {
            UnitRateAttack(summoned, atkRate);
        }
        if (damRate != 0)
        {
            UnitRateDamaged(summoned, damRate);
        }
        State state = summoned.GetComponent<State>();
        state.IsSummoned = true;
        state.summonTime = lastTime;
        // The mirror is switched to XML data and computer control, so later ScreenUnitBase calls
        // load it from XML and not from the player's save.
        state.unitData = UnitData.xml;
        state.ctrlType = CtrlType.computer;
        if (state.armature)
        {
            state.armature.AddComponent<ArmatureFirst>();
        }
        // The clone's radar marker is handed an AutoDestroyTime component and then dropped from
        // State.
        if (state.raderMark)
        {
            state.raderMark.gameObject.AddComponent<AutoDestroyTime>();
        }
        // The clone no longer refers to a radar marker after this.
        state.raderMark = null;
        state.monoCtrl.Stop();
        return summoned;
    }
    #endregion

    #region Screen unit add attribute.
    /// <summary>
    /// Resets base data, then reloads stats from XML or from save data, depending on unitData.
    /// </summary>
    public static void ScreenUnitBase(GameObject unit)
    {
        State state = unit.GetComponent<State>();
        state.ResetUnitBaseData();
        // A unitData other than xml or save only gets the reset.
        switch (state.unitData)
        {
            case UnitData.xml:
                state.partsModel = Data.LoadPartsBoneDataXml(state.partId);
                SaveHero.LoadUnitDataXml(state, state.filePath);
                break;
            case UnitData.save:
                switch (state.ctrlType)
                {
                    case CtrlType.player:
                        // A player-controlled unit takes the last hero list id from SaveKey first.
                        // A computer unit keeps the saveListId it already has.
                        state.saveListId = SaveKey.HeroListLastGet();
                        SaveHero.LoadPlayerData(state, state.saveListId.ToString());
                        break;
                    case CtrlType.computer:
                        SaveHero.LoadPlayerData(state, state.saveListId.ToString());
                        break;
                }
                break;
        }
    }    
    public static void SummonedAddition(GameObject unit,
    int hpAdd, int atkAdd, int defAdd, int atkSpdAdd = 0, int movSpdAdd = 0)
    {
        State state = unit.GetComponent<State>();
        SummonedAddition(state, hpAdd, atkAdd, defAdd, atkSpdAdd, movSpdAdd);
    }
    public static void SummonedAddition(State state,
    int hpAdd, int atkAdd, int defAdd, int atkSpdAdd, int movSpdAdd)
    {
        // Each non-zero bonus is added to the unit's current value, and the sum is written as the
        // new base. hpAdd 50 on a unit with HP 200 calls HPMaxBase(250). A value of 0 leaves that
        // stat alone.
        if (hpAdd != 0)
        {
            // The HP bonus builds on the current HP field, not on a separate maximum.
            state.HPMaxBase(hpAdd + state.HP);
        }
        if (atkAdd != 0)
        {
            state.AttackBase(atkAdd + state.atk);
        }
        if (defAdd != 0)
        {
            state.DefenseBase(defAdd + state.def);
        }
        if (atkSpdAdd != 0)
        {
            state.AttackSpeedBase(atkSpdAdd + state.atkSpd);
        }
        if (movSpdAdd != 0)
        {
            state.MoveSpeedBase(movSpdAdd + state.movSpd);
        }
    }
    public static void SummonedAddFixed(GameObject unit,
        int hpFix, int atkFix, int defFix, int atkSpdFix = 0, int movSpdFix = 0)
    {
        State state = unit.GetComponent<State>();
        SummonedAddFixed(state, hpFix, atkFix, defFix, atkSpdFix, movSpdFix);
    }
    public static void SummonedAddFixed(State state,
        int hpFix, int atkFix, int defFix, int atkSpdFix, int movSpdFix)
    {
        // Writes the given numbers as absolute base values, replacing the current ones. Because 0
        // means skip, this cannot set a stat to zero.
        if (hpFix != 0)
        {
            state.HPMaxBase(hpFix);
        }
        if (atkFix != 0)
        {
            state.AttackBase(atkFix);
        }
        if (defFix != 0)
        {
            state.DefenseBase(defFix);
        }
        if (atkSpdFix != 0)
        {
            state.AttackSpeedBase(atkSpdFix);
        }
        if (movSpdFix != 0)
        {
            state.MoveSpeedBase(movSpdFix);
        }
    }
    #endregion
    #region unit magic effect
    /// <summary>
    /// Spawns the effect at the anchor's position with the unit's rotation, but does not parent it,
    /// so it stays where it spawned when the unit moves.
    /// </summary>
    public static GameObject AddUnitMagicEffect(GameObject unit, GameObject magic, string point)
    {
        GameObject effect = null;
        State state = unit.GetComponent<State>();
        Transform magicPoint = FindEffectPoint(state, point);
        // FindEffectPoint already falls back to damagePoint, so this is false only when that is
        // unset too.
        if (magicPoint)
        {
            effect = Instantiate(magic, magicPoint.position, unit.transform.rotation) as GameObject;
            effect.name = magic.name;

            // A MagicOwner component records the unit as owner of the effect.
            MagicOwner magicOwner = effect.AddComponent<MagicOwner>();
            magicOwner.owner = unit;
        }
        return effect;
    }
    /// <summary>
    /// This overload can search the bone anchors and parents the effect to the anchor, so the
    /// effect follows the unit and its animation.
    /// </summary>
    public static GameObject AddUnitMagicEffect(GameObject unit, GameObject magic, string point, bool isBone)
    {
        GameObject effect = null;
        State state = unit.GetComponent<State>();
        Transform magicPoint = FindEffectPoint(state, point, isBone);
        if (magicPoint)
        {
            effect = Instantiate(magic, magicPoint.position, unit.transform.rotation) as GameObject;
            effect.name = magic.name;

            MagicOwner magicOwner = effect.AddComponent<MagicOwner>();
            magicOwner.owner = unit;

            effect.transform.parent = magicPoint;
        }
        return effect;
    }
    public static GameObject CreateMagicEffect(GameObject unit, GameObject magic, string point)
    {
        GameObject effect = null;
        State state = unit.GetComponent<State>();

        Transform magicPoint = FindEffectPoint(state, point);
        // There is no null check. The effect uses the prefab's own rotation, not the unit's, is
        // renamed "effect", and has no owner attached.
        effect = Instantiate(magic, magicPoint.position, magic.transform.rotation) as GameObject;
        effect.name = "effect";


        return effect;
    }
    #endregion
    #region unit skill effect
    public static GameObject AddPointMagicEffect(GameObject magic, Vector3 point)
    {
        GameObject effect = null;
        // The effect is instantiated at the prefab's stored position and then moved to point.
        effect = Instantiate(magic) as GameObject;
        effect.transform.position = point;
        return effect;
    }
    /// <summary>
    /// for skill script,not for trigger.
    /// needless care dataType is value or percent.
    /// </summary>
    public static GameObject AddUnitBuff(GameObject unit, float data, PropertyType pType, DataType dType,
        bool showIcon, int sourceId)                
    {
        // Each call instantiates a fresh copy of the "skill/buff" prefab and fills its BuffInfo
        // before State.AddUnitBuff registers it.
        GameObject added = Instantiate(Resources.Load("skill/buff")) as GameObject;
        BuffInfo info = added.GetComponent<BuffInfo>();
        info.propertyType = pType;
        info.data = data;
        info.dataType = dType;
        State state = unit.GetComponent<State>();
        // Stacking of repeated buffs is left to State.AddUnitBuff. This helper always creates a
        // new buff object.
        state.AddUnitBuff(added);
        return added;
    }
    public static GameObject AddUnitBuff(GameObject unit, float data, PropertyType pType, DataType dType,
            bool showIcon, int sourceId, float time)
    {
        GameObject added = Instantiate(Resources.Load("skill/buff")) as GameObject;
        BuffInfo info = added.GetComponent<BuffInfo>();
        info.propertyType = pType;
        info.data = data;
        info.dataType = dType;
        State state = unit.GetComponent<State>();
        state.AddUnitBuff(added);
        // The duration is applied after the buff is registered, through BuffInfo.DelayBuffTiming
        // on the unit.
        info.DelayBuffTiming(unit, time);
        return added;
    }
    #endregion
    #region unit action about
    public static void MoveUnitToPoint(GameObject unit,Vector2 xzPoint)
    {
        NavMeshAgent nav = unit.GetComponent<NavMeshAgent>();
        // The agent is disabled while the transform is moved. An enabled NavMeshAgent keeps its
        // own position, and changing the transform under it would not take.
        nav.enabled = false;
        // The 2D point's y becomes world z, and the height comes from Data.TerrainHeight at that
        // point.
        unit.transform.position = new Vector3(xzPoint.x, Data.TerrainHeight(xzPoint), xzPoint.y);
        // When the moved unit is the one under player control, the camera jumps to it immediately,
        // so the view does not lag behind the teleport.
        if (Data.ctrlTarget == unit)
        {
            CameraCtrl cam = Camera.main.GetComponent<CameraCtrl>();
            cam.CameraToUnitAtOnce(unit);
        }
        // Re-enabling the agent puts it back on the nav mesh at the new location.
        nav.enabled = true;
    }
    public static void MoveUnitToPoint(GameObject unit, Vector3 point)
    {
        NavMeshAgent nav = unit.GetComponent<NavMeshAgent>();
        nav.enabled = false;
        // This overload uses point as given, including its y, with no terrain lookup.
        unit.transform.position = point;
        if (Data.ctrlTarget == unit)
        {
            CameraCtrl cam = Camera.main.GetComponent<CameraCtrl>();
            cam.CameraToUnitAtOnce(unit);
        }
        nav.enabled = true;
    }
    public static void KillUnit(GameObject unit)
    {
        KillUnit(unit.GetComponent<State>());
    }
    public static void KillUnit(State state)
    {
        // Killing an already dead unit does nothing, so DeathState runs at most once through this
        // path.
        if (state.HP <= 0)
        {
            return;
        }
        state.HP = 0;
        // Clearing damager means this death is recorded with no killer.
        state.damager = null;
        state.DeathState();
    }
    public static void KillUnit(GameObject killer, GameObject deader)
    {
        State theDeader = deader.GetComponent<State>();
        if (theDeader.HP <= 0)
        {
            return;
        }
        theDeader.damager = killer;
        // The remaining HP is read before it is zeroed. DamagedDispose receives it as the lethal
        // amount under the "unknow" label, with the killer as damager.
        float overKill = theDeader.HP;
        theDeader.HP = 0;
        theDeader.DamagedDispose("unknow", overKill);
    }
    public static void PauseUnit(GameObject unit)
    {
        State state = unit.GetComponent<State>();
        // Clearing IsAidoing also blocks WakeUp and the ResetHumanoidModel overloads, which all
        // require it to be true.
        state.IsAidoing = false;
        // close all mono.
        state.monoCtrl.StopAllMono();
    }
    public static void HideUnit(GameObject unit, bool info)
    {
    }
    public static void DeleteUnit(GameObject unit)
    {
        State item = unit.GetComponent<State>();
        item.HP = 0;
        // Only placed map units have their HP saved, which here is always 0, under their prefabId.
        // Summoned units are never written to the map save.
        if (!item.IsSummoned)
        {
            SaveMapUnit.SaveUnitHP(item.prefabId, item.HP);
        }
        // Unity defers Destroy to the end of the frame, so the object is still present for the
        // rest of this frame.
        Destroy(unit);
    }
    /// <summary>
    /// The FindBuffPoint overloads all end in the State, name and isBone version. The short forms
    /// search the plain buffPoint list.
    /// </summary>
    public static Transform FindBuffPoint(GameObject unit, string point)
    {
        return FindBuffPoint(unit.GetComponent<State>(), point, false);
    }
    public static Transform FindBuffPoint(State state, string point)
    {
        return FindBuffPoint(state, point, false);
    }
    public static Transform FindBuffPoint(GameObject unit, string point, bool isBone)
    {
        return FindBuffPoint(unit.GetComponent<State>(), point, isBone);
    }
    /// <summary>
    /// defult unit damagePoint.if not found return ,otherwise return some point.
    /// </summary>
    public static Transform FindBuffPoint(State state, string point, bool isBone)
    {
        // Same lookup as FindEffectPoint: bone names need the "@" prefix, and damagePoint is the
        // fallback.
        Transform defaultPoint = state.damagePoint;

        if (isBone)
        {
            for (int i = 0; i < state.buffPointBone.Length; i++)
            {
                if (state.buffPointBone[i].name == "@" + point)
                {
                    return state.buffPointBone[i];
                }
            }
        }
        else
        {
            for (int i = 0; i < state.buffPoint.Length; i++)
            {
                if (state.buffPoint[i].name == point)
                {
                    return state.buffPoint[i];
                }
            }     
        }
        return defaultPoint;
    }
    public static void UnitOnMovie(GameObject unit, bool data)
    {
        UnitOnMovie(unit.GetComponent<State>(), data);
    }
    public static void UnitOnMovie(State state, bool data)
    {
        // The unit's state is saved to the map before movie mode changes anything.
        SaveMapUnit.SaveState(state);
        state.monoCtrl.Stop();
        // Entering a movie with data true turns AI off and makes the unit unrivaled. Calling again
        // with false turns AI back on and clears unrivaled.
        state.IsAidoing = !data;
        state.IsUnrivaled = data;
    }
    #endregion

    #region unit mono about
    public static void UnitSplitAttack(GameObject unit,float rate, float range, float lastTime)
    {
        State state = unit.GetComponent<State>();
        // The component lives on the trigger controller and is added only once. Later calls reuse
        // it and just restart its timing.
        UnitSplitAttack split = state.triggerCtrl.GetComponent<UnitSplitAttack>();
        if (!split)
        {
            split = state.triggerCtrl.gameObject.AddComponent<UnitSplitAttack>();
        }
        // The split settings and duration go to the existing or new UnitSplitAttack instance.
        split.SplitAttackTime(rate, range, lastTime);
    }
    public static void UnitScale(GameObject unit, float scale, float lastTime)
    {
        State state = unit.GetComponent<State>();
        UnitScaleMono unitScale = state.triggerCtrl.GetComponent<UnitScaleMono>();
        if (!unitScale)
        {
            unitScale = state.triggerCtrl.gameObject.AddComponent<UnitScaleMono>();
        }

        // This overload starts the scale change with zero delay.
        unitScale.ScaleChangeTime(scale, lastTime, 0);
    }
    public static void UnitScale(GameObject unit, float scale, float lastTime, float delayTime)
    {
        State state = unit.GetComponent<State>();
        UnitScaleMono unitScale = state.triggerCtrl.GetComponent<UnitScaleMono>();
        if (!unitScale)
        {
            unitScale = state.triggerCtrl.gameObject.AddComponent<UnitScaleMono>();
        }

        unitScale.ScaleChangeTime(scale, lastTime, delayTime);
    }
    public static void UnitRateDamaged(GameObject unit, float rate)
    {
        State state = unit.GetComponent<State>();
        UnitRateDamaged rateDamaged = state.triggerCtrl.GetComponent<UnitRateDamaged>();
        if (!rateDamaged)
        {
            rateDamaged = state.triggerCtrl.gameObject.AddComponent<UnitRateDamaged>();
        }
        // Passing 0 as the time gives the damage rate no expiry, as SummonMirror uses it.
        rateDamaged.RateDamagedDelayTime(rate, 0);
    }
    public static void UnitRateDamaged(GameObject unit, float rate, float lastTime)
    {
        State state = unit.GetComponent<State>();
        UnitRateDamaged rateDamaged = state.triggerCtrl.GetComponent<UnitRateDamaged>();
        if (!rateDamaged)
        {
            rateDamaged = state.triggerCtrl.gameObject.AddComponent<UnitRateDamaged>();
        }
        rateDamaged.RateDamagedDelayTime(rate, lastTime);
    }
    public static void UnitRateAttack(GameObject unit, float rate)
    {
        State state = unit.GetComponent<State>();
        UnitRateAttack rateAttack = state.triggerCtrl.GetComponent<UnitRateAttack>();
        if (!rateAttack)
        {
            rateAttack = state.triggerCtrl.gameObject.AddComponent<UnitRateAttack>();
        }
        // As with UnitRateDamaged, a time of 0 is passed for the attack rate when no lastTime is
        // given.
        rateAttack.RateAttackDelayTime(rate, 0);
    }
    public static void UnitRateAttack(GameObject unit, float rate, float lastTime)
    {
        State state = unit.GetComponent<State>();
        UnitRateAttack rateAttack = state.triggerCtrl.GetComponent<UnitRateAttack>();
        if (!rateAttack)
        {
            rateAttack = state.triggerCtrl.gameObject.AddComponent<UnitRateAttack>();
        }
        rateAttack.RateAttackDelayTime(rate, lastTime);
    }
    public static void UnitMoveThenTurn(GameObject unit, Vector2 movePoint, float turnAngle)
    {
        State state = unit.GetComponent<State>();
        // Movement is started before MoveThenTurn is added, and turnAngle is stored on State for
        // that component to use.
        state.monoCtrl.MoveToLoc(movePoint);
        unit.AddComponent<MoveThenTurn>();
        state.turnAngle = turnAngle;
    }
    public static void UnitMoveThenTurn(GameObject unit, Vector3 movePoint, float turnAngle)
    {
        State state = unit.GetComponent<State>();
        // Only x and z are passed on. The point's height is dropped.
        state.monoCtrl.MoveToLoc(new Vector2(movePoint.x,movePoint.z));
        unit.AddComponent<MoveThenTurn>();
        state.turnAngle = turnAngle;
    }
    #endregion
    #region unit's model
    public static void ResetHumanoidModel(State state)
    {
        // Only humanoid models are rebuilt here. Generic models go through GenericArmature and
        // GenericWeapon.
        if (state.modelType != ModelType.humanoid)
        {
            return;
        }
        // The rebuild is skipped while AI is off, for example after PauseUnit or in a movie, or
        // when isNoSetAnima is set.
        if(!state.IsAidoing || state.isNoSetAnima)
        {
            return;
        }
        // The animator and armature are rebuilt first, and the weapons are attached to the new
        // armature afterwards. Reversing the order would attach weapons to an armature that is
        // about to be destroyed.
        ResetHumanoidAnimator(state, state.action, state.partsModel);
        ResetHumanoidWeapon(state, state.weaponBone);
        // data changed for doing state.
        ArmatureDoing doing = state.gameObject.AddComponent<ArmatureDoing>();
        // Each rebuild adds a new ArmatureDoing component, handed the parts and weapon data that
        // were just applied.
        doing.BaseData(state.partsModel, state.weaponBone);
    }
    public static void ResetHumanoidModel(State state,string action, WeaponBone[] data)
    {
        if (state.modelType != ModelType.humanoid)
        {
            return;
        }
        if(!state.IsAidoing || state.isNoSetAnima)
        {
            return;
        }
        ResetHumanoidAnimator(state, action, state.partsModel);
        ResetHumanoidWeapon(state, data);
        // data changed for doing state.
        ArmatureDoing doing = state.gameObject.AddComponent<ArmatureDoing>();
        doing.BaseData(state.partsModel, data);
    }
    public static void ResetHumanoidModel(State state, string action, PartsModel[] pData, WeaponBone[] wdata)
    {
        if (state.modelType != ModelType.humanoid)
        {
            return;
        }
        if (!state.IsAidoing || state.isNoSetAnima)
        {
            return;
        }
        ResetHumanoidAnimator(state, action, pData);
        ResetHumanoidWeapon(state, wdata);
        // data changed for doing state.
        ArmatureDoing doing = state.gameObject.AddComponent<ArmatureDoing>();
        doing.BaseData(pData, wdata);
    }
    /// <summary>
    /// The AtOnce variants skip the humanoid, AI and isNoSetAnima checks and always switch the
    /// animator on, even for units off screen.
    /// </summary>
    public static void ResetHumanoidModelAtOnce(State state)
    {
        ResetHumanoidAnimator(state, state.action, state.partsModel);
        ResetHumanoidWeapon(state, state.weaponBone);
        state.armature.GetComponent<Animator>().enabled = true;
        // data changed for doing state.
        ArmatureDoing doing = state.gameObject.AddComponent<ArmatureDoing>();
        doing.BaseData(state.partsModel, state.weaponBone);
    }
    public static void ResetHumanoidModelAtOnce(State state, string action, WeaponBone[] data)
    {
        ResetHumanoidAnimator(state, action, state.partsModel);
        ResetHumanoidWeapon(state, data);
        state.armature.GetComponent<Animator>().enabled = true;
        // data changed for doing state.
        ArmatureDoing doing = state.gameObject.AddComponent<ArmatureDoing>();
        doing.BaseData(state.partsModel, data);
    }
    public static void DeleteWeaponClip(MonoCtrl monoCtrl)
    {
        // The attack clip is removed only when the controller has an AI_Attack. Units without one
        // are left as they are.
        AI_Attack attack = monoCtrl.GetComponent<AI_Attack>();
        if (attack)
        {
            attack.RemoveAttackClip();
        }
    }
    public static void ResetHumanoidWeaponClip(MonoCtrl monoCtrl, WeaponInfo weaponInfo)
    {        
        // Weapons without their own clip leave the current attack clips in place.
        if (!weaponInfo.weaponClip)
        {
            return;
        }
        AI_Attack attack = monoCtrl.GetComponent<AI_Attack>();
        if (attack)
        {
            attack.AddAttackClip(weaponInfo.atkClip1, weaponInfo.atkClip2);
        }
    }
    public static void ResetHumanoidAnimator(State state, string animator,PartsModel[] partsModel)
    {
        // Any custom missile from the previous weapon is destroyed before the model is rebuilt.
        if (state.missileCustom)
        {
            Destroy(state.missileCustom);
        }
        // prime weapon, not to do.
        if (state.weaponBone.Length == 0)
        {
            // A unit with no weapons has its remote attack settings reset to base.
            UnitRemoteMono remote = state.triggerCtrl.GetComponent<UnitRemoteMono>();
            if (remote)
            {
                remote.RemoteToBase();
            }
        }

        // The old armature is kept so its parts can be moved onto the new one before it is
        // destroyed.
        GameObject old = state.armature;
        AnimatorPres animatorPres = Data.prefabs.GetComponent<AnimatorPres>();
        // A new armature is instantiated from the AnimatorPres prefab for this animator name. It
        // is attached under the unit, with local position and rotation reset.
        state.armature = Instantiate(animatorPres.AnimatorPrefabs(animator)) as GameObject;
        state.armature.name = "Animator";
        state.armature.transform.parent = state.transform;
        state.armature.transform.localPosition = Vector3.zero;
        state.armature.transform.localRotation = Quaternion.identity;
        // Armatures are scaled by 10 locally, as every armature built in this class is.
        state.armature.transform.localScale = new Vector3(10, 10, 10);
        // State's animatorCtrl, partsBone and buffPointBone are pointed at the new armature, so
        // the bone lookups below find its anchors.
        state.animatorCtrl = state.armature.AddComponent<AnimatorCtrl>();
        state.partsBone = state.armature.GetComponent<PartsBone>();
        state.buffPointBone = state.partsBone.buffs;
        // On screen, an ArmatureEnable component is added if missing. Off screen, the Animator is
        // simply disabled.
        if (state.IsOnScren)
        {
            ArmatureEnable enable = state.GetComponent<ArmatureEnable>();
            if (!enable)
            {
                enable = state.gameObject.AddComponent<ArmatureEnable>();
            }
        }
        else
        {
            state.armature.GetComponent<Animator>().enabled = false;
        }
        // copy for old data.
        state.partsBone.parts = new Transform[partsModel.Length];
        // The part arrays are reallocated to partsModel's length, so the new armature starts with
        // empty slots.
        state.partsBone.partPoints = new PartPoint[partsModel.Length];
        if (old)
        {
            PartsBone oldBone = old.GetComponent<PartsBone>();
            // The same index i is used in the old parts array and in partsModel, so partsModel
            // must be at least as long as the old array. A part is moved only when its partId
            // still matches the slot's.
            for (int i = 0; i < oldBone.parts.Length; i++)
            {
                if (!oldBone.parts[i])
                {
                    continue;
                }
                PartModel partModel = oldBone.parts[i].GetComponent<PartModel>();
                if (partModel.partId == partsModel[i].partId)
                {
                    partModel.PartModelToParent(state.partsBone, i);
                }
            }
            // Parts not moved are destroyed with the old armature at the end of the frame.
            Destroy(old);
        }
        // old weapon has delete.
        // attention to attack style clip to do.
        DeleteWeaponClip(state.monoCtrl);
    }
    public static void ResetHumanoidWeapon(State state, WeaponBone[] data)
    {
        // An empty list, or a first entry whose bone is "null" or empty, leaves the unit with no
        // weapon setup.
        if (data.Length == 0)
        {
            return;
        }
        if (data[0].bone == "null" || data[0].bone.Length == 0)
        {
            return;
        }
        UnitRemoteMono remote = state.triggerCtrl.GetComponent<UnitRemoteMono>();
        if (!remote)
        {
            remote = state.triggerCtrl.gameObject.AddComponent<UnitRemoteMono>();
        }
        // Only the first weapon entry sets remote mode, damage range, custom missile and attack
        // clips.
        WeaponInfo info = WeaponInfoData(data[0].model);
        remote.RemoteByWeapon(info.isRemote, info.damRange);

        // A custom missile is built only for a ranged weapon that declares one. It stays a child
        // of the unit until the next rebuild destroys it.
        if (info.isRemote)
        {
            if (info.isCustomMissile)
            {
                // add missile info.
                state.missileInfo = info.cMissile;
                state.missileCustom = new GameObject("missile", typeof(Missile));
                Missile miss = state.missileCustom.GetComponent<Missile>();
                miss.misName = state.missileInfo.typeName;
                miss.misSpd = state.missileInfo.misSpeed;
                miss.misRate = state.missileInfo.misSlope;
                state.missileCustom.transform.parent = state.transform;
            }
        }
        // The weapon's attack clips go onto the AI_Attack component, if the weapon has its own
        // clips.
        ResetHumanoidWeaponClip(state.monoCtrl, info);
    }
    public static WeaponInfo WeaponInfoData(string model)
    {
        // The weapon prefab is loaded by model name from the Resources "model/weapon/" folder, and
        // its WeaponInfo component is returned.
        GameObject load = Resources.Load("model/weapon/" + model) as GameObject;
        return load.GetComponent<WeaponInfo>();
    }
    // unit generic model's function.
    public static void GenericArmature(State state)
    {
        // The generic-model counterpart of ResetHumanoidAnimator. It has no effect on other model
        // types.
        if (state.modelType != ModelType.generic)
        {
            return;
        }

        if (state.missileCustom)
        {
            Destroy(state.missileCustom);
        }
        // prime weapon, not to do.
        if (state.weaponBone.Length == 0)
        {
            UnitRemoteMono remote = state.triggerCtrl.GetComponent<UnitRemoteMono>();
            if (remote)
            {
                remote.RemoteToBase();
            }
        }
        // An existing armature is kept. The model prefab is instantiated and wired up only when
        // the unit has none.
        if (!state.armature)
        {
            state.armature = Instantiate(Data.modelManage.GenericModelData(state.modelName)) as GameObject;
            state.armature.SetActive(true);
            state.armature.name = state.modelName;
            state.armature.transform.parent = state.transform;
            state.armature.transform.localPosition = Vector3.zero;
            state.armature.transform.localRotation = Quaternion.identity;
            state.armature.transform.localScale = new Vector3(10, 10, 10);
            state.animatorCtrl = state.armature.AddComponent<AnimatorCtrl>();
            state.partsBone = state.armature.GetComponent<PartsBone>();
            state.buffPointBone = state.partsBone.buffs;
            if (state.IsOnScren)
            {
                ArmatureEnable enable = state.GetComponent<ArmatureEnable>();
                if (!enable)
                {
                    enable = state.gameObject.AddComponent<ArmatureEnable>();
                }
            }
            else
            {
                state.armature.GetComponent<Animator>().enabled = false;
            }
        }
        // The branches depend on partsBone.generType. Only human generic models get their animator
        // controller replaced to match state.action. Puppet and oldMan models keep theirs.
        switch (state.partsBone.generType)
        {
            case UnitSpace.GenerType.human:
                Animator animator = state.armature.GetComponent<Animator>();
                AnimatorPres animatorPres = Data.prefabs.GetComponent<AnimatorPres>();
                // override.
                animator.runtimeAnimatorController = animatorPres.AnimatorCtrl(state.action);
                break;
            case UnitSpace.GenerType.puppet:
                break;
            case UnitSpace.GenerType.oldMan:
                break;
            // Unknown generic types leave the method. Since this is the last statement, that has
            // the same effect as break.
            default :
                return;
        }
    }
    public static void GenericWeapon(State state, UnitSpace.WeaponBone[] data)
    {
        if (state.modelType != ModelType.generic)
        {
            return;
        }
        // Existing weapons are deleted first, so a call with an empty list leaves the model
        // unarmed.
        state.partsBone.DeleteWeapon();
        if (data.Length == 0)
        {
            return;
        }
        if (data[0].bone == "null" || data[0].bone.Length == 0)
        {
            return;
        }
        UnitRemoteMono remote = state.triggerCtrl.GetComponent<UnitRemoteMono>();
        if (!remote)
        {
            remote = state.triggerCtrl.gameObject.AddComponent<UnitRemoteMono>();
        }
        WeaponInfo info = WeaponInfoData(data[0].model);
        remote.RemoteByWeapon(info.isRemote, info.damRange);
        // For fix and puppet models, missile name and spawn point come from the model's PartsBone
        // and speeds from State. Human models take them from the weapon. All three branches check
        // state.isRemote, not the weapon's isRemote.
        switch (state.partsBone.generType)
        {
            case UnitSpace.GenerType.fix:
                // depend on remote range not to turn to enemy.
                if (state.isRemote)
                {
                    // add missile info.
                    state.missileCustom = new GameObject("missile", typeof(Missile));
                    Missile miss = state.missileCustom.GetComponent<Missile>();
                    // An empty typeName leaves the Missile's name and the unit's missilePoint
                    // unchanged.
                    if (state.partsBone.typeName.Length > 0)
                    {
                        miss.misName = state.partsBone.typeName;
                        // de missile point.
                        state.missilePoint = state.partsBone.missilePoint;
                    }
                    miss.misSpd = state.misSpd;
                    miss.misRate = state.misRate;
                    state.missileCustom.transform.parent = state.transform;
                }
                break;
            case UnitSpace.GenerType.human:
                if (state.isRemote)
                {
                    if (info.isCustomMissile)
                    {
                        // add missile info.
                        state.missileInfo = info.cMissile;
                        state.missileCustom = new GameObject("missile", typeof(Missile));
                        Missile miss = state.missileCustom.GetComponent<Missile>();
                        miss.misName = state.missileInfo.typeName;
                        miss.misSpd = state.missileInfo.misSpeed;
                        miss.misRate = state.missileInfo.misSlope;
                        state.missileCustom.transform.parent = state.transform;
                    }
                }
                ResetHumanoidWeaponClip(state.monoCtrl, info);
                // CreateWeaponModel reads state.weaponBone by index, so the list is swapped in for
                // the loop and restored afterwards. The unit's stored weapon list therefore does
                // not change.
                WeaponBone[] storedWeaponBone = state.weaponBone;
                state.weaponBone = data;
                for (int i = 0; i < data.Length; i++)
                {
                    CreateWeaponModel(state, i, true);
                }
                state.weaponBone = storedWeaponBone;
                break;
            case UnitSpace.GenerType.puppet:
                if (state.isRemote)
                {
                    // add missile info.
                    state.missileCustom = new GameObject("missile", typeof(Missile));
                    Missile miss = state.missileCustom.GetComponent<Missile>();
                    if (state.partsBone.typeName.Length > 0)
                    {
                        miss.misName = state.partsBone.typeName;
                        // de missile point.
                        state.missilePoint = state.partsBone.missilePoint;
                    }
                    miss.misSpd = state.misSpd;
                    miss.misRate = state.misRate;
                    state.missileCustom.transform.parent = state.transform;
                }
                break;
            case UnitSpace.GenerType.oldMan:
                break;
            default:
                return;
        }
    }
    public static void ResetUnactionModel(State state)
    {
        if (!state.armature)
        {
            // A unit without animation gets its model from "model/unaction/" when modelName names
            // an existing asset. Otherwise a primitive capsule stands in.
            if (state.modelName.Length != 0 && Resources.Load("model/unaction/" + state.modelName) != null)
            {
                state.armature = Instantiate(Resources.Load("model/unaction/" + state.modelName)) as GameObject;
            }
            else
            {
                state.armature = GameObject.CreatePrimitive(PrimitiveType.Capsule);
            }
            // It is named after modelName, placed under the unit with local position and rotation
            // reset, and given an AnimatorCtrl. Unlike the other builders, it is not scaled.
            state.armature.name = state.modelName;
            state.armature.transform.parent = state.transform;
            state.armature.transform.localPosition = Vector3.zero;
            state.armature.transform.localRotation = Quaternion.identity;
            state.animatorCtrl = state.armature.AddComponent<AnimatorCtrl>();
        }
    }
    public static void CreateWeaponModel(State state, int index, bool isShow)
    {
        // An entry whose bone is "null" or empty creates nothing and adds nothing to the weapon
        // arrays.
        if (state.weaponBone[index].bone == "null" || state.weaponBone[index].bone.Length == 0)
        {
            return;
        }
        GameObject run = Instantiate(Resources.Load("model/weapon/" + state.weaponBone[index].model)) as GameObject;
        WeaponInfo info = run.GetComponent<WeaponInfo>();
        if (isShow)
        {
            // The renderer is switched on only when isShow is true. Otherwise it keeps the
            // prefab's setting.
            run.renderer.enabled = true;
        }
        run.name = state.weaponBone[index].model;
        // The weapon goes on the "@"-prefixed bone anchor. If no anchor matches, it goes on
        // damagePoint.
        Transform pivot = FindEffectPoint(state, state.weaponBone[index].bone, true);
        info.parent = pivot;
        run.transform.parent = pivot;
        run.transform.localPosition = info.boneLoc;
        run.transform.localEulerAngles = info.boneRot;
        run.transform.localScale = info.boneSca;
        // The first weapon also supplies the unit's missileInfo.
        if (index == 0)
        {
            state.missileInfo = info.cMissile;
        }
        // The weapons array is rebuilt with the new transform appended, so each call grows it by
        // one. Calling twice for the same index attaches two copies.
        List<Transform> weaponsTemp = new List<Transform>();
        weaponsTemp = state.partsBone.weapons.ToList<Transform>();
        weaponsTemp.Add(run.transform);
        state.partsBone.weapons = new Transform[weaponsTemp.Count];
        weaponsTemp.CopyTo(state.partsBone.weapons);
        // The matching PartPoint, with pivot and local transform, is appended in the same way. It
        // keeps the same index as the weapon in the weapons array.
        List<PartPoint> weaponsPoints = new List<PartPoint>();
        weaponsPoints = state.partsBone.weaponPoints.ToList<PartPoint>();
        PartPoint point = new PartPoint();
        point.parent = pivot;
        point.location = info.boneLoc;
        point.rotation = info.boneRot;
        point.scale = info.boneSca;
        weaponsPoints.Add(point);
        state.partsBone.weaponPoints = new PartPoint[weaponsPoints.Count];
        weaponsPoints.CopyTo(state.partsBone.weaponPoints);
    }
    #endregion
    #region unit movie operation.
    public static GameObject MoviePartsModel(PartsBone partsBone, PartsModel[] partsModel)
    {
        // Each entry i is placed on bone i. The bone's BoneInfo type, cast to int, picks the parts
        // and partPoints slot, so partsModel must not be longer than bones.
        for (int i = 0; i < partsModel.Length; i++)
        {
            int partId = partsModel[i].partId;
            BoneInfo boneInfo = partsBone.bones[i].GetComponent<BoneInfo>();
            int partIndex = (int)boneInfo.boneType;
            partsBone.partPoints[partIndex] = new PartPoint();
            GameObject prefab = Data.modelManage.HumanoidModelPart(partId, partIndex);
            GameObject part = Instantiate(prefab) as GameObject;
            part.renderer.enabled = true;
            // Movie parts go on the "movie" layer, so they can be filtered by layer masks.
            part.layer = LayerMask.NameToLayer("movie");
            part.name = prefab.name;
            part.SetActive(true);
            // follow bone.
            PartModel model = part.GetComponent<PartModel>();
            part.transform.parent = partsBone.bones[i];
            partsBone.parts[partIndex] = part.transform;
            // The PartPoint created a few lines up is replaced here by the part's own partPoint.
            // Its parent is then set to the bone.
            partsBone.partPoints[partIndex] = model.partPoint;
            // after bones added 12-10 
            model.partPoint.parent = partsBone.bones[i];
            part.transform.localPosition = model.partPoint.location;
            part.transform.localEulerAngles = model.partPoint.rotation;
            part.transform.localScale = model.partPoint.scale;
        }
        // The skeleton's GameObject is returned, now carrying all the parts.
        return partsBone.gameObject;
    }
    // NOTE:single part add for index and partId.
    public static void MoviePartsModel(PartsBone partsBone, int partId, int index)
    {
        // Adds one part in the same way as the loop above, with index choosing the bone.
        BoneInfo boneInfo = partsBone.bones[index].GetComponent<BoneInfo>();
        int partIndex = (int)boneInfo.boneType;
        partsBone.partPoints[partIndex] = new PartPoint();
        GameObject prefab = Data.modelManage.HumanoidModelPart(partId, partIndex);
        GameObject part = Instantiate(prefab) as GameObject;
        part.renderer.enabled = true;
        part.layer = LayerMask.NameToLayer("movie");
        part.name = prefab.name;
        part.SetActive(true);
        // follow bone.
        PartModel model = part.GetComponent<PartModel>();
        part.transform.parent = partsBone.bones[index];
        partsBone.parts[partIndex] = part.transform;
        partsBone.partPoints[partIndex] = model.partPoint;
        // after bones added 12-10 
        model.partPoint.parent = partsBone.bones[index];
        part.transform.localPosition = model.partPoint.location;
        part.transform.localEulerAngles = model.partPoint.rotation;
        part.transform.localScale = model.partPoint.scale;
    }
    /// <summary>
    /// "Generic" add prefab,is just create.
    /// </summary>
    /// <param name="follow">the part of main body.</param>
    /// <param name="modelName">the prefab name of prefabs folder.</param>
    /// <returns>return a prefab for linked up.</returns>
    public static GameObject MoviePrefabModel(Transform follow, string modelName)
    {
        // The generic model is instantiated and activated, and its renderers are moved to the
        // "movie" layer.
        GameObject part = Instantiate(Data.modelManage.GenericModelData(modelName)) as GameObject;
        part.SetActive(true);
        PartsBone partsBone = part.GetComponent<PartsBone>();
        // reset layer for mask.
        partsBone.ShowModelReneder(LayerMask.NameToLayer("movie"));
        // It becomes a sibling of follow. Position and scale come from follow's local values, and
        // rotation from follow.rotation.
        part.transform.parent = follow.parent;
        part.transform.localPosition = follow.localPosition;
        part.transform.localRotation = follow.rotation;
        part.transform.localScale = follow.localScale;
        return part;
    }
    public static void MovieBonesWeapon(PartsBone partsBone, WeaponBone[] weaponBone)
    {
        // The weapons array is sized to the full list before any weapon is created.
        partsBone.weapons = new Transform[weaponBone.Length];
        for (int i = 0; i < weaponBone.Length; i++)
        {
            if (weaponBone[i].bone == "null" || weaponBone[i].bone.Length == 0)
            {
                // The first entry with a "null" or empty bone ends the whole method, leaving that
                // slot and every later slot empty.
                return;
            }
            GameObject run = Instantiate(Resources.Load("model/weapon/" + weaponBone[i].model)) as GameObject;
            partsBone.weapons[i] = run.transform;
            run.layer = LayerMask.NameToLayer("movie");
            run.renderer.enabled = true;
            WeaponInfo info = run.GetComponent<WeaponInfo>();
            // The weapon is attached to each buff anchor named "@" plus its bone. If none matches,
            // it stays unparented at the prefab's position.
            foreach (Transform one in partsBone.buffs)
            {
                if (one.name == "@" + weaponBone[i].bone)
                {
                    info.parent = one;
                    run.transform.parent = one;
                    run.transform.localPosition = info.boneLoc;
                    run.transform.localEulerAngles = info.boneRot;
                    run.transform.localScale = info.boneSca;
                }
            }
        }
    }
    /// <summary>
    /// load type prefab to movie scene.not move to position let agent do.
    /// </summary>
    public static GameObject MovieUnitCreate(int typeId, int playerId, Vector3 point, float faceAngle)
    {
        return MovieUnitCreate(typeId,playerId,point,faceAngle,0);
    }
    /// <summary>
    /// load type prefab to movie scene.not move to position let agent do.
    /// </summary>
    public static GameObject MovieUnitCreate(int typeId, int playerId, Vector3 point, float faceAngle, float lastTime)
    {
        // Prefabs come from Data.screenUnit.unitType, and the unit is parented under the screen
        // unit. The agent may walk any area.
        GameObject unit = Instantiate(Data.screenUnit.unitType[typeId]) as GameObject;
        unit.transform.parent = Data.screenUnit.transform;
        unit.name = Data.screenUnit.unitType[typeId].name;
        AgentWalkable(unit, -1);
        unit.transform.position = point;
        unit.transform.eulerAngles = new Vector3(0, faceAngle, 0);
        State state = unit.GetComponent<State>();
        // The unit counts as summoned but is not made outcast, unlike units from SummonUnit. It
        // takes part in fights through AutoFightData, AI launch and a kinematic body.
        state.IsSummoned = true;
        state.summonTime = 0;
        state.unitName = unit.name;
        state.playerId = playerId;
        state.birthLoc = point;
        state.AutoFightData();

        unit.AddComponent<Action_LaunchAI>();
        SummonUnit summonUnit = unit.AddComponent<SummonUnit>();
        summonUnit.DelayTime = lastTime;
        UnityEngine.Rigidbody summonRigidbody = unit.AddComponent<UnityEngine.Rigidbody>();
        summonRigidbody.useGravity = false;
        summonRigidbody.isKinematic = true;
        return unit;
    }
    public static void ScreenPlayerBase(GameObject unit)
    {
        // Same loading steps as ScreenUnitBase.
        State state = unit.GetComponent<State>();
        state.ResetUnitBaseData();
        switch (state.unitData)
        {
            case UnitData.xml:               
                state.partsModel = Data.LoadPartsBoneDataXml(state.partId);
                SaveHero.LoadUnitDataXml(state, state.filePath);             
                break;
            case UnitData.save:
                switch (state.ctrlType)
                {
                    case CtrlType.player:
                        state.saveListId = SaveKey.HeroListLastGet();
                        SaveHero.LoadPlayerData(state, state.saveListId.ToString());
                        break;
                    case CtrlType.computer:
                        SaveHero.LoadPlayerData(state, state.saveListId.ToString());
                        break;
                }
                break;
        }
    }
    #endregion

    #region unit missile operation.
    public static GameObject CreateMissile(string typeName, float speed, float slope)
    {
        return CreateMissile(typeName, speed, slope, false);
    }
    public static GameObject CreateMissile(string typeName, float speed, float slope, bool isMute)
    {
        // The missile object starts with a MeshRenderer and is placed under Data.levelBase.
        GameObject result = new GameObject(typeName, typeof(MeshRenderer));
        result.transform.parent = Data.levelBase;
        Missile missile = result.AddComponent<Missile>();
        missile.misName = typeName;
        missile.misSpd = speed;
        missile.misRate = slope;
        // isMute is stored on the Missile as given. The short overload passes false.
        missile.isMute = isMute;
        return result;
    }
    public static void MissileFlyToUnit(GameObject source, GameObject target, GameObject trigger, GameObject missile, Vector3 birth, string eventName)
    {
        // The missile is placed at birth before its movement component is added, so that component
        // starts from the right place.
        missile.transform.position = birth;
        // Fly and Move differ only in the component added, MissileFly or MissileMove. Both then
        // hand source, target, trigger and event name to the Missile.
        missile.AddComponent<MissileFly>();
        Missile miss = missile.GetComponent<Missile>();
        miss.SpellUnitMissile(source,target,trigger,eventName);
    }
    public static void MissileFlyToPoint(GameObject source, Vector3 targetPoint, GameObject trigger, GameObject missile, Vector3 birth, string eventName)
    {        
        missile.transform.position = birth;
        missile.AddComponent<MissileFly>();
        Missile miss = missile.GetComponent<Missile>();
        miss.SpellPointMissile(source, targetPoint, trigger, eventName);
    }
    public static void MissileMoveToUnit(GameObject source, GameObject target, GameObject trigger, GameObject missile, Vector3 birth, string eventName)
    {
        missile.transform.position = birth;
        missile.AddComponent<MissileMove>();
        Missile miss = missile.GetComponent<Missile>();
        miss.SpellUnitMissile(source, target, trigger, eventName);
    }
    public static void MissileMoveToPoint(GameObject source, Vector3 targetPoint, GameObject trigger, GameObject missile, Vector3 birth, string eventName)
    {        
        missile.transform.position = birth;
        missile.AddComponent<MissileMove>();
        Missile miss = missile.GetComponent<Missile>();
        miss.SpellPointMissile(source, targetPoint, trigger, eventName);
    }
    #endregion

    #region effect, not damage
    public static void MoveToLocation(GameObject unit, Vector3 loc)
    {
        // GetComponentInChildren also checks the unit itself, so MonoCtrl may sit on the root or
        // on any child.
        MonoCtrl mono = unit.transform.GetComponentInChildren<MonoCtrl>();
        mono.MoveToLoc(loc);
    }
    public static void MoveToLocationAtOnce(GameObject unit, Vector3 loc)
    {
        NavMeshAgent agent = unit.GetComponent<NavMeshAgent>();
        // An enabled agent has its path cleared and is switched off during the move, then back on.
        // A disabled agent is left disabled.
        if (agent.enabled)
        {
            agent.ResetPath();
            agent.enabled = false;
            unit.transform.position = loc;
            agent.enabled = true;
        }
        else
        {
            unit.transform.position = loc;
        }
    }
    public static void TurnToAngle(GameObject unit, float angle)
    {
        // Turning is handed to the unit's MonoCtrl, found the same way as in MoveToLocation.
        MonoCtrl mono = unit.transform.GetComponentInChildren<MonoCtrl>();
        mono.TurnToAngle(angle);
    }
    #endregion

        #region Linear algebra.
    /// <summary>
    /// Randoms the range point.
    /// </summary>
    public static Vector3 UnitRandomRangePoint(Vector3 point, float range)
    {
        float meter = Data.YardToRange(range);
        // Each axis gets its own random offset of up to the converted range. The point falls in a
        // square around the input, not in a circle.
        Vector3 defaultPoint = new Vector3(point.x + UnityEngine.Random.Range(-meter, meter), point.y, point.z + UnityEngine.Random.Range(-meter, meter));
        // The height comes from the terrain at the original point, not at the offset point.
        float yAxle = Data.TerrainHeight(point);
        // When TerrainHeight returns -404, the original point comes back unchanged and the offset
        // is dropped.
        if (yAxle == -404f)
        {
            return point;
        }
        return new Vector3(defaultPoint.x, yAxle, defaultPoint.z);
    }
    public static Vector3 UnitRandomRangePoint(Vector3 point, float minRange, float maxRange)
    {
        // The band is maxRange minus minRange. With minRange 2 and maxRange 6, the band is 4 and
        // meter is YardToRange(2).
        float range = maxRange - minRange;
        float minMeter = Data.YardToRange(minRange);        
        // The spread uses half the band width on each side of the band's middle radius.
        float meter = Data.YardToRange(range / 2);
        
        // The offset takes a random direction and a random distance between minRange and maxRange,
        // so the result lies in a ring around the input point.
        float angle = UnityEngine.Random.Range(0f, 2f * Mathf.PI);
        // dist ranges from minMeter to minMeter plus twice meter. With the numbers above, that is
        // from YardToRange(2) to YardToRange(2) plus twice YardToRange(2).
        float dist = minMeter + meter + UnityEngine.Random.Range(-meter, meter);
        Vector3 defaultPoint = new Vector3(point.x + Mathf.Cos(angle) * dist, point.y, point.z + Mathf.Sin(angle) * dist);
        // Height again comes from the terrain at the centre point, with the same -404 fallback.
        float yAxle = Data.TerrainHeight(point);
        if (yAxle == -404f)
        {
            return point;
        }
        return new Vector3(defaultPoint.x, yAxle, defaultPoint.z);
    }
    /// <summary>
    /// Transforms the direction distance.if change y axle,set terrain height.
    /// </summary>
    /// <returns>The direction distance.</returns>
    /// <param name="source">Source.</param>
    /// <param name="direction">Direction.</param>
    /// <param name="distance">Distance (m).</param>
    public static Vector3 TransformDirectionDistance(Transform source, Vector3 direction, float distance)
    {
        Vector3 sPos = source.position;
        Vector3 direVec = new Vector3();
        // The direction is given in source's local space and turned into world space, so (0,0,1)
        // means the source's forward.
        direVec = source.TransformDirection(direction);
        Vector2 vec2 = new Vector2(direVec.x, direVec.z);
        vec2.Normalize();
        // The direction is flattened to XZ and normalised. This method scales by YardToMeter,
        // while the range queries use YardToRange.
        vec2 *= Data.YardToMeter(distance);

        sPos += new Vector3(vec2.x, 0, vec2.y);
        float yAxle = Data.TerrainHeight(sPos);
        // On -404, the offset point keeps source's height. TransformForwardDistance returns the
        // unmoved position in that case.
        if (yAxle == -404f)
        {
            return sPos;
        }
        return new Vector3(sPos.x, yAxle, sPos.z);
    }
    /// <summary>
    /// Transforms the forward distance.if change y axle,set terrain height.this just for unit,not for this.
    /// </summary>
    /// <returns>The forward distance.</returns>
    /// <param name="source">Source.</param>
    /// <param name="distance">Distance.</param>
    public static Vector3 TransformForwardDistance(GameObject source, float distance)
    {
        Vector3 sPos = source.transform.position;
        Vector3 direVec = new Vector3();
        direVec = source.transform.TransformDirection(Vector3.forward);
        Vector2 vec2 = new Vector2(direVec.x, direVec.z);
        vec2.Normalize();
        vec2 *= Data.YardToMeter(distance);

        sPos += new Vector3(vec2.x, 0, vec2.y);
        float yAxle = Data.TerrainHeight(sPos);
        if (yAxle == -404f)
        {
            return source.transform.position;
        }
        return new Vector3(sPos.x, yAxle, sPos.z);

    }
    /// <summary>
    /// Points the direction distance.if change y axle,set terrain height.tow points
    /// can invoke for out distance.
    /// </summary>
    /// <returns>The direction distance.</returns>
    /// <param name="form">Form.</param>
    /// <param name="to">To.</param>
    /// <param name="distance">Distance.</param>
    public static Vector3 PointsDirectionDistance(Vector3 form, Vector3 to, float distance)
    {
        Vector3 point = form;
        Vector2 vec2 = new Vector2(to.x, to.z) - new Vector2(form.x, form.z);
        // When form and to share x and z, Normalize leaves a zero vector, and the result is form
        // at terrain height.
        vec2.Normalize();
        // The step is distance converted by YardToRange, measured along the flat line from form
        // towards to, and may pass beyond to.
        vec2 *= Data.YardToRange(distance);

        point += new Vector3(vec2.x, 0, vec2.y);
        float yAxle = Data.TerrainHeight(point);
        if (yAxle == -404f)
        {
            return point;
        }
        return new Vector3(point.x, yAxle, point.z);
    }
    /// <summary>
    /// Transforms the direction rotation. unit keep on self axle,so just for target's.
    /// </summary>
    /// <param name="source">Source.</param>
    /// <param name="form">Form.</param>
    /// <param name="to">To.</param>
    public static void TransformDirectionRotation(Transform source,Vector3 form,Vector3 to)
    {
        Vector3 point = form;
        Vector2 vec2 = new Vector2(to.x, to.z) - new Vector2(form.x, form.z);
        vec2.Normalize();
        // A fixed 10 yards ahead along the flat direction is used only as an aim point.
        vec2 *= Data.YardToRange(10);

        point += new Vector3(vec2.x, 0, vec2.y);

        // The look point takes to's height, so the source may tilt towards a target above or below
        // it.
        source.LookAt(new Vector3(point.x,to.y,point.z));
    }
    #endregion
    #region Agent operation
    public static void AgentEnabled(State state, bool info)
    {
        // Units without a NavMeshAgent are silently skipped.
        NavMeshAgent agent = state.GetComponent<NavMeshAgent>();
        if (agent)
        {
            agent.enabled = info;
        }
    }
    public static void AgentEnabled(GameObject unit, bool info)
    {
        NavMeshAgent agent = unit.GetComponent<NavMeshAgent>();
        if (agent)
        {
            agent.enabled = info;
        }
    }
    public static void ResetAgentPath(GameObject unit)
    {
        NavMeshAgent nav = unit.GetComponent<NavMeshAgent>();
        // ResetPath is called only on an active agent that has a path. Other agents are left
        // untouched.
        if (nav && nav.enabled && nav.hasPath)
        {
            nav.ResetPath();
        }
    }
    public static void ResetAgentPath(Transform unit)
    {
        NavMeshAgent nav = unit.GetComponent<NavMeshAgent>();
        if (nav && nav.enabled && nav.hasPath)
        {
            nav.ResetPath();
        }
    }
    public static void ResetAgentPath(NavMeshAgent nav)
    {
        // This overload does not check nav for null.
        if (nav.enabled && nav.hasPath)
        {
            nav.ResetPath();
        }
    }
    // area mask -1 = everything.
    public static void AgentWalkable(GameObject unit, int mast)
    {
        // The mask is applied only when the unit has an agent.
        NavMeshAgent agent = unit.GetComponent<NavMeshAgent>();
        if (agent)
        {
            agent.walkableMask = mast;
        }
    }
    #endregion
    #region Edit map's save for location.
    public static void LaunchSaveLocation(GameObject unit)
    {
        // A SaveMapLocation component is added once and reused, and each call starts its save
        // again.
        SaveMapLocation mapLoc = unit.GetComponent<SaveMapLocation>();
        if (!mapLoc)
        {
            mapLoc = unit.AddComponent<SaveMapLocation>();
        }
        mapLoc.LaunchSave();
    }
    #endregion
    #region unit reward
    public static int UnitXPCount(State state)
    {
        if (!state.soulCore)
        {
            // Integer arithmetic. The level term is the triangular number (level+1)*level/2, and
            // the fixed term is scaled by level-2. At level 3 the result is base + 6*xpLevelData +
            // 1*xpFixedData. Level 1 subtracts one xpFixedData, and level 0 subtracts two.
            return Data.xpUnit + (state.level + 1) * state.level / 2 * Data.xpLevelData + (state.level - 2) * Data.xpFixedData;
        }
        else
        {
            // Units with a soulCore use the hero base instead of the unit base. The level terms
            // are the same.
            return Data.xpHero + (state.level + 1) * state.level / 2 * Data.xpLevelData + (state.level - 2) * Data.xpFixedData;
        }
    }
    public static int UnitGoldCount(State state)
    {
        // The unit's own gold plus a dice roll from Data.DiceCountRandom forms the random part.
        // The unit or hero base and the same triangular and fixed level terms are added to it.
        int goldDice = state.gold + Data.DiceCountRandom(state.goldDiceCount, state.goldDiceSides);
        if (!state.soulCore)
        {
            return goldDice + Data.goldUnit + (state.level + 1) * state.level / 2 * Data.goldLevelData + (state.level - 2) * Data.goldFixedData;
        }
        else
        {
            return goldDice + Data.goldHero + (state.level + 1) * state.level / 2 * Data.goldLevelData + (state.level - 2) * Data.goldFixedData;
        }
    }
    public static int UnitDevoteCount(State state)
    {
        // Devote is counted like gold, with its own dice and per-level constants.
        int devoteDice = state.devote + Data.DiceCountRandom(state.devoteDiceCount, state.devoteDiceSides);
        if (!state.soulCore)
        {
            return devoteDice + Data.devoteUnit + (state.level + 1) * state.level / 2 * Data.devoteLevelData + (state.level - 2) * Data.devoteFixedData;
        }
        else
        {
            return devoteDice + Data.devoteHero + (state.level + 1) * state.level / 2 * Data.devoteLevelData + (state.level - 2) * Data.devoteFixedData;
        }
    }
    #endregion
}
