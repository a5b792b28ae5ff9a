/*
 * On the start level, adds a PlayerChanged entry to the parent unit's changed event. On any other
 * level, or under a MirrorImage parent, the component removes itself.
 */
using UnityEngine;

public class PlayerChanged : MonoBehaviour {
	
	void Start () {
	
		if(!transform.parent.GetComponent<MirrorImage>())
		{
			if(Application.loadedLevelName == Data.levelStart)				//该调用只能在游戏关卡里正常调用，其他关卡会调用玩家控制
			{
				TriggerCtrl trigger = GetComponent<TriggerCtrl>();
				trigger.AddEventString(ref trigger.changedEvent, "PlayerChanged");	//触发，调用PlayerChangedTrigger
			}
			else
			{
				Destroy(this);
			}
		}
		else
		{
			Destroy(this);
		}
	}
	
	
	/// <summary>
	/// Moves the parent unit to the hero point at its saveListId, then records that hero as
	/// standing in through SaveGame.
	/// </summary>
	void PlayerChangedTrigger()
	{
		GameObject gameStart = GameObject.Find("@GameStart");
		Start_CreateHero starter = gameStart.GetComponent<Start_CreateHero>();
		Vector3[] vec3 = starter.HeroPoints;
		int standinId = transform.parent.GetComponent<State>().saveListId;
		Unit.MoveToLocation(transform.parent.gameObject, vec3[standinId]);
		
		SaveGame.HeroListStandin(standinId);							//保存游戏英雄对象
	}
	
}
