using UnityEngine;

/// <summary>
/// Added to a new hero's TriggerCtrl object: at its start it marks the hero as the local player and
/// the control target, as LocalPlayer does for a hero in the scene, gives it the hero's key in the
/// map's save, then removes itself.
/// </summary>
public class Start_LocalPlayer : MonoBehaviour
{
    private void Start()
    {
        Data.localPlayer = transform.parent.gameObject;
        Data.ctrlTarget = transform.parent.gameObject;
        State state = transform.parent.GetComponent<State>();
        state.prefabId = SaveMapUnit.HeroPrefabId(state.saveListId);
        Destroy(this);
    }
}
