/*
 * Registers itself in Data.storyInfo and finds story units by exact object name. AssignSource
 * fills the list with each child in order and the player last, so three children give four entries
 * with the player at index 3.
 */
using UnityEngine;

public class ScreenStoryInfo : MonoBehaviour {
	public GameObject player;
	public GameObject[] storyUnits;
	
	


	void Awake () {
		Data.storyInfo = this;
	}
	
	public GameObject PickUpStoryUnit(string info){
		foreach(GameObject obj in storyUnits){
			if(obj && info==obj.name){
				return obj;
			}
		}
		return null;
	}

	public void AssignSource () {
		if(!player){
			Debug.LogError("the player must to done");
			return;
		}
		storyUnits = new GameObject[transform.childCount+1];
		storyUnits[storyUnits.Length-1]=player;
		for(int i=0;i<storyUnits.Length-1;i++){
			storyUnits[i] = transform.GetChild(i).gameObject;
		}
	}
}
