/*
 * Keeps one attack-speed buff and one HP buff on the unit holding the parent State for a shared
 * duration. The first BaseData call instantiates both buffs as children, stores the values and
 * starts their timers. Later calls overwrite the values, reapply them through ResetBuffEffect and
 * restart the timers. Update counts the same duration down and removes only this component when it
 * runs out.
 */
using UnityEngine;

public class ForceWhipsMono : MonoBehaviour {

    private GameObject atkSpd;
    private GameObject restore;
    /// <summary>
    /// Replaced by BaseData; ForceWhips calls BaseData right after AddComponent, before any Update
    /// can run.
    /// </summary>
    private float delayTime = 8;

    public void BaseData(GameObject source, float time, float atkSpdData, float restoreData)
    {
        delayTime = time;
        State state = transform.parent.GetComponent<State>();
        BuffInfo buffInfo;
        if (!atkSpd)
        {
            atkSpd = Instantiate(Resources.Load("BuffMagic/forceWhips_atkSpd")) as GameObject;
            atkSpd.transform.parent = transform;
            buffInfo = atkSpd.GetComponent<BuffInfo>();
            buffInfo.BaseData(state.gameObject, source);
            SkillMagic skillMagic = atkSpd.GetComponent<SkillMagic>();
            if (skillMagic)
                skillMagic.AddTargetMagic(transform.parent.gameObject);

            buffInfo.isDelete = true;
            buffInfo.data = atkSpdData;
            state.AddUnitBuff(atkSpd);
            buffInfo.DelayBuffTiming(state.gameObject, delayTime);

            restore = Instantiate(Resources.Load("BuffMagic/forceWhips_hpRestore")) as GameObject;
            restore.transform.parent = transform;
            buffInfo = restore.GetComponent<BuffInfo>();
            buffInfo.isDelete = true;
            buffInfo.data = -restoreData;
            state.AddUnitBuff(restore);
            buffInfo.DelayBuffTiming(state.gameObject, delayTime);
        }
        else
        {
            // Both buffs are created together in the branch above, so this branch relies on
            // restore existing whenever atkSpd does.
            buffInfo = atkSpd.GetComponent<BuffInfo>();
            buffInfo.data = atkSpdData;
            state.ResetBuffEffect(buffInfo);
            buffInfo.DelayBuffTiming(state.gameObject, delayTime);

            buffInfo = restore.GetComponent<BuffInfo>();
            buffInfo.data = -restoreData;
            state.ResetBuffEffect(buffInfo);
            buffInfo.DelayBuffTiming(state.gameObject, delayTime);
        }
    }

    void Update()
    {
        delayTime -= Time.deltaTime;
        if (delayTime < 0)
            Destroy(this);
    }
}
