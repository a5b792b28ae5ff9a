/*
 * Destroys its whole GameObject once the attached AudioSource clip's length has passed since
 * Start.
 */
using UnityEngine;

public class AudioTimer : MonoBehaviour
{
    private float runTime;

    void Start()
    {
        runTime = Time.time + this.GetComponent<AudioSource>().clip.length;
    }

    void Update()
    {
        if (Time.time > runTime)
            Destroy(this.gameObject);
    }
}
