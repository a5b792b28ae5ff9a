/*
 * Counts deleteTime down by frame time and destroys the object once it drops below zero.
 */
using UnityEngine;

public class AutoDestroyTime : MonoBehaviour
{
    public float deleteTime;

    void Update()
    {
        deleteTime = deleteTime - Time.deltaTime;
        if (deleteTime < 0)
        {
            Destroy(gameObject);
        }
    }
}
