using UnityEngine;

/// <summary>
/// Keeps a map unit's saved point and angle in step with where it goes. LaunchSave (on a move or
/// a teleport) wakes it; once the unit stands still it saves the place and sleeps again.
/// Summons are never saved.
/// </summary>
public class SaveMapLocation : MonoBehaviour
{
    private State state;

    void Awake()
    {
        state = GetComponent<State>();
        enabled = false;
    }

    public void LaunchSave()
    {
        enabled = true;
    }

    void Update()
    {
        if (state.IsMove) return;

        if (!state.IsSummoned)
        {
            SaveMapUnit.SaveUnitPoint(state.prefabId, transform.position);
            SaveMapUnit.SaveUnitAngle(state.prefabId, transform.eulerAngles.y);
        }
        enabled = false;
    }
}
