// The stand-in for the outside fog-of-war plug-in's FOWRenderers: the component that hides a unit's
// renderers under the fog. OnScreen only holds a field of it; nothing is hidden here.
using UnityEngine;

public class FOWRenderers : MonoBehaviour
{
}
