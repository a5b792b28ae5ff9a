/*
 * Clears its sound name from the AudioManage on the same object about 0.25 seconds after starting,
 * then removes itself.
 */
using UnityEngine;

public class AudioDelete : MonoBehaviour
{
    public string sound;
    private float runTime;

    void Start()
    {
        runTime = Time.time;
    }

    void Update()
    {
        if (Time.time > runTime + 0.25f)
        {
            var am = this.GetComponent<AudioManage>();
            am.Sounds = sound;
            Destroy(this);
        }
    }
}
