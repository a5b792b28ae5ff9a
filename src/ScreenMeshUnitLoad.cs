/*
 * Restores a reloaded unit's saved state over four frames, one stage per frame, then hands the
 * unit to the AI. Regular units read level, owner, walk mask, spawn point, position and facing
 * from SaveMapUnit parts 0 to 2. Destructible units take the point given through Birth, then their
 * owner and walk mask; buildings read nothing. The fourth stage removes Action_AISkillFrame and
 * starts Action_AISkill. Afterwards an Action_LaunchAI is added, the create event fires if
 * CreateTrigger supplied a target, and this component destroys itself.
 */
using UnityEngine;
using System.Collections;

public class ScreenMeshUnitLoad : MonoBehaviour {

  private State state;
  private int dorpItem;
  private int dorpWeapon;
  private bool haveSkill;
  private bool isLoad;
  private UnitSpace.FightSkill fightSkill;
  private UnitSpace.ExtraSave save;
  private Vector3 birth;

  private GameObject source;
  private string info;

  /// <summary>
  /// ScreenMeshUnit sets this right after adding the component, before Start's first stage reads
  /// it.
  /// </summary>
  public Vector3 Birth {
    set {
      birth = value;
    }
  }

  void Start() {
    state = GetComponent<State>();
    save = new UnitSpace.ExtraSave();

    StartCoroutine(WaitFromFrame(4));  //停留四帧加载数据
  }

  IEnumerator WaitFromFrame(int frame) {
    for (int i = 0; i < frame; i++) {
      switch (i) {
        case 0:
          switch (state.unitType) {
            case UnitSpace.UnitType.unit:
              SaveMapUnit.LoadUnitPart(ref save, state.prefabId, 0);
              state.level = save.level;
              state.playerId = save.playerId;
              GetComponent<NavMeshAgent>().walkableMask = save.walkMask;
              state.AutoFightData();
              break;
            case UnitSpace.UnitType.building:
              break;
            case UnitSpace.UnitType.destruct:
              state.birthLoc = birth;
              // The return point is the same as the spawn point.
              state.returnLoc = state.birthLoc;
              transform.position = birth;
              break;
          }
          break;
        case 1:
          switch (state.unitType) {
            case UnitSpace.UnitType.unit:
              SaveMapUnit.LoadUnitPart(ref save, state.prefabId, 1);
              state.birthLoc = new Vector3(save.birthx, save.birthy, save.birthz);
              state.returnLoc = state.birthLoc;
              break;
            case UnitSpace.UnitType.building:
              break;
            case UnitSpace.UnitType.destruct:
              SaveMapUnit.LoadDestructPart(ref save, state.prefabId, 0);
              state.playerId = save.playerId;
              break;
          }
          break;
        case 2:
          switch (state.unitType) {
            case UnitSpace.UnitType.unit:
              SaveMapUnit.LoadUnitPart(ref save, state.prefabId, 2);
              transform.position = new Vector3(save.pointx, save.pointy, save.pointz);
              transform.eulerAngles = new Vector3(0, save.angle, 0);
              break;
            case UnitSpace.UnitType.building:
              break;
            case UnitSpace.UnitType.destruct:
              SaveMapUnit.LoadDestructPart(ref save, state.prefabId, 1);
              GetComponent<NavMeshAgent>().walkableMask = save.walkMask;
              break;
          }
          break;
        case 3:
          Action_AISkillFrame aiFrame = GetComponent<Action_AISkillFrame>();
          if (aiFrame) {
            Destroy(aiFrame);
          }
          Action_AISkill aiSkill = GetComponent<Action_AISkill>();
          if (aiSkill) {
            aiSkill.StartAISkill();
          }
          break;
      }
      yield return null;
    }

    Action_LaunchAI mono = gameObject.AddComponent<Action_LaunchAI>();
    if (source) {
      mono.OnLaunchBegin(source, info);
    }
    Destroy(this);
  }
  /* Set*/
  public void CreateTrigger(GameObject message, string trigger) {
    source = message;
    info = trigger;
  }
}
