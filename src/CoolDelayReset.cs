using UnityEngine;

/// <summary>
/// Added beside a CoolDelay to hand the cooldown back: on its first frame the cooldown is ended,
/// so a cast that started it in this frame can be repeated at once. Then it removes itself.
/// </summary>
public class CoolDelayReset : MonoBehaviour
{
    void Start()
    {
        CoolDelay coolDelay = GetComponent<CoolDelay>();
        if (coolDelay)
        {
            coolDelay.ResetCoolDelay();
        }
        Destroy(this);
    }
}
