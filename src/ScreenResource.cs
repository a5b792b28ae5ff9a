/*
 * Moves each direct child named exactly changeName under parent. Matches are gathered first so
 * that reparenting can't disturb the loop over this transform's children.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScreenResource : MonoBehaviour {
	public Transform parent;
	public string changeName;

	public void ChangeParent(){
		if(changeName.Length == 0 || !parent){return;}
		List<Transform> childList = new List<Transform>();
		foreach(Transform child in transform){
			if(changeName == child.name){
				childList.Add(child);
			}
		}
		foreach(Transform child in childList){
			child.parent = parent;
		}
	}
}
