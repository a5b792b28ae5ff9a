/*
 * Keeps one GameObject per part slot. InitPrefabList destroys the current part objects, then
 * instantiates part/partItem for each valid partType entry and copies the type, index and adds
 * into its SkillInfo.
 */
using System;
using UnityEngine;
using UnitSpace;

public class PartsOnGrid : MonoBehaviour{
    public GameObject[] partsList;
    public int[] partType;
    public int[] partIndex;
    public int[] partData;
    public string[] partAdds;
    void Awake() {
        partsList = new GameObject[Data.partGrid];
    }
    public void InitPrefabList(int saveId) {
        ClearPartsGrid();
        UpdatePartsGrid();
    }
    void UpdatePartsGrid() {
        int partCount = Enum.GetNames(typeof(PropertyType)).Length;
        // The slot count is the number of PropertyType names, so partType, partIndex, partAdds and
        // partsList need at least that many entries. A partType outside 0 to that count minus one
        // leaves the slot unfilled.
        for (int i = 0; i < partCount; i++) {
            if (partType[i] > -1 && partType[i] < partCount) {
                partsList[i] = (GameObject)Instantiate(Resources.Load("part/partItem"), this.transform.position, Quaternion.identity);
                partsList[i].name = "part" + i;
                partsList[i].transform.parent = this.transform;
                SkillInfo parts = partsList[i].GetComponent<SkillInfo>();
                parts.isNoModel = true;
                parts.partType=(PartType)partType[i];
                parts.partId = partIndex[i];
                parts.adds = partAdds[i];
            }
        }
    }
    void ClearPartsGrid() {
        foreach (GameObject prefab in partsList) {
            if (prefab) {
                Destroy(prefab);
            }
        }
    }
}
