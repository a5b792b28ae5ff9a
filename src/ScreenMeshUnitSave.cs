/*
 * Writes a spawned unit's state to SaveMapUnit in steps, one step per frame, after a delay that
 * staggers the units of a group. SaveBaseData gives the unit its global id and its delay. Update
 * then passes a step number that counts up from a negative value. When SaveUnitPart or
 * SaveDestructPart reports completion, it sends SaveUnitDone to the group and removes itself.
 */
using UnityEngine;

public class ScreenMeshUnitSave : MonoBehaviour {

  private GameObject source;
  private UnitSpace.ExtraSave save;

  private State state;
  private int prefabId;
  private int frame;
  private int runFrame;

  private void Update() {
    int run = runFrame - frame;
    switch (state.unitType) {
      case UnitSpace.UnitType.unit:
        switch (run) {
          // HP is captured only at this step, so the saved value is the one at that frame.
          case 13:
            save.hp = state.HP;
            break;
        }
        if (SaveMapUnit.SaveUnitPart(save, prefabId, run)) {
          //这里是做标记
          source.SendMessage("SaveUnitDone");
          Destroy(this);
        }
        break;
      case UnitSpace.UnitType.building:
        break;
      case UnitSpace.UnitType.destruct:
        switch (run) {
          case 3:
            save.hp = state.HP;
            break;
        }
        if (SaveMapUnit.SaveDestructPart(save, prefabId, run)) {
          source.SendMessage("SaveUnitDone");
          Destroy(this);
        }
        break;
    }

    runFrame++;
  }


  public void SaveBaseData(UnitSpace.ExtraSave extraSave, int start, int index,  int number, GameObject message) {
    state = GetComponent<State>();
    // With start 10, index 2 and 10 base units, the id is 22.
    prefabId = start + index + Data.screenInfo.units.Length;  //加上基础单位量
    state.prefabId = prefabId;
    save = extraSave;
    source = message;
    switch (state.unitType) {
      case UnitSpace.UnitType.unit:
        // A regular unit takes 14 frames per slot and a destructible takes 4. With 16 units, the
        // unit at index 2 waits 16*3+2*14 = 76 frames before step 0.
        frame = number *3 + index * 14;
        break;
      case UnitSpace.UnitType.building:
        break;
      case UnitSpace.UnitType.destruct:
        frame = number * 3 + index * 4;
        break;
    }
  }
}
