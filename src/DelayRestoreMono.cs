/*
 * Keeps one restore halo on the unit and the live rate, HP and MP read by DelayRestoreHalo. The
 * highest-level registered DelayRestore source supplies the values. The halo is created once under
 * the State's haloGroup. Later source changes only reset its range, and the halo is destroyed with
 * this component when the last source leaves.
 */
using UnityEngine;
using System.Linq;

public class DelayRestoreMono : MonoBehaviour {
    private float rate;
    private float hp;
    private float mp;
    //持续的光环buff
    private GameObject haloBuff;
    private GameObject curSource;
    private int curParms;
    private GameObject[] skillSource = new GameObject[0];

    #region 属性
    public float Rate {
        get {
            return rate;
        }
    }
    public float HP {
        get {
            return hp;
        }
    }
    public float MP {
        get {
            return mp;
        }
    }
    #endregion

    /// <summary>
    /// The halo's BuffHalo is set up with the owner, source, range and a one-element data array. It
    /// also gets the name "DelayRestoreHalo" from the mono's type. After that, switching source
    /// updates only the range and data.
    /// </summary>
    void ResetCurSourceData(GameObject source, DelayRestore mono) {
        State state = transform.parent.GetComponent<State>();
        SkillInfo info = source.transform.parent.GetComponent<SkillInfo>();
        if (!haloBuff) {
            haloBuff = Instantiate(Resources.Load("BuffMagic/delayRestoreHalo")) as GameObject;
            haloBuff.transform.parent = state.haloGroup;
            haloBuff.transform.localPosition = Vector3.zero;
            BuffHalo buffHalo = haloBuff.GetComponent<BuffHalo>();
            buffHalo.BaseData(info.owner, source, mono.Range, new float[1],mono.GetType().Name+"Halo");
        }
        else {
            BuffHalo buffHalo = haloBuff.GetComponent<BuffHalo>();
            buffHalo.ResetHaloData(new float[1], mono.Range);
        }
        rate = mono.Rate;
        hp = mono.HP;
        mp = mono.MP;
    }
    public void AddSource(GameObject source, DelayRestore mono) {
        // A new source takes over only when none is current or its level is strictly higher.
        if (!curSource || mono.curParms > curParms) {
            curSource = source;
            curParms = mono.curParms;
            ResetCurSourceData(curSource,mono);
        }
        // A source that is already listed is not added again.
        foreach (GameObject skill in skillSource) {
            if (skill && skill == source)
                return;
        }
        var myList = new System.Collections.Generic.List<GameObject>();
        myList = skillSource.ToList();
        myList.Add(source);
        skillSource = new GameObject[myList.Count];
        myList.CopyTo(skillSource);
    }
    public void RemoveSource(GameObject source) {
        var myList = new System.Collections.Generic.List<GameObject>();
        // With the current source cleared to level -1, the scan below selects the highest
        // remaining source. Each remaining entry needs a DelayRestore.
        if (source == curSource) {
            curSource = null;
            curParms = -1;
        }
        DelayRestore useMono;
        foreach (GameObject skill in skillSource) {
            if (skill && skill != source) {
                myList.Add(skill);
                useMono = skill.GetComponent<DelayRestore>();
                if (useMono.curParms > curParms) {
                    curSource = skill;
                    curParms = useMono.curParms;
                }
            }
        }
        if (myList.Count > 0) {
            skillSource = new GameObject[myList.Count];
            myList.CopyTo(skillSource);
            ResetCurSourceData(curSource, curSource.GetComponent<DelayRestore>());
        }
        else {
            // With no source left, the halo object and this component are destroyed.
            Destroy(haloBuff);
            Destroy(this);
        }
    }
}
