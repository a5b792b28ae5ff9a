/*
 * Numbers every mesh-unit group under the listed parents and gives each group its keys and id
 * block. SaveKey clears the registry in ScreenMeshUnitStart, renames the children in order and
 * registers each group; ShowRender turns their renderers on.
 */
using UnityEngine;

public class ScreenMeshUnitIndex : MonoBehaviour {

  public ScreenInfo screenInfo;
  public Transform[] mushUnits;

  public void SaveKey() {  //必须调用的方法
    ScreenMeshUnitStart meshKey = GetComponent<ScreenMeshUnitStart>();
    if (screenInfo && meshKey) {
      meshKey.ScreenKeyReset();
      Transform[] meshUnits = MixChild();
      int number = screenInfo.units.Length;
      for (int i = 0; i < meshUnits.Length; i++) {
        string nameStr = meshUnits[i].name;
        int index = nameStr.IndexOf('_');
        // Keeps the part from the first '_' on, so a child named "7_Camp" at position 0 becomes
        // "1_Camp".
        nameStr = nameStr.Substring(index, nameStr.Length - index);
        meshUnits[i].name = (i + 1) + nameStr;

        ScreenMeshUnit meshUnit = meshUnits[i].GetComponent<ScreenMeshUnit>();
        meshUnit.MeshUnitBaseData();
        // Id blocks start after the screen's base units: with 10 base units and a 16-unit group,
        // that group starts at 10 and the next at 26.
        number += meshUnit.MeshPrefabId(number);
        meshKey.AddScreenKey(meshUnit);
      }

    } else {
      Debug.LogError("the screenInfo and meshKey cant null");
    }
  }

  public void ShowRender() {  //必须调用的方法
    ScreenMeshUnitStart meshKey = GetComponent<ScreenMeshUnitStart>();
    if (screenInfo && meshKey) {
      meshKey.MeshUnitShow();
    } else {
      Debug.LogError("the screenInfo and meshKey cant null");
    }
  }

  //====混合子节点
  private Transform[] MixChild() {
    // Collects the children of each parent in turn, in the order of mushUnits.
    Transform[] result = new Transform[0];
    for (int i = 0; i < mushUnits.Length; i++ ) {
      Transform[] child = new Transform[mushUnits[i].childCount];
      for (int j = 0; j < child.Length; j++ ) {
        child[j] = mushUnits[i].GetChild(j);
      }
      result = Data.ArrayMerge<Transform>(result, child);
    }
    return result;
  }

}
