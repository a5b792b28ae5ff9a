using UnityEngine;

/// <summary>
/// The radar's trigger (ScreenSearchShow's showCollider) around the unit the player controls.
/// </summary>
public class RaderCollider : MonoBehaviour
{
    /// <summary>
    /// The radar moved to another unit: the trigger is switched off and on, so what it overlaps at
    /// its new place is left and entered afresh.
    /// </summary>
    public void ParentChange()
    {
        Collider area = GetComponent<Collider>();
        area.enabled = false;
        area.enabled = true;
    }
}
