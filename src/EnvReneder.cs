using UnityEngine;

/// <summary>
/// On the placeholder box that Environment puts around a piece of scenery: the scenery is shown
/// only while the box is on screen. Environment has already hidden what started off screen.
/// </summary>
public class EnvReneder : MonoBehaviour
{
    void OnBecameVisible()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(true);
        }
    }

    void OnBecameInvisible()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }
    }
}
