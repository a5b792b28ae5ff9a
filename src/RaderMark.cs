using UnityEngine;
using UnitSpace;

/// <summary>
/// A unit's mark on the radar (State.raderMark), under the unit; its child mark_miniMap is what the
/// radar shows. Its colour says who the unit is to the local player: the target colour for the unit
/// the player controls.
/// </summary>
public class RaderMark : MonoBehaviour
{
    public void UpdateMark()
    {
        State state = GetComponentInParent<State>();
        string look;
        if (state.ctrlType == CtrlType.player)
        {
            look = "target";
        }
        else
        {
            switch (UnitBuff.RelationState(Data.localPlayer, state))
            {
                case RelaType.self:
                case RelaType.friend:
                    look = "firend";
                    break;
                case RelaType.enemy:
                    look = "enemy";
                    break;
                default:
                    look = "neutral";
                    break;
            }
        }
        MiniMap().sharedMaterial = (Material)Resources.Load("map/mark_miniMap_" + look);
    }

    public void OpenUnitMark()
    {
        gameObject.SetActive(true);
        MiniMap().enabled = true;
    }

    MeshRenderer MiniMap()
    {
        return transform.Find("mark_miniMap").GetComponent<MeshRenderer>();
    }
}
