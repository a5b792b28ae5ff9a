/*
 * Every frame after two seconds pass without a ResetTime call, asks the sibling OnScreen component
 * to delete the bar.
 */
using UnityEngine;

//简单的UI管理程序
public class UIMeshBloorDelete : MonoBehaviour{

    float runTime;

    public void ResetTime()
    {
        runTime = Time.time;
    }
    public void Delete()
    {
        Destroy(this);
    }
    void Update()
    {
        if (Time.time > runTime + 2)
        {
            GetComponent<OnScreen>().DeleteBloorBar();
        }
    }
}
