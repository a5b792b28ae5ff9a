/*
 * Empty marker; MergeSoldier merges only summoned units that carry it.
 */
using UnityEngine;

public class MergeSoldierMark : MonoBehaviour
{

	void Start()
	{
	}
	
	void Update()
	{
	
	}
}
