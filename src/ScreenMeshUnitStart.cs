/*
 * Holds the scene's registry of mesh-unit groups and shows their renderers once the game starts.
 * Awake publishes it as Data.meshStart. Start creates the unitParent child, registers with
 * GameManage and disables itself. GameStart re-enables it for a single Update that shows every
 * group. DeleteScreenKey removes each group's level key, so PickUpSaveData treats the next visit
 * as fresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ScreenMeshUnitStart : MonoBehaviour {

  public Transform unitParent;
  public List<String> meshKey = new List<String>();
  public List<ScreenMeshUnit> meshUnit = new List<ScreenMeshUnit>();
  
  private void Awake() {
    Data.meshStart = this;
  }

  private void Start() {
    GameObject parent = new GameObject("unitParent");
    parent.transform.parent = transform;
    unitParent = parent.transform;

    GameManage manage = Data.ScreenBase.GetComponent<GameManage>();
    manage.AddGamesStart(gameObject);
    enabled = false;
  }

  private void GameStart() {
    enabled = true;
  }

  private void Update() {
    MeshUnitShow();
    enabled = false;
  }

  public void MeshUnitShow() {
   
    foreach (ScreenMeshUnit unit in meshUnit) {
      unit.MeshUnitShow();
    }
  }

  public void AddScreenKey(ScreenMeshUnit mono) {
    meshUnit.Add(mono);
    meshKey.Add(mono.levelKey);
  }

  public void ScreenKeyReset() {
    meshKey = new List<String>();
    meshUnit = new List<ScreenMeshUnit>();
  }

  public void DeleteScreenKey() {
    foreach (String key in meshKey) {
      PlayerPrefs.DeleteKey(key);
    }
  }
}
