/*
 * Starts unit creation the first time a camera sees this renderer, then removes itself.
 */
using UnityEngine;

public class ScreenMeshUnitShow : MonoBehaviour {

  // 被camera看到时候触发的行为
  private void OnBecameVisible() {
    ScreenMeshUnit meshUnit = GetComponent<ScreenMeshUnit>();
    meshUnit.LaunchCreate();
    Destroy(this);
  }
}
