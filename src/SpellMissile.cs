/*
 * Builds missile objects from the settings in sm; each gets a MeshRenderer and a Missile with sm's
 * name, speed and slope. MissileUnit spawns at the caster's effect point from
 * Unit.FindEffectPoint, and MissilePoint spawns at a given point under Data.levelBase. Both raise
 * the spawn by sm.offSet_Y.
 */
using UnityEngine;
using UnitSpace;

public class SpellMissile : MonoBehaviour
{
    public SkillMissile sm;

    //魔法弹道
    public GameObject MissileUnit(State state)
    {
        //寻找创建异步点
        Vector3 genPos = Unit.FindEffectPoint(state, sm.misPoint, sm.isBone).position + new Vector3(0, sm.offSet_Y, 0);
        //名字
        GameObject goMis = new GameObject(sm.typeName, typeof(MeshRenderer));
        //类型
        Missile mis = goMis.AddComponent<Missile>();
        mis.misName = sm.typeName;
        mis.misSpd = sm.misSpeed;
        mis.misRate = sm.misSlope;
        // Unlike MissilePoint, this missile is not parented under Data.levelBase.
        goMis.transform.position = genPos;
        return goMis;
    }
    //创建点时的异步
    public GameObject MissilePoint(Vector3 point)
    {
        //名字
        GameObject goMis = new GameObject(sm.typeName, typeof(MeshRenderer));
        //类型
        Missile mis = goMis.AddComponent<Missile>();
        mis.misName = sm.typeName;
        mis.misSpd = sm.misSpeed;
        mis.misRate = sm.misSlope;
        goMis.transform.position = point + new Vector3(0, sm.offSet_Y, 0);
        goMis.transform.parent = Data.levelBase;
        return goMis;
    }
}
