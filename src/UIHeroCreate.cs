/*
 * Runs the scripted hero-creation sequence. Done builds a stage scene below the level, then Enter
 * claims a free save slot, spawns the local player and starts the first movie talks. The page
 * field is the shared step counter: TalkFinish, ChooseClick, EnterBlackStand, EnterBlackExit and
 * BackIsFinish read it and move it on (1 intro, 2 soul gathering, 3 career list, 4 major list, 5
 * soul core, 6 fade, 8–9 battlefield reveal, 10 save and finish). Career and major picks come back
 * through ChooseClick from UIHeroCreateOrder clicks. At page 10 the hero is saved, control passes
 * to the player and the stage is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnitSpace;
using System.Xml;
using System.Collections.Generic;

public class UIHeroCreate : MonoBehaviour {
	
	/// <summary>
	/// Panel that OpenCreateButton shows or hides; AssignSource reads its gold and create/text
	/// children.
	/// </summary>
	public Transform heroUI;			
	/// <summary>
	/// rectT holds the option slots; prefab is the slot template, and its width sets rectT's width.
	/// </summary>
	public RectTransform rectT, prefab;	
	public Image title;					//UI标题
	public Image gold;
	public Text titleT, create;	
	
	/// <summary>
	/// Starts empty, so the first ClearSelectGrid has nothing to remove.
	/// </summary>
	private GameObject[] slots = new GameObject[0];
	private int page = 0;				//当前操作
	private int cullingMask;
	private GameObject heroCreate;		//英雄创建舞台
	private Vector3 birthLoc;				//英雄出生点
	private Transform[] soulFloat;		//英灵形成粒子
	private Transform[] soulFire;		//英灵火粒子
	/// <summary>
	/// Kept so HeroCreateReady can put the particles back on each run.
	/// </summary>
	private Vector3[] floatLoc;			//起始位置
	private Vector3[] FireLoc;			//火灵魂元素起始位置
	/// <summary>
	/// Added at page 1 with the rebuilt player model, and used again at page 9 to bring the model
	/// parts back.
	/// </summary>
	private PartsBoneBomb modelBomb;
	/// <summary>
	/// Core data of the chosen hero, loaded on the career pick and written to the save in
	/// HeroCreateSave.
	/// </summary>
	private XmlNodeList heroCore;
	private string saveKey;
	private GameObject player;			//本地玩家
	private int heroId;					//英雄ID
	private int dataId;					//数据ID
	private int modelId;				//模型ID
	private int majorId;				//专业ID
	private int saveListId;				//存档中的位置
	private Career career;				//职业
	private static Dictionary<string, int> cf;	//固定常量字段
	
	/// <summary>
	/// 资源关系绑定
	/// </summary>
	public void AssignSource(){                
		title = transform.Find("title").GetComponent<Image>();
		titleT = transform.Find("title/text").GetComponent<Text>();
		gold = heroUI.Find("gold").GetComponent<Image>();
		create = heroUI.Find("create/text").GetComponent<Text>();
	}
	
	/// <summary>
	/// 对象创建完成
	/// </summary>
	public void Done(){
		OpenCreateButton(false);
		// Saved before Enter narrows the mask, so EnterBlackStand can restore the original layers.
		cullingMask = Camera.main.cullingMask;
		birthLoc = Data.levelScript.Find("birthLoc").position;
		heroCreate = (GameObject)Instantiate(Resources.Load("screen/heroCreate"));
		// The stage sits 300 units below the origin, and HeroCreateReady places the camera
		// relative to it.
		heroCreate.transform.position = new Vector3(0, -300, 0);
		heroCreate.transform.parent = Data.levelScript;
		soulFloat = new Transform[8];
		soulFire = new Transform[8];
		floatLoc = new Vector3[8];
		FireLoc = new Vector3[8];
		Transform fireT = heroCreate.transform.Find("fireSoul");
		// The stage needs SoulFloat0–7 and SoulFire0–7 under fireSoul; their start positions are
		// saved for later resets.
		for(int i = 0; i < 8; i ++){
			soulFloat[i] = fireT.Find("SoulFloat" + i.ToString());
			floatLoc[i] = soulFloat[i].position;
			soulFire[i] = fireT.Find("SoulFire" + i.ToString());
			FireLoc[i] = soulFire[i].position;
		}
		Enter(SaveGame.HeroListHasIndex());//创建英雄，检测英雄是否已满
	}
	
	/// <summary>
	/// 关闭或打开创建英雄按钮
	/// </summary>
	public void OpenCreateButton(bool info){
		// The button is touched only while the hero list has a free index; when the list is full,
		// the call leaves it as it is.
		if(SaveGame.HeroListHasIndex()){
			heroUI.gameObject.SetActive(info);
		}
	}
	
	/// <summary>
	/// 进入创建流程
	/// </summary>
	private void Enter(bool info){
		// With no free slot (info false), nothing starts and page stays 0.
		if(info){
			// The first empty index becomes both the save position and the key shown in the
			// player's name.
			int index = SaveGame.HeroListNullIndex();
			saveListId = index;
			saveKey = index.ToString();
			HeroCreateReady();
			string[] layers = new string[]{"Default"};
			// Every other layer stays hidden until EnterBlackStand restores the saved mask.
			Camera.main.cullingMask = Data.NamesToLayerInt(layers);
			page = 1;
			Data.meshManage.meshMovie.MovieBegin("create");
			// Talks 0 and 1 are spoken by unitType[0], each after 1 s; page 1 tells TalkFinish
			// what comes next.
			TalkInfo[] talks = new TalkInfo[2];
			talks[0] = new TalkInfo();
			talks[0].id = 0;
			talks[0].delay = 1f;
			talks[1] = new TalkInfo();
			talks[1].id = 1;
			talks[1].delay = 1f;
			Data.meshManage.meshMovie.MovieTalker(Data.unitType[0], gameObject, talks);
		}
	}

	/// <summary>
	/// 英雄创建准备
	/// </summary>
	private void HeroCreateReady(){
		foreach(Transform t in soulFloat){
			t.gameObject.SetActive(true);
			// The soul particles restart at speed 1, and UIHeroCreateSoul.BeginCollect later sets
			// the speed to 0.
			t.particleSystem.startSpeed = 1;
			t.particleSystem.Play();
		}
		foreach(Transform t in soulFire){
			t.localEulerAngles = new Vector3(270, 0, 0);
		}
		Data.cameraCtrl.enabled = false;
		// With camera control off, the camera sits at a fixed offset of (17, 31, -26) from the
		// stage, looking 65° down.
		Camera.main.transform.position = new Vector3(17, 31, -26) + heroCreate.transform.position;
		Camera.main.transform.eulerAngles = new Vector3(65, 0, 0);
		// Puts the soul particles back at the positions saved in Done.
		for(int i = 0; i < 8; i ++){
			soulFloat[i].position = floatLoc[i];
			soulFire[i].position = FireLoc[i];
		}
		// The new player becomes both the local and the controlled unit at once, standing at
		// birthLoc and turned 90° around y.
		player = (GameObject)Instantiate(Resources.Load("unit/本地玩家"), birthLoc, Quaternion.identity);
		player.name = "本地玩家(" + saveKey + ")";
		player.transform.parent = Data.ScreenBase.transform;
		player.transform.eulerAngles = new Vector3(0, 90, 0);
		Data.localPlayer = player;						
		Data.ctrlTarget = player;
		State state = player.GetComponent<State>();
		state.saveListId = saveListId;	
		// Where it was made is where it goes back to, as for every unit made (Unit.UnitCreate).
		state.birthLoc = birthLoc;
		state.returnLoc = birthLoc;
		// Starts from XML data; HeroCreateSave switches it to save data.
		state.unitData = UnitData.xml;
		state.triggerCtrl.gameObject.AddComponent<Start_LocalPlayer>();
		// Any hero controlled before is sent to the hero point of its own save index and handed to
		// the computer; PlayerTargetAtOnce moves control to the new hero only at page 10.
		if(Data.playerCtrl.Target){
			state = Data.playerCtrl.Target.GetComponent<State>();
			state.birthLoc = Data.heroPoints[state.saveListId];
			state.returnLoc = state.birthLoc;
			Unit.MoveToLocation(Data.playerCtrl.Target, Data.heroPoints[state.saveListId]);
			state.ctrlType = CtrlType.computer;
		}
	}
	
	/// <summary>
	/// 打开职业系统UI
	/// </summary>
	private void OpenCareerChooseUI(){
		titleT.text = Data.LoadUIText("heroCreate", "career");
		XmlNodeList nodeL = Data.LoadUITextNode("career");
		string[] infos = new string[4];
		Color[] colors = new Color[4];
		// The first four Career names fill the list in enum order, so option index i stands for
		// (Career)i, which ChooseClick relies on.
		string[] _career = System.Enum.GetNames(typeof(Career));
		bool[] useState = SaveGame.HeroCreateState();
		for(int i = 0; i < infos.Length; i ++){
			infos[i] = Data.LoadNodeInfo(nodeL, _career[i]);
			// Used careers show gray and free ones yellow; gray options can still be clicked, and
			// ChooseClick rejects them.
			if(useState[i]){
				colors[i] = Color.gray;
			}else{
				colors[i] = Color.yellow;
			}
		}
		CreateSelectGrid("career", infos, colors);
	}

	/// <summary>
	/// 打开专精系统UI
	/// </summary>
	private void OpenMajorChooseUI(){
		titleT.text = Data.LoadUIText("heroCreate", "major");
		XmlNodeList nodeL = Data.LoadUITextNode("major");
		string[] infos = new string[3];
		Color[] colors = new Color[3];
		// Each career offers three majors, and ChooseClick turns the same index back into a
		// majorId, so both switches must list them in the same order.
		switch(career){
		case Career.valiant:
			infos[0] = Data.LoadNodeInfo(nodeL, "force");
			colors[0] = Color.yellow;
			infos[1] = Data.LoadNodeInfo(nodeL, "agility");
			colors[1] = Color.yellow;
			infos[2] = Data.LoadNodeInfo(nodeL, "anger");
			colors[2] = Color.yellow;
			break;
		case Career.general:
			infos[0] = Data.LoadNodeInfo(nodeL, "command");
			colors[0] = Color.yellow;
			infos[1] = Data.LoadNodeInfo(nodeL, "force");
			colors[1] = Color.yellow;
			infos[2] = Data.LoadNodeInfo(nodeL, "intellect");
			colors[2] = Color.yellow;
			break;
		case Career.ideaMan:
			infos[0] = Data.LoadNodeInfo(nodeL, "intellect");
			colors[0] = Color.yellow;
			infos[1] = Data.LoadNodeInfo(nodeL, "command");
			colors[1] = Color.yellow;
			infos[2] = Data.LoadNodeInfo(nodeL, "strategy");
			colors[2] = Color.yellow;
			break;
		case Career.adviser:
			infos[0] = Data.LoadNodeInfo(nodeL, "politics");
			colors[0] = Color.yellow;
			infos[1] = Data.LoadNodeInfo(nodeL, "intellect");
			colors[1] = Color.yellow;
			infos[2] = Data.LoadNodeInfo(nodeL, "strategy");
			colors[2] = Color.yellow;
			break;
		}
		CreateSelectGrid("major", infos, colors);
	}
	
	/// <summary>
	/// 清空列表条
	/// </summary>
	private void ClearSelectGrid(){
		// Old slots are moved under one temporary object, so they leave rectT at once and are all
		// destroyed with it; slots already destroyed are skipped.
		GameObject delete = new GameObject("delete");
		foreach(GameObject slot in slots){
			if(slot){
				slot.transform.SetParent(delete.transform);
			}
		}
		Destroy(delete);
	}
	
	/// <summary>
	/// 创建列表条
	/// </summary>
	private void CreateSelectGrid(string order, string[] infos, Color[] colors){
		ClearSelectGrid();
		slots = new GameObject[infos.Length];
		// The container width fits the slots side by side; for example, a 200-wide prefab and 4
		// careers give 800.
		rectT.sizeDelta = new Vector2(prefab.sizeDelta.x * slots.Length, prefab.sizeDelta.y);
		for(int i = 0; i < slots.Length; i ++){
			slots[i] = (GameObject)Instantiate(prefab.gameObject);
			slots[i].SetActive(true);
			slots[i].transform.SetParent(rectT.transform);
			// Pushes each slot 2 units along z from where SetParent left it.
			slots[i].GetComponent<RectTransform>().anchoredPosition3D += Vector3.forward * 2;
			//初始化组建
			UIHeroCreateOrder grid = slots[i].GetComponent<UIHeroCreateOrder>();
			// ChooseClick reads index and order back when the slot is clicked.
			grid.index = i;
			grid.order = order;
			grid.OrderInfo(infos[i], colors[i]);
		}
	}
	
	/// <summary>
	/// 控制UI的开关状态
	/// </summary>
	private void TitleEnable(bool info){
		title.enabled = info;
		titleT.enabled = info;
	}
	/// <summary>
	/// 重塑英魂
	/// </summary>
	private void RemodelProtectSoul(){
		// Starts the gather effect on each soul object that has a UIHeroCreateSoul child; talk 2
		// is then spoken by unitType[1].
		foreach(Transform t in soulFloat){
			UIHeroCreateSoul uicc = t.GetComponentInChildren<UIHeroCreateSoul>();
			if(uicc){
				uicc.BeginCollect();
			}
		}
		TitleEnable(true);
		titleT.text = Data.LoadUIText("heroCreate", "protectSoul");
		TalkInfo[] talks = new TalkInfo[1];
		talks[0] = new TalkInfo();
		talks[0].id = 2;
		talks[0].delay = 1f;
		Data.meshManage.meshMovie.MovieTalker(Data.unitType[1], gameObject, talks);
	}
	
	/// <summary>
	/// 重塑核心
	/// </summary>
	private void RemodelSoulCore(){
		Transform fireT = heroCreate.transform.Find("fireSoul");
		UIHeroCreateCore uicc = fireT.GetComponent<UIHeroCreateCore>();
		// Enabling the core runs its OnEnable timer, which pulls the fire souls together over
		// about 3 s.
		uicc.enabled = true;
		TitleEnable(true);
		titleT.text = Data.LoadUIText("heroCreate", "soulCore");
		TalkInfo[] talks = new TalkInfo[1];
		talks[0] = new TalkInfo();
		talks[0].id = 3;
		talks[0].delay = 1f;
		Data.meshManage.meshMovie.MovieTalker(Data.unitType[0], gameObject, talks);
	}

	/// <summary>
	/// 准备进入战场
	/// </summary>
	private void ReadyToScreen(){
		TalkInfo[] talks = new TalkInfo[1];
		talks[0] = new TalkInfo();
		talks[0].id = 4;
		talks[0].delay = 1f;
		Data.meshManage.meshMovie.MovieTalker(Data.unitType[1], gameObject, talks);
	}
	
	/// <summary>
	/// 战场黑幕进入
	/// </summary>
	private void EnterBlackStand(){
		Data.ctrlTarget = player;
		// Starts unit AI, restores the layers hidden by Enter and points the camera at the new
		// hero.
		Data.ScreenBase.GetComponent<ScreenInfo>().LaunchUnitAI();
		Camera.main.cullingMask = cullingMask;
		Data.searchShow.SeachShowToTarget(player);
		Data.cameraCtrl.CameraToUnitAtOnce(Data.ctrlTarget);
		Data.cameraCtrl.LaunchCamera(true);
		heroCreate.transform.Find("fireSoul").particleSystem.Stop();
		page = 8;
	}
	
	private void EnterBlackExit(){
		TalkInfo[] talks = new TalkInfo[1];
		talks[0] = new TalkInfo();
		talks[0].id = 5;
		talks[0].delay = 1f;
		Data.meshManage.meshMovie.MovieTalker(Data.unitType[1], gameObject, talks);
		// At page 9, the end of talk 5 starts the model-back effect in TalkFinish.
		page = 9;
	}
	
	/// <summary>
	/// 更换模型
	/// </summary>
	private void BackIsFinish(){
		State state = player.GetComponent<State>();
		state.partsBone.ModelsBackAtOnce();
		GameObject sw = state.partsBone.gameObject;
		// Turning the bone object off and on makes Unity run OnDisable and OnEnable on its
		// components after the models are put back.
		sw.SetActive(false);
		sw.SetActive(true);
		TalkInfo[] talks = new TalkInfo[0];
		// Talk 6 always plays; while saving is not yet done, talk 7 follows with a 10 s delay.
		if(SaveGame.SavingDone()){
			talks = new TalkInfo[1];
			talks[0] = new TalkInfo();
			talks[0].id = 6;
			talks[0].delay = 1f;
		}else{
			talks = new TalkInfo[2];
			talks[0] = new TalkInfo();
			talks[0].id = 6;
			talks[0].delay = 1f;
			talks[1] = new TalkInfo();
			talks[1].id = 7;
			talks[1].delay = 10f;
		}
		Data.meshManage.meshMovie.MovieTalker(Data.unitType[0], gameObject, talks);
		page = 10;
	}
	
	private void TalkDelayFinish(){
		// Only pages 2 and 5 change the title when a talk delay ends.
		switch(page){
		case 2:
			titleT.text = Data.LoadUIText("heroCreate", "soulCore");
			break;
		case 5:
			titleT.text = Data.LoadUIText("heroCreate", "info5");
			break;
		}
	}
	
	private void TalkFinish(){
		State state = player.GetComponent<State>();
		// Pages 3, 7 and 8 have no case here, so a talk ending on them changes nothing.
		switch(page){
		case 1:
			page = 2;
			RemodelProtectSoul();
			// The player model is rebuilt before PartsBoneBomb takes hold of it.
			Unit.ScreenUnitBase(player);
			Unit.ResetHumanoidModelAtOnce(state, state.action, state.weaponBone);
			modelBomb = gameObject.AddComponent<PartsBoneBomb>();
			modelBomb.BaseData(player, gameObject, 24);
			break;
		case 2:
			page = 3;
			OpenCareerChooseUI();
			break;
		// At page 4 the major list is rebuilt, as ChooseClick already did on the career pick.
		case 4:
			OpenMajorChooseUI();
			break;
		case 5:
			TitleEnable(false);
			ReadyToScreen();
			page = 6;
			break;
		case 6:
			Data.meshManage.gradualAuto.Enter(gameObject);
			break;
		case 9:
			modelBomb.BombModelsBack(2.5f, 1 / 0.6f);
			page = 10;
			break;
		case 10:
			// The number of heroes already in use picks the cost; for example, with 2 in use,
			// heroDevote[2] is taken from the player's team.
			int count = SaveGame.HeroListUseCount();
			Unit.playerTeam.PlayerDevoteData(state.playerId, -Data.heroDevote.heroDevote[count]);
			HeroCreateSave(state);
			player.AddComponent<Action_LaunchAI>();
			string result = Data.LoadUIText("heroCreate", "finish");
			Data.meshManage.UITextInfo(result);
			Unit.ResetHumanoidModelAtOnce(state);
			state.ctrlType = CtrlType.player;
			Data.meshManage.meshMovie.MovieEnd();
			OpenCreateButton(true);
			Destroy(heroCreate);
			break;
		}
	}
	
	/// <summary>
	/// 存储英雄数据
	/// </summary>
	private void HeroCreateSave(State state){
		// Needs career, dataId, heroId, majorId and heroCore, all set by the career and major
		// clicks.
		SaveGame.HeroCreateSave(state, career, dataId, heroId, majorId);	//存储英魂
		string str_saveKey = state.saveListId.ToString();										//获取存档索引
		state.unitData = UnitData.save;															//改变该英雄数据库(读取存档)
		SaveGame.HeroGridReset(heroCore, str_saveKey);											//存储英雄组合数据
		SaveHero.LoadPlayerData(state, str_saveKey);											//存储英雄成长数据
		Data.playerCtrl.PlayerTargetAtOnce(player);												//本地控制器改变
		Data.OpenUIMesh(player);
		SaveMapUnit.SaveState(state);
	}
	
	/// <summary>
	/// 选项点击
	/// </summary>
	public void ChooseClick(UIHeroCreateOrder mono){
		switch(mono.order){
		case "career":{
			// The used state is read again at click time, so a gray option only shows the careerNo
			// message with that career's name.
			bool[] using_state = SaveGame.HeroCreateState();
			if(!using_state[mono.index]){
				page = 4;
				// For example, the second option (index 1) gives dataId 1001 and career (Career)1.
				dataId = 1000 + mono.index;											//获取数据ID
				career = (Career)mono.index;										//获取职业
				heroId = SaveGame.HeroCreateGet(career);							//获取英雄ID
				modelId = SaveHero.LoadHeroModel(heroId);
				State state = player.GetComponent<State>();
				state.partsModel = Data.LoadPartsBoneDataXml(modelId);				//获取模型ID
				heroCore = Data.LoadHeroCore(heroId.ToString());					//获取基础的进阶
				OpenMajorChooseUI();
			}else{
				string str = Data.LoadUIText("heroCreate", "careerNo");
				str = string.Format(str, Data.LoadUIText("career", ((Career)mono.index).ToString()));
				Data.meshManage.UITextInfo(str);
			}
			break;}
		case "major":{
			page = 5;
			// The list is removed before RemodelSoulCore shows the soul-core title.
			ClearSelectGrid();
			RemodelSoulCore();
			// Each major key maps to one id in every career: force 0, agility 1, anger 2, command
			// 3, intellect 4, politics 5, strategy 6. For example, general's third option,
			// intellect, gives 4.
			switch(career){
			case Career.valiant:{
				switch(mono.index){
				case 0:majorId = 0;break;
				case 1:majorId = 1;break;
				case 2:majorId = 2;break;
				}break;}
			case Career.general:{
				switch(mono.index){
				case 0:majorId = 3;break;
				case 1:majorId = 0;break;
				case 2:majorId = 4;break;
				}break;}
			case Career.ideaMan:{
				switch(mono.index){
				case 0:majorId = 4;break;
				case 1:majorId = 3;break;
				case 2:majorId = 6;break;
				}break;}
			case Career.adviser:{
				switch(mono.index){
				case 0:majorId = 5;break;
				case 1:majorId = 4;break;
				case 2:majorId = 6;break;
				}break;}
			}
			break;}
		}
	}
}
