/*
 * Publishes its object as Data.ScreenBase on Awake. On Start it clears the control flags, turns
 * Data.loadTime from a start stamp into elapsed seconds, saves the level name and starts scene
 * setup.
 */
using UnityEngine;


public class ScreenStart : MonoBehaviour {
	

	
	private void Awake () {
		Data.ScreenBase = gameObject;

	}
	

	private void Start () {
		Data.stopCtrl = false;
		Data.isLeveling = false;
		Data.loadTime = Time.realtimeSinceStartup - Data.loadTime;
		PlayerPrefs.SetString(Data.levelSave,Application.loadedLevelName);
		Data.meshManage.UIAllMeshStart();
		GetComponent<ScreenHashtable>().Read();
		GetComponent<TerrainPhoto>().CreateTerrainPhoto();
	}
}
