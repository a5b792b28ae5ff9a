/*
 * On Start, stores its GameObject as Data.ctrlTarget and Data.localPlayer, then removes this
 * component.
 */
using UnitSpace;
using UnityEngine;

public class LocalPlayer : MonoBehaviour
{
    private State state;
    private void Start()
    {
        Data.ctrlTarget = gameObject;
        Data.localPlayer = gameObject;
        Destroy(this);
    }
}
