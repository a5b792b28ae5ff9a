/*
 * Opens or closes a road block by switching every OffMeshLink under it, and applies the
 * inspector's isOpen at Start so the links match the stored state.
 */
using UnityEngine;

public class RoadBlock : MonoBehaviour
{
    //路障状态
    public bool isOpen;

    OffMeshLink[] offLinks;

    void Start()
    {
        offLinks = GetComponentsInChildren<OffMeshLink>();
        OpenRoadBlock(isOpen);
    }

    void Update()
    {

    }

    public void OpenRoadBlock(bool obj)
    {
        foreach (var offLink in offLinks)
        {
            offLink.activated = obj;
        }
        isOpen = obj;
    }
}
