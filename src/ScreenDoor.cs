/*
 * Counts colliders inside the door's trigger and turns the nav obstacle off while any are inside,
 * then back on at zero. StationTrigger shuts the door to units hostile to Data.ctrlTarget by
 * disabling the trigger, resetting num and enabling the obstacle.
 */
using UnityEngine;

public class ScreenDoor : MonoBehaviour 
{
	//--------------------------------------门与树木有所区别
	//--------------------------------------
	int num;
	NavMeshObstacle obstacle;

	void Awake () 
	{
		obstacle = GetComponent<NavMeshObstacle>();
	}//**

	void StationTrigger(State state)
	{
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		if(UnitBuff.RelationState(Data.ctrlTarget, state) == UnitSpace.RelaType.enemy)
		{
			boxCollider.enabled = false;
			num = 0;
			obstacle.enabled = true;
		}
		else
		{
			boxCollider.enabled = true;
		}
	}//***

	//--------------------------------------
	void OnTriggerEnter()
	{
		num ++;
		if(obstacle.enabled)
			obstacle.enabled = false;
	}//**

	void OnTriggerExit()
	{
		num --;
		if(num == 0 && !obstacle.enabled)
			obstacle.enabled = true;
	}//**
}
