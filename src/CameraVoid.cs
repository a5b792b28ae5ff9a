/*
 * Shows this object's children only while its renderer is visible to a camera. Start records every
 * child and hides it, and Unity's visibility callbacks then switch them all on or off together.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class CameraVoid : MonoBehaviour
{
    private GameObject[] meshVoid;

    // Use this for initialization
    void Start()
    {
        meshVoid = new GameObject[transform.childCount];
        int i = 0;
        foreach (Transform child in transform)
        {
            meshVoid[i] = child.gameObject;
            meshVoid[i].SetActive(false);
            i++;
        }
    }

    void OnBecameVisible()
    {
        foreach (GameObject go in meshVoid)
        {
            go.SetActive(true);
        }
    }

    void OnBecameInvisible()
    {
        foreach (GameObject go in meshVoid)
        {
            go.SetActive(false);
        }
    }
}
