/*
 * When the target enters this trigger, starts unit creation on the source's ScreenMeshUnit, then
 * destroys this object so it fires once.
 */
using UnityEngine;

public class ScreenMeshUnitCollider : MonoBehaviour {

  public GameObject target;
  public GameObject source;

  void OnTriggerEnter(Collider other) {
    if (other.gameObject == target) {
      ScreenMeshUnit unit = source.GetComponent<ScreenMeshUnit>();
      unit.LaunchCreate();
      Destroy(gameObject);
    }
  }
}
