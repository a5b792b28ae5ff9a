using UnityEngine;

/// <summary>
/// A ColliderSphereFit whose unit and relation filters are set on the prefab (enemy units unless
/// the prefab says otherwise), so callers give only the owner and the range.
/// </summary>
public class FittingUnits : ColliderSphereFit
{
    public bool[] unitType = new bool[] { true, false };
    public bool[] relaType = new bool[] { false, false, true, false, false };

    public void BaseData(GameObject unit, float range)
    {
        BaseData(unit, range, unitType, relaType);
    }

    public void BaseData(State state, float range)
    {
        BaseData(state.gameObject, range, unitType, relaType);
    }
}
