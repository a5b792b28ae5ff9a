/*
 * Tracks which units are inside this object's trigger sphere and picks out the enemies among them.
 * Trigger enter and exit events feed AddUnit and RemoveUnit. These rebuild rangeUnits and set
 * isUpdateEnemy whenever an enemy's presence changes, so RangeEnemy rebuilds its cached array on
 * the next read. BaseData must run first, because it sets the state that every relation check
 * reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

// 索敌
// 挂在单位上 (单位，建筑物)
public class Search : MonoBehaviour
{
    public GameObject[] rangeUnits;
    private State state;
    /// <summary>
    /// Cached enemy subset of rangeUnits, reused as long as isUpdateEnemy stays false.
    /// </summary>
    public Transform[] rangeEnemy = new Transform[0];
    /// <summary>
    /// Starts true so the first read of RangeEnemy builds the cache.
    /// </summary>
    public bool isUpdateEnemy = true;

    public Transform[] RangeEnemy
    {
        get
        {
            if (isUpdateEnemy)
            {
                List<Transform> units = new List<Transform>();
                // 遍历范围内的单位
                foreach (GameObject u in rangeUnits)
                {
                    // 判断是否为敌方
                    // 销毁对象不会马上消失
                    if (!u) continue;
                    State us = u.GetComponent<State>();
                    // Units whose type is destruct are left out even when they belong to an enemy
                    // player.
                    if (us.unitType != UnitSpace.UnitType.destruct && UnitBuff.RelationState(state.playerId,us.playerId) == UnitSpace.RelaType.enemy)
                    {
                        units.Add(u.transform);
                    }
                }
                rangeEnemy = new Transform[units.Count];
                units.CopyTo(rangeEnemy);
                // Clearing the flag makes later reads return the cached array until an add or
                // remove marks it again.
                isUpdateEnemy = false;
            }
            return rangeEnemy;
        }
    }

    public void BaseData(State data)
    {
        this.state = data;
        // 指定范围
        SphereCollider spCol = GetComponent<SphereCollider>();
        // The collider radius comes from the unit's attack range, converted by Data.YardToRange.
        spCol.radius = Data.YardToRange(this.state.atkRange);
        // 添加主动攻击
        gameObject.AddComponent<SearchLaunch>().state = data;
    }

    /// <summary>
    /// 联盟发生变化，手动刷新
    /// </summary>
    public void UpdateEnemy()
    {
        List<Transform> units = new List<Transform>();
        // 遍历范围内的单位
        foreach (GameObject u in rangeUnits)
        {
            // 判断是否为敌方
            // 销毁对象不会马上消失
            if (!u) continue;
            if (UnitBuff.RelationState(state.playerId, u) == UnitSpace.RelaType.enemy)
            {
                units.Add(u.transform);
            }
        }
        rangeEnemy = new Transform[units.Count];
        units.CopyTo(rangeEnemy);
        isUpdateEnemy = true;
    }

    // 进入触发区域
    void OnTriggerEnter(Collider other)
    {
        if (!UnitBase.IsUnit(other.gameObject)) return;
        AddUnit(other.gameObject);
    }

    // 离开触发区域
    void OnTriggerExit(Collider other)
    {
        if (!UnitBase.IsUnit(other.gameObject)) return;
        RemoveUnit(other.gameObject);
    }

    // 添加物体到索敌范围内
    public void AddUnit(GameObject unit)
    {
        // Skips units already listed, so the same unit is never added twice.
        if(System.Array.IndexOf(rangeUnits, unit) != -1) return;
        // 敌人重新
        if(UnitBuff.RelationState(state,unit) == UnitSpace.RelaType.enemy)
        {
            isUpdateEnemy = true;
            // 设置为索敌状态
            if (!state.IsSearch)
            {
                state.IsSearch = true;
                // 如果当前为空闲状态
                Unit.WakeUp(state);
            }
        }

        List<GameObject> objs = new List<GameObject>();
        // A new array replaces rangeUnits rather than being changed in place.
        objs = rangeUnits.ToList();
        objs.Add(unit);
        rangeUnits = new GameObject[objs.Count];
        objs.CopyTo(rangeUnits);
    }

    // 移除物体
    public void RemoveUnit(GameObject unit)
    {
        List<GameObject> objs = new List<GameObject>();
        foreach (GameObject u in rangeUnits)
        {
            // This also drops entries that were destroyed without firing an exit.
            if (u && u != unit)
            {
                objs.Add(u);
            }
        }
        rangeUnits = new GameObject[objs.Count];
        objs.CopyTo(rangeUnits);
        // 敌人重新
        // 针对消失的特殊单位，销毁触发被销毁的unit
        if (UnitBuff.RelationState(state, unit) == UnitSpace.RelaType.enemy)
        {
            isUpdateEnemy = true;
            // 要判断是否为最后一个
            if (state.IsSearch)
            {
                // After an enemy leaves, this checks the units still in range. With two enemies in
                // range and one leaving, the other is found here, the method returns, and IsSearch
                // stays true.
                foreach (GameObject u in rangeUnits)
                {
                    // 还有敌人继续索敌
                    if (UnitBuff.RelationState(state.playerId, u.GetComponent<State>().playerId) == UnitSpace.RelaType.enemy)
                    {
                        return;
                    }
                }
                // IsSearch is cleared only when no enemy remains in range.
                state.IsSearch = false;
            }
        }
    }
}
