/*
 * Keeps gold and devote for each player-controlled entry in playerSet and writes every change to
 * storage. Gold is stored in Data.screenInfo under keys gold0, gold1 and so on; devote goes
 * through SaveGame. Awake registers this instance on Unit so other code can reach it before Start
 * loads the stored values.
 */
using UnityEngine;

public class PlayerTeam : MonoBehaviour {
	
	public int playerNum;
	public UnitSpace.PlayerSet[] playerSet;
	string gold = "gold";
	
	void Awake () {
		Unit.playerTeam = this;
	}

	// The players' gold and devote as the level's save left them.
	void Start () {
		PlayersGoldData();
	}
	
	public void PlayerGoldData(int playerId, int gold){			//玩家金币
		
		// Computer-controlled players never gain or save gold; devote below follows the same rule.
		if(playerSet[playerId].ctrlType != UnitSpace.CtrlType.player)
			return;
	
		playerSet[playerId].gold += gold;
		
		if(Data.meshManage.meshIndex == playerId)							//选择玩家金币改变在UI显示的属性变化
		{
			Data.meshManage.PlayerGoldUpdate();
		}
		
		PlayersGoldSave(playerId);
	}
	
	public void PlayerDevoteData(int playerId, int devote){			//玩家威望
		
		if(playerSet[playerId].ctrlType != UnitSpace.CtrlType.player)
			return;
		
		
		playerSet[playerId].devote += devote;
		
		if(Data.meshManage.meshIndex == playerId)
		{
			Data.meshManage.PlayerDevoteUpdate();
		}
		
		PlayersDevoteSave(playerId);
	}
	
	public void PlayersGoldData(){
		
		for(int i = 0; i < playerSet.Length; i ++)
		{
			if(playerSet[i].ctrlType == UnitSpace.CtrlType.player)
			{
				string _key = gold+i;
				Data.screenInfo.AddScreenKey(_key);
				// A stored value wins. If no value is stored yet, the current value in playerSet
				// is written out, so the key exists from then on.
				if(Data.screenInfo.HasKey(_key))
				{
					playerSet[i].gold = PlayersGoldPick(_key);
				}
				else
				{
					PlayersGoldSave(i);
				}
				
				playerSet[i].devote = PlayersDevotePick(i);
			}
		}
			
	}
	
	void PlayersGoldSave(int playerId){
		
		Data.screenInfo.SetInt(gold + playerId.ToString(), playerSet[playerId].gold);		//保存玩家金币
	}
	
	int PlayersGoldPick(string key){
		return Data.screenInfo.GetInt(key);
	}
	
	
	void PlayersDevoteSave(int playerId){
		SaveGame.PlayerDevoteSave(playerId, playerSet[playerId].devote);
	}
	
	int PlayersDevotePick(int playerId){
		return SaveGame.PlayerDevoteGet(playerId);
	}
}
