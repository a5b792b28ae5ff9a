using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The XP of a death: the sphere collects the units around the corpse that pass the filters
/// against the killer's player, and after two frames each hero among them (a unit with a soul
/// core) gets an equal share of the XP. Then the sphere removes itself.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class ColliderSphereReward : MonoBehaviour
{
    private int playerId;
    private int xp;
    private bool[] unitType;
    private bool[] relaType;
    private List<State> rewardUnits = new List<State>();

    public void BaseData(int player, int xpData, bool[] uType, bool[] rType)
    {
        playerId = player;
        xp = xpData;
        unitType = uType;
        relaType = rType;
    }

    IEnumerator Start()
    {
        for (int i = 0; i < 2; i++)
        {
            yield return null;
        }
        List<State> heros = new List<State>();
        foreach (State state in rewardUnits)
        {
            if (state && !state.IsDead && state.soulCore)
            {
                heros.Add(state);
            }
        }
        // 10 XP shared by 3 heroes gives 3 each.
        foreach (State state in heros)
        {
            state.soulCore.RewardHeroXp(xp / heros.Count);
        }
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        if (unitType == null || !UnitBase.IsUnit(other.gameObject))
            return;

        if (UnitBuff.AllowTarget(playerId, other.gameObject, unitType, relaType))
        {
            State state = other.GetComponent<State>();
            if (!rewardUnits.Contains(state))
            {
                rewardUnits.Add(state);
            }
        }
    }
}
