using UnityEngine;

/// <summary>
/// The pools of the pool slot (a UISkillSlot): HP, MP and AP, each with what is left, its maximum
/// and its level. A key names the pool's skill under Data.meshManage.meshPrefa and is the level's
/// save key of what is left in that pool.
/// </summary>
[RequireComponent(typeof(UISkillSlot))]
public class UIPoolData : MonoBehaviour
{
    public string HPKey = "poolHP";
    public string MPKey = "poolMP";
    public string APKey = "poolAP";

    public int poolHP;
    public int poolHPMax;
    public int poolHPLevel;
    public int poolMP;
    public int poolMPMax;
    public int poolMPLevel;
    public int poolAP;
    public int poolAPMax;
    public int poolAPLevel;

    /// <summary>
    /// Takes hp out of the HP pool, saves what is left and shows it on slot 1, the HP pool's slot.
    /// </summary>
    public void ReducePoolHP(int hp)
    {
        poolHP -= hp;
        Data.screenInfo.SetInt(HPKey, poolHP);
        GetComponent<UISkillSlot>().slots[1].PoolHPFillAmount(poolHP, poolHPMax);
    }

    /// <summary>
    /// The MP and AP pools share slot 0.
    /// </summary>
    public void ReducePoolMP(int mp)
    {
        poolMP -= mp;
        Data.screenInfo.SetInt(MPKey, poolMP);
        GetComponent<UISkillSlot>().slots[0].PoolAMFillAmount(poolMP, poolMPMax);
    }

    public void ReducePoolAP(int ap)
    {
        poolAP -= ap;
        Data.screenInfo.SetInt(APKey, poolAP);
        GetComponent<UISkillSlot>().slots[0].PoolAMFillAmount(poolAP, poolAPMax);
    }

    /// <summary>
    /// A pool pickup taken while the pool is full raises the pool one level (a larger maximum);
    /// the slot caps the level at the pool skill's last one.
    /// </summary>
    public void AddPoolHP()
    {
        GetComponent<UISkillSlot>().PoolHPLevelUp(poolHPLevel + 1);
    }

    public void AddPoolMP()
    {
        GetComponent<UISkillSlot>().PoolMPLevelUp(poolMPLevel + 1);
    }

    public void AddPoolAP()
    {
        GetComponent<UISkillSlot>().PoolAPLevelUp(poolAPLevel + 1);
    }
}
