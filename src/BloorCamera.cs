using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Under the main camera (Data.bloorCamera): holds the units' floating bars (UIMeshBloor) and
/// updates them each frame for CameraCtrl, turned the way this point faces.
/// </summary>
public class BloorCamera : MonoBehaviour
{
    private List<UIMeshBloor> bloors = new List<UIMeshBloor>();

    public void MeshBloorAdd(UIMeshBloor bloor)
    {
        // The bar copies this point's rotation, so it faces the camera.
        bloor.follow = transform;
        bloors.Add(bloor);
    }

    public void MeshBloorRemove(UIMeshBloor bloor)
    {
        bloors.Remove(bloor);
    }

    public void UpdateBloor()
    {
        // A bar destroyed with its unit (OnScreen), not through MeshBloorRemove, is dropped here.
        bloors.RemoveAll(bloor => !bloor);
        foreach (UIMeshBloor bloor in bloors)
        {
            bloor.UpdateBarPoint();
        }
    }
}
