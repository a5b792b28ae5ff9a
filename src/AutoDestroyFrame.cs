/*
 * Destroys its game object after a set number of frames. Start runs a coroutine that yields once
 * per frame, frame times, and then destroys the object. With frame 0 or less, nothing is waited.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class AutoDestroyFrame : MonoBehaviour
{
    //销毁所需帧数
    public int frame = 5;

    /// <summary>
    /// 是否等待若干帧再销毁
    /// </summary>
    void Start()
    {
        StartCoroutine(WaitFromFrame(frame));
    }

    /// <summary>
    /// 等待若干帧
    /// </summary>
    /// <param name="frame"></param>
    /// <returns></returns>
    IEnumerator WaitFromFrame(int frame)
    {
        int i = 0;
        while (i < frame)
        {
            yield return null;
            i++;
        }
        GameObject.Destroy(gameObject);
    }
}
