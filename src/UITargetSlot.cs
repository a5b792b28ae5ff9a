/*
 * Fills a target info panel from Data.meshManage.meshState: health and energy bars, combat stats,
 * experience, name and level, and for friendly targets a revive row plus the player's gold and
 * devote. OpenTargetUI runs the full setup once a target is chosen. The separate update methods
 * refresh single parts later, and several of them pass the same state on to meshSeco.meshRole.
 * UITargetState and UITargetXP are short-lived components that wait five frames and then, unless
 * IsStop was called, run one state or experience refresh on Data.meshManage.targetSlot before
 * removing themselves.
 */
using UnityEngine;
using System.Collections;
using UnitSpace;

public class UITargetSlot : MonoBehaviour
{
	//UI Element
	public GameObject selectUI;
	public GameObject prefab;

	public UnityEngine.UI.Image icon;

	public UnityEngine.UI.Text atk;
	public UnityEngine.UI.Text atkSpd;
	public UnityEngine.UI.Text defend;
	public UnityEngine.UI.Text movSpd;

	public UnityEngine.UI.Image hpstate;
	public UnityEngine.UI.Image amstate;
	public UnityEngine.UI.Text hptext;
	public UnityEngine.UI.Text amtext;
	public UnityEngine.UI.Text hprestore;
	public UnityEngine.UI.Text amrestore;

	public UnityEngine.UI.Image xpbar;
	public UnityEngine.UI.Image xpstate;
	public UnityEngine.UI.Text unitName;
	public UnityEngine.UI.Text unitLevel;

	public Transform shop;
	public UnityEngine.UI.Text gold;
	public UnityEngine.UI.Text devote;

	/// <summary>
	/// Revive icons, one per Action_Relive.maxTime, created together with reliveGroup;
	/// TargetReliveBase compares their count with maxTime to decide whether to rebuild.
	/// </summary>
	UnityEngine.UI.Image[] images;



	private int goldData;
	private int reliveTime;
	private int levelData;
	private State select;


	//Camera
	private GameObject headCam;
	private GameObject headRot;
	/// <summary>
	/// Layout object under shop that holds the revive icons; it is null until TargetReliveBase
	/// builds it.
	/// </summary>
	private GameObject reliveGroup;





	//UI
#region //ĎÔĘūĹ¯łöĢḞÃæ
	public void OpenTargetUI(bool info)
	{
		Data.meshManage.meshState.UITargeStateUpdate();
		TargetStateBase();
		TargetXPBase();
		TargetUnitBase();
		// PropertyBase flags every property, so this first fill writes all the stat labels.
		UpdataTargetFight(PropertyBase());
		OpenHeadCamera();

		// The revive row, gold and devote are shown only for friendly targets; any other relation
		// removes the revive row and hides the shop.
		if(Data.meshManage.relaType == RelaType.friend)
		{
			// TargetReliveBase must run first, because TargetReliveUpdate returns at once while
			// reliveGroup is missing.
			TargetReliveBase();
			TargetReliveUpdate(Data.meshManage.meshTarget);
			PlayerGoldUpdate();
			PlayerDevoteUpdate();
			shop.gameObject.SetActive(true);
		}
		else
		{
			if(reliveGroup)
				Destroy(reliveGroup);
			shop.gameObject.SetActive(false);
		}

		Vector3[] corner = new Vector3[4]; 
		icon.rectTransform.GetWorldCorners(corner);
	}

	public void ShopChildEnable(bool info)
	{
		// Toggles every direct child of shop, which includes reliveGroup once it exists.
		foreach(Transform t in shop)
		{
			t.gameObject.SetActive(info);
		}
	}
#endregion

#region //ĎÔĘūĻØÁÎĢḞÃæĎņĄŋ
	/// <summary>
	/// Binds the public UI fields by looking up fixed child paths under this object. Each named
	/// child must exist, since Find returns null for a missing one and the chained call then
	/// throws. The selection marker is hidden at the end.
	/// </summary>
	public void AssignSource()
	{
		Transform head = transform.Find("head");
		icon = head.Find("icon").GetComponent<UnityEngine.UI.Image>();

		Transform fight = transform.Find("fight");
		atk = fight.Find("atk").GetComponent<UnityEngine.UI.Text>();
		atkSpd = fight.Find("atkSpd").GetComponent<UnityEngine.UI.Text>();
		defend = fight.Find("defend").GetComponent<UnityEngine.UI.Text>();
		movSpd = fight.Find("movSpd").GetComponent<UnityEngine.UI.Text>();

		Transform state = transform.Find("state");
		hprestore = state.Find("hprestore").GetComponent<UnityEngine.UI.Text>();
		amrestore = state.Find("amrestore").GetComponent<UnityEngine.UI.Text>();
		hpstate = state.Find("hpstate").GetComponent<UnityEngine.UI.Image>();
		amstate = state.Find("amstate").GetComponent<UnityEngine.UI.Image>();
		hptext = state.Find("hptext").GetComponent<UnityEngine.UI.Text>();
		amtext = state.Find("amtext").GetComponent<UnityEngine.UI.Text>();

		Transform xp = transform.Find("heroxp");
		xpbar = xp.GetComponent<UnityEngine.UI.Image>();
		xpstate = xp.Find("xpstate").GetComponent<UnityEngine.UI.Image>();

		Transform unit = transform.Find("unit");
		unitName = unit.Find("name").GetComponent<UnityEngine.UI.Text>();
		unitLevel = unit.Find("level").GetComponent<UnityEngine.UI.Text>();

		shop = transform.Find("shop");
		gold = shop.Find("gold/text").GetComponent<UnityEngine.UI.Text>();
		devote = shop.Find("devote/text").GetComponent<UnityEngine.UI.Text>();

		selectUI = transform.Find("select").gameObject;
		selectUI.SetActive(false);
	}


	/// <summary>
	/// Replaces the portrait model: destroys the previous instance, instantiates prefab under
	/// Data.levelBase, and dresses the PartsBone found in its children according to the target's
	/// model type.
	/// </summary>
	void OpenHeadCamera()
	{
		Destroy(headCam);

		headCam = (GameObject)Instantiate(prefab);
		headCam.name = "head";
		headCam.transform.parent = Data.levelBase;
		headCam.SetActive(true);

		PartsBone roleParts = headCam.GetComponentInChildren<PartsBone>();

		// humanoid fills the parts rig with the target's part models and the boxing controller;
		// generic places the named prefab model and uses its own PartsBone and Animator; unaction
		// leaves the instance as it is.
		switch(Data.meshManage.meshState.modelType)
		{
		case ModelType.humanoid:
			roleParts.parts = new Transform[Data.meshManage.meshState.partsModel.Length];
			roleParts.partPoints = new PartPoint[Data.meshManage.meshState.partsModel.Length];
			
			Unit.MoviePartsModel(roleParts, Data.meshManage.meshState.partsModel);
			

			Animator roleAni = roleParts.GetComponent<Animator>();
			roleAni.runtimeAnimatorController = Resources.Load("unitCtrl/boxing") as RuntimeAnimatorController;
			roleAni.enabled = true;
			UnitOrder.OrderAnimatorPlay(roleAni, "stand", 1.0f);

			headRot = roleAni.gameObject;
			break;
		case ModelType.generic:
			headRot = Unit.MoviePrefabModel(roleParts.transform, Data.meshManage.meshState.modelName);

			// roleParts now refers to the placed model's PartsBone, so generType below is read
			// from that model rather than from the prefab.
			roleParts = headRot.GetComponent<PartsBone>();
			
			Animator roleAni2 = headRot.GetComponent<Animator>();
			roleAni2.enabled = true;
			UnitOrder.OrderAnimatorPlay(roleAni2, "stand", 1.0f);
			
			switch(roleParts.generType)
			{
			case GenerType.fix:
				
				break;
			case GenerType.human:
				// Only the human generType swaps in the boxing controller; fix and puppet leave
				// the model's controller untouched.
				roleAni2.runtimeAnimatorController = Resources.Load("unitCtrl/boxing") as RuntimeAnimatorController;
				break;
			case GenerType.puppet:
				
				break;
			}
			break;
		case ModelType.unaction:
			break;
		}
	}

	void CloseRoleCamera()
	{
		headCam.SetActive(false);
	}

	
	/// <summary>
	/// Picks the energy bar sprite from consumeType; any type other than AP or MP leaves the sprite
	/// unchanged.
	/// </summary>
	void TargetStateBase()
	{
		switch(Data.meshManage.meshState.consumeType)
		{
		case ConsumeType.AP:
			amstate.sprite = (Sprite) Resources.Load("meshUI/apstate",typeof(Sprite));
			break;
		case ConsumeType.MP:
			amstate.sprite = (Sprite) Resources.Load("meshUI/mpstate",typeof(Sprite));
			break;
		}
	}

	public void TargetStateUpdata()
	{

		// The fill is HP divided by its base-plus-magic maximum: HP 50 with HPBase 80 and HPMagic
		// 20 gives 0.5 and the text 50/100, with both numbers floored.
		hpstate.fillAmount = Data.meshManage.meshState.HP/(Data.meshManage.meshState.HPBase+Data.meshManage.meshState.HPMagic);
		//¸üĐÂÎÄ×Ö
		hptext.text = Mathf.FloorToInt(Data.meshManage.meshState.HP).ToString()+"/"+Mathf.FloorToInt(Data.meshManage.meshState.HPBase+Data.meshManage.meshState.HPMagic).ToString();


		switch(Data.meshManage.meshState.consumeType)
		{
		case ConsumeType.AP:
			// AP and MP divide only when their maximum is non-zero; otherwise the bar empties and
			// the text is blanked.
			if(Data.meshManage.meshState.APBase+Data.meshManage.meshState.APMagic!=0)
			{
				amstate.fillAmount = Data.meshManage.meshState.AP/(Data.meshManage.meshState.APBase+Data.meshManage.meshState.APMagic);
				amtext.text = Mathf.FloorToInt(Data.meshManage.meshState.AP).ToString()+"/" + Mathf.FloorToInt(Data.meshManage.meshState.APBase+Data.meshManage.meshState.APMagic).ToString();
			}
			else
			{
				amstate.fillAmount = 0;
				amtext.text = string.Empty;
			}

			break;
		case ConsumeType.MP:
			if(Data.meshManage.meshState.MPBase+Data.meshManage.meshState.MPMagic!=0)
			{
				amstate.fillAmount = Data.meshManage.meshState.MP/(Data.meshManage.meshState.MPBase+Data.meshManage.meshState.MPMagic);
				amtext.text = Mathf.FloorToInt(Data.meshManage.meshState.MP).ToString()+"/" + Mathf.FloorToInt(Data.meshManage.meshState.MPBase+Data.meshManage.meshState.MPMagic).ToString();
			}
			else
			{
				amstate.fillAmount = 0;
				amtext.text = string.Empty;
			}

			break;
		}

		Data.meshManage.meshSeco.meshRole.UpdataTargetState(Data.meshManage.meshState);
	}

	/// <summary>
	/// datas is indexed by PropertyType value, and only entries equal to 1 are redrawn, so the cast
	/// from i requires the enum values to run from zero without gaps. Each stat label turns white,
	/// green or red as its Magic modifier is zero, positive or negative. The same flags are then
	/// passed to meshRole.
	/// </summary>
	public void UpdataTargetFight(int[] datas)
	{
		for(int i=0;i<datas.Length;i++)
		{
			if(datas[i]==1)
			{
				switch((PropertyType)i)
				{
				case PropertyType.atk:
					// The shown attack adds the average dice roll: atk 10 with diceNum 2 and
					// diceSides 6 gives 10 + 2*7/2 = 17, then floored.
					atk.text = (Mathf.FloorToInt(Data.meshManage.meshState.atk+Data.meshManage.meshState.diceNum*(1+Data.meshManage.meshState.diceSides)/2)).ToString();
					
					if(Data.meshManage.meshState.atkMagic==0)
					{
						atk.color = Color.white;
					}
					else if(Data.meshManage.meshState.atkMagic>0)
					{
						atk.color = Color.green;
					}
					else if(Data.meshManage.meshState.atkMagic<0)
					{
						atk.color = Color.red;
					}

					break;
				case PropertyType.def:
					defend.text = (Mathf.FloorToInt(Data.meshManage.meshState.def)).ToString();
					
					if(Data.meshManage.meshState.defMagic==0)
					{
						defend.color = Color.white;
					}
					else if(Data.meshManage.meshState.defMagic>0)
					{
						defend.color = Color.green;
					}
					else if(Data.meshManage.meshState.defMagic<0)
					{
						defend.color = Color.red;
					}

					break;
				case PropertyType.atkSpd:
					atkSpd.text = (Mathf.FloorToInt(Data.meshManage.meshState.atkSpdSize)).ToString();
					
					if(Data.meshManage.meshState.atkSpdMagic==0)
					{
						atkSpd.color = Color.white;
					}
					else if(Data.meshManage.meshState.atkSpdMagic>0)
					{
						atkSpd.color = Color.green;
					}
					else if(Data.meshManage.meshState.atkSpdMagic<0)
					{
						atkSpd.color = Color.red;
					}

					break;
				case PropertyType.movSpd:
					movSpd.text = (Mathf.FloorToInt(Data.meshManage.meshState.movSpd)).ToString();
					
					if(Data.meshManage.meshState.movSpdMagic==0)
					{
						movSpd.color = Color.white;
					}
					else if(Data.meshManage.meshState.movSpdMagic>0)
					{
						movSpd.color = Color.green;
					}
					else if(Data.meshManage.meshState.movSpdMagic<0)
					{
						movSpd.color = Color.red;
					}

					break;
				case PropertyType.HPRestore:
					// A zero restore rate blanks the label, and positive rates get a plus sign, so
					// 3.7 shows as +3 while -2.5 floors to -3.
					if(Data.meshManage.meshState.HPRestore!=0)
					{
						if(Data.meshManage.meshState.HPRestore>0)
						{
							hprestore.text = "+"+(Mathf.FloorToInt(Data.meshManage.meshState.HPRestore)).ToString();
						}
						else
						{
							hprestore.text = (Mathf.FloorToInt(Data.meshManage.meshState.HPRestore)).ToString();
						}
						
						if(Data.meshManage.meshState.HPRestoreMagic==0)
						{
							hprestore.color = Color.white;
						}
						else if(Data.meshManage.meshState.HPRestoreMagic>0)
						{
							hprestore.color = Color.green;
						}
						else if(Data.meshManage.meshState.HPRestoreMagic<0)
						{
							hprestore.color = Color.red;
						}
					}
					else
					{
						hprestore.text = string.Empty;
					}
					break;
				case PropertyType.MPRestore:
					// MP and AP restore share the amrestore label, so each case writes only when
					// consumeType matches its own kind; a mismatched entry leaves the label
					// untouched.
					if(Data.meshManage.meshState.consumeType == ConsumeType.MP)
					{
						if(Data.meshManage.meshState.MPRestore!=0)
						{
							if(Data.meshManage.meshState.MPRestore>0)
							{
								amrestore.text = "+"+(Mathf.FloorToInt(Data.meshManage.meshState.MPRestore)).ToString();
							}
							else
							{
								amrestore.text = (Mathf.FloorToInt(Data.meshManage.meshState.MPRestore)).ToString();
							}
							
							if(Data.meshManage.meshState.MPRestoreMagic==0)
							{
								amrestore.color = Color.white;
							}
							else if(Data.meshManage.meshState.MPRestoreMagic>0)
							{
								amrestore.color = Color.green;
							}
							else if(Data.meshManage.meshState.MPRestoreMagic<0)
							{
								amrestore.color = Color.red;
							}
						}
						else
						{
							amrestore.text = string.Empty;
						}
					}

					break;
				case PropertyType.APRestore:
					if(Data.meshManage.meshState.consumeType == ConsumeType.AP)
					{
						if(Data.meshManage.meshState.APRestore!=0)
						{
							if(Data.meshManage.meshState.APRestore>0)
							{
								amrestore.text = "+"+(Mathf.FloorToInt(Data.meshManage.meshState.APRestore)).ToString();
							}
							else
							{
								amrestore.text = (Mathf.FloorToInt(Data.meshManage.meshState.APRestore)).ToString();
							}
							
							if(Data.meshManage.meshState.APRestoreMagic==0)
							{
								amrestore.color = Color.white;
							}
							else if(Data.meshManage.meshState.APRestoreMagic>0)
							{
								amrestore.color = Color.green;
							}
							else if(Data.meshManage.meshState.APRestoreMagic<0)
							{
								amrestore.color = Color.red;
							}
						}
						else
						{
							amrestore.text = string.Empty;
						}
					}

					break;
				}
			}
		}

		Data.meshManage.meshSeco.meshRole.UpdataTargetFight(Data.meshManage.meshState,datas);
	}
#endregion

#region //UIłőĘĽ»ŻÉčÖĂ
	/// <summary>
	/// Returns one flag set to 1 for each PropertyType name, so a fight update given this array
	/// refreshes every stat.
	/// </summary>
	private int[] PropertyBase()
	{
		string[] pros = System.Enum.GetNames(typeof(PropertyType));

		int[] datas = new int[pros.Length];

		for(int i=0;i<datas.Length;i++)
		{
			datas[i] = 1;
		}


		return datas;
	}

	/// <summary>
	/// Hides the experience bar when the target has no soulCore; otherwise registers this slot on
	/// the soulCore and fills the bar.
	/// </summary>
	void TargetXPBase()
	{
		if(Data.meshManage.meshState.soulCore == null)
		{
			xpstate.enabled = false;
		}
		else
		{
			xpstate.enabled = true;
			Data.meshManage.meshState.soulCore.targetSlot = this;
			// Multiplying by 1.00f makes the division float, so XP 30 over xpBase 120 fills 0.25
			// even when both values are integers.
			xpstate.fillAmount = Data.meshManage.meshState.soulCore.XP*1.00f/Data.meshManage.meshState.soulCore.xpBase;
		}
	}

	/// <summary>
	/// Unlike TargetXPBase, this does not change the bar's visibility; without a soulCore the fill
	/// is only set to zero.
	/// </summary>
	public void TargetXPUpdate()
	{
		if(Data.meshManage.meshState.soulCore)
		{
			xpstate.fillAmount = Data.meshManage.meshState.soulCore.XP*1.00f/Data.meshManage.meshState.soulCore.xpBase;
			Data.meshManage.meshSeco.meshRole.UpdateTargetXP(Data.meshManage.meshState);
		}
		else
		{
			xpstate.fillAmount = 0;
		}
	}

	public void TargetUnitBase()
	{
		unitName.text = Data.meshManage.meshState.unitName;
		unitLevel.text = Data.meshManage.meshState.level.ToString();
	}

	public void TargetLevelUpdate()
	{
		unitLevel.text = Data.meshManage.meshState.level.ToString();
	}

	public void TargetReliveBase()
	{
		// The revive row is built once per reliveGroup and reused while its icon count matches
		// maxTime. It is destroyed when the target lacks Action_Relive or is not friendly.
		Action_Relive actionRelive = Data.meshManage.meshState.GetComponent<Action_Relive>();

		if(actionRelive)
		{
			actionRelive.infoShow = this;

			// A row built for a different maxTime is discarded, so the icons are rebuilt to match
			// the current count.
			if(reliveGroup != null && images.Length != actionRelive.maxTime)
			{
				Destroy(reliveGroup);
				reliveGroup = null;
			}

			if(reliveGroup == null)
			{
				reliveGroup = new GameObject("reliveGroup");
				reliveGroup.transform.parent = shop;
				UnityEngine.UI.HorizontalLayoutGroup groupT = reliveGroup.AddComponent<UnityEngine.UI.HorizontalLayoutGroup>();

				RectTransform reliveFT = reliveGroup.GetComponent<RectTransform>();
				reliveFT.anchorMax = reliveFT.anchorMin = new Vector2(0,1);
				(groupT as UnityEngine.UI.HorizontalOrVerticalLayoutGroup).spacing = 10;

				reliveFT.anchoredPosition3D = new Vector3(128 + 192 + 5,- 24,0); 
				// The width fits maxTime icons of 24 with spacing between them: maxTime 3 gives
				// 3*24 + 2*10 = 92, and the height is 24.
				reliveFT.sizeDelta = new Vector2(actionRelive.maxTime* 24 + ((actionRelive.maxTime-1))*(groupT as UnityEngine.UI.HorizontalOrVerticalLayoutGroup).spacing ,24);

				images= new UnityEngine.UI.Image[actionRelive.maxTime];

				for(int i=0;i<actionRelive.maxTime;i++)
				{
					GameObject g = new GameObject("info"+i);
					g.transform.parent = groupT.transform;
					
					g.layer = 5;
					images[i] = g.AddComponent<UnityEngine.UI.Image>();
					// New icons start with the Data.nullInfo sprite until TargetReliveUpdate marks
					// them.
					images[i].sprite = Data.nullInfo;
					images[i].rectTransform.anchoredPosition3D += Vector3.forward*2;
				}
			}
		}
		else
		{
			Destroy(reliveGroup);
		}
	}

	/// <summary>
	/// Marks revive icons for unit: icons below actionRelive.time get reliveon and the rest get
	/// reliveno, so maxTime 3 with time 2 lights the first two. A unit that is no longer the
	/// current target is detached from this panel instead.
	/// </summary>
	public void TargetReliveUpdate(GameObject unit)
	{
		if(!reliveGroup)
			return;

		Action_Relive actionRelive = unit.GetComponent<Action_Relive>();

		if(actionRelive)
		{
			if(unit != Data.meshManage.meshTarget)
			{
				actionRelive.infoShow = null;
				return;
			}

			Sprite on = Resources.Load("meshUI/reliveon",typeof(Sprite)) as Sprite;
			Sprite no = Resources.Load("meshUI/reliveno",typeof(Sprite)) as Sprite;

			for(int j=0;j<actionRelive.maxTime;j++)
			{
				if(actionRelive.time > j)
				{
					images[j].sprite = on;
				}
				else
				{
					images[j].sprite = no;
				}
			}
		}
		else
		{
			// Without Action_Relive, every icon is reset to Data.nullInfo.
			for(int i=0;i<images.Length;i++)
			{
				images[i].sprite = Data.nullInfo;
			}
		}
	}

	/// <summary>
	/// Gold and devote come from the playerSet entry at meshIndex, and the gold change is also
	/// pushed to meshShop.
	/// </summary>
	public void PlayerGoldUpdate()
	{
		gold.text = Unit.playerTeam.playerSet[Data.meshManage.meshIndex].gold.ToString();
		Data.meshManage.meshShop.UpdatePlayerGolds();
	}

	public void PlayerDevoteUpdate()
	{
		devote.text = Unit.playerTeam.playerSet[Data.meshManage.meshIndex].devote.ToString();
	}
#endregion

#region //UIÔÚÍŐŔűµçĎÂ ŃˇÖĐÄżąęµÄĐ§ąű
	/// <summary>
	/// The parameterless overload clears the stored selection by passing null.
	/// </summary>
	public void SelectTargetOpen()
	{
		SelectTargetOpen(null);
	}
	
	public void SelectTargetOpen(State targetState)
	{
		select = targetState;
	}
#endregion
}


public class UITargetState : MonoBehaviour 
{
	private bool isStop;

	/// <summary>
	/// Five null yields delay the refresh by five frames.
	/// </summary>
	void Start () 
	{
		StartCoroutine(WaitFromFrame(5));
	}

	/// <summary>
	/// Calling this before the wait ends cancels the pending refresh, but the component is still
	/// removed.
	/// </summary>
	public void IsStop()
	{
		isStop = true;
	}

	private IEnumerator WaitFromFrame (int frame = 0)
	{
		for (int i = 0; i < frame; i++){
			yield return null; // wait until next frame, then continue execution from here (loop continues)
		}

		//ČçąűµÚÎĺÖˇČÔÔÚ Ďě˛ąŇ»´Î

		if(!isStop)
			Data.meshManage.targetSlot.TargetStateUpdata();

		// Destroy(this) removes only this component and leaves its GameObject in place.
		Destroy(this);
	}
}

/// <summary>
/// Uses the same five-frame delay and IsStop cancel as UITargetState, but the refresh it runs is
/// TargetXPUpdate.
/// </summary>
public class UITargetXP : MonoBehaviour 
{
	private bool isStop;

	void Start () 
	{
		StartCoroutine(WaitFromFrame(5));
	}
	
	public void IsStop()
	{
		isStop = true;
	}
	
	private IEnumerator WaitFromFrame (int frame = 0)
	{
		for (int i = 0; i < frame; i++){
			yield return null; // wait until next frame, then continue execution from here (loop continues)
		}
		
		//ČçąűµÚÎĺÖˇČÔÔÚ Ďě˛ąŇ»´Î
		
		if(!isStop)
			Data.meshManage.targetSlot.TargetXPUpdate();
		
		Destroy(this);
	}
}
