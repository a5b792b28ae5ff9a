/*
 * Holds one BaseParms per skill level. CurParms returns the entry at index curParms, which
 * SubjoinParms sets.
 */
using UnityEngine;
using UnitSpace;

public class SpellParms : MonoBehaviour
{
    //有几级魔法
    public int maxLevel;
    //当前参数
    public int curParms;
    //等级数据
    public BaseParms[] levelParms;

    //当前数据
    public BaseParms CurParms()
    {
        return levelParms[curParms];
    }
    //参数升级
    void SubjoinParms(int level)
    {
        curParms = level;
    }
}
