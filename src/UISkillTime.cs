/*
 * Delays a skill description: SkillTimePlay starts a 1.25-second timer, after which Update opens
 * the UISkillShow description once. SkillTimeStop cancels it.
 */
using UnityEngine;

public class UISkillTime : MonoBehaviour
{
    float runTime;
    float delayTime = 1.25f;
    void Start()
    {
        this.enabled = false;
    }
    void Update()
    {
        if (Time.time - runTime > delayTime)
        {
            GetComponent<UISkillShow>().OpenDescribe(true);
            this.enabled = false;
        }
    }
    public void SkillTimePlay()
    {
        runTime = Time.time;
        this.enabled = true;
    }
    public void SkillTimeStop()
    {
        this.enabled = false;
    }
}
