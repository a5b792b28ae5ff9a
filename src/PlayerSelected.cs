/*
 * On the start level, adds a PlayerSelected entry to the parent unit's selected event. On any
 * other level, or under a MirrorImage parent, the component removes itself.
 */
using UnityEngine;

public class PlayerSelected : MonoBehaviour {
	
	void Start () {
		if(!transform.parent.GetComponent<MirrorImage>())
		{
			if(Application.loadedLevelName == Data.levelStart)				//该调用只能在游戏关卡里正常调用，其他关卡会调用玩家控制
			{
				TriggerCtrl trigger = GetComponent<TriggerCtrl>();
				trigger.AddEventString(ref trigger.selectedEvent, "PlayerSelected");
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
	
	
	void PlayerSelectedTrigger(){
		
		GameObject player = transform.parent.gameObject;
		State playerS = player.GetComponent<State>();
		
		// Only player 0's saved heroes respond. Selecting one makes it the local player, gives it
		// control at once, and records its saveListId as the standing hero in both SaveGame and
		// SaveKey.
		if(playerS.playerId == 0 && playerS.unitData == UnitSpace.UnitData.save)				//当是保存得玩家，并且该玩家使用本地玩家
		{
			Data.localPlayer = player;					//设置本地玩家数据

			Data.playerCtrl.PlayerTargetAtOnce(player);			//本地玩家选中改变
			int standonId = playerS.saveListId;
			SaveGame.HeroListStandon(standonId);				//保存游戏英雄对象
			SaveKey.HeroListLastSet(standonId);					//本地数据保存
		}
		
	
	}
}
