/*
 * Caches each child of animators with its Animator disabled and looks up prefabs and controllers
 * by child name; BaseData must run first.
 */
using UnityEngine;
using System;

public class AnimatorPres : MonoBehaviour {

	public Transform animators;
	public GameObject[] aniList;
	public string[] aniName;

	public void BaseData()
	{
		int len = animators.childCount;

		aniList = new GameObject[len];
		aniName = new string[len];
		for(int i = 0; i < len; i ++)
		{
			aniList[i] = animators.GetChild(i).gameObject;
			aniList[i].GetComponent<Animator>().enabled = false;
			aniName[i] = aniList[i].name;
		}
	}

	public GameObject AnimatorPrefabs(string str)
	{
		// An unknown name gives index -1 and throws; with duplicate names, the first match is
		// returned.
		int index = Array.IndexOf(aniName, str);
		return aniList[index];
	}

	public RuntimeAnimatorController AnimatorCtrl(string str)
	{
		int index = Array.IndexOf(aniName, str);
		return aniList[index].GetComponent<Animator>().runtimeAnimatorController;
	}

	
}
