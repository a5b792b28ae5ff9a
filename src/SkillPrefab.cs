/*
 * At start, copies the SkillResource sprite of the first prefab into this object's SkillInfo when
 * it has no sprite yet. prefabs must hold at least one entry.
 */
using UnityEngine;

public class SkillPrefab : MonoBehaviour
{
    public GameObject[] prefabs = new GameObject[] { };
    public string[] prePaths = new string[] { };
    public bool isPath;

    void Start()
    {
        SkillResource sr = prefabs[0].GetComponent<SkillResource>();
        if (sr)
        {
            SkillInfo skInfo = GetComponent<SkillInfo>();
            if (!skInfo.sprite)
            {
                skInfo.sprite = sr.sprite;
            }
        }
    }
}
