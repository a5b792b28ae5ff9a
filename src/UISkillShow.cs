/*
 * A single skill cell in the UI: it shows one SkillInfo as an icon, a cooldown overlay, three
 * corner texts, a hotkey and, for soul skills, a row of level pips, and it turns pointer input
 * into casting, level-ups or item moves. AssignSource must run first, because it binds the child
 * images and texts by name and finds the parent UISkillSlot. Assigning the SkillInfo property then
 * refreshes or clears the whole display. Shared state sits on Data.meshManage: OpenDescribe marks
 * this cell as the drag source, and OnDrag and OnDrop read and clear that mark.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnitSpace;

public class UISkillShow : MonoBehaviour , IPointerUpHandler, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IDragHandler
{
	/// <summary>
	/// Slot number of this cell; it is written to selectForm and passed to MoveItemToSlot when an
	/// item is dropped here.
	/// </summary>
	public int index;

	/// <summary>
	/// The slot's own type; the SkillInfo setter and OnDrop switch on this, while pointer-up and
	/// drag switch on the held skill's type.
	/// </summary>
	public SkillType skillType;

	public Image label;
	public Image icon;
	public Image cool;
	public Image enter;

	public Text time;
	public Text upleft;
	public Text upright;
	public Text downleft;
	public Text hotkey;
	
	public UISkillSlot slot;

	public SkillInfo skillInfo;

	/// <summary>
	/// True while this cell has the description panel open; OpenDescribe only changes this after
	/// its guard, so it is never true for an empty cell.
	/// </summary>
	private bool isDescribe;
	private GameObject group;
	private Image[] images;

	/// <summary>
	/// Pip count of the row last built by SkillInfoImage (maxParms + 1); the row is rebuilt only
	/// when this differs.
	/// </summary>
	private int lastLevel;
	private HorizontalLayoutGroup levelGroup;

	#region IPointer
	/// <summary>
	/// An empty cell ignores presses; otherwise it starts the UISkillTime on this same object and
	/// registers this cell as the pressed one.
	/// </summary>
	public void OnPointerDown (PointerEventData eventData)
	{
		if (!skillInfo)
			return;

		UISkillTime skillTime = GetComponent<UISkillTime> ();
		skillTime.SkillTimePlay ();
		
		Data.meshManage.skillShow = this;
	}

	/// <summary>
	/// Closing an open description takes priority over casting, so a release that ends a
	/// description never casts.
	/// </summary>
	public void OnPointerUp (PointerEventData eventData)
	{
		// 有describe就關掉，並停止描述
		if (isDescribe) {
			OpenDescribe (false);
			// 非soul類的skill有選取畫面
			switch (skillInfo.skillType) {
				case SkillType.item:
					Data.meshManage.select.OpenSelect (null);
					break;
				case SkillType.weapon:
					Data.meshManage.select.OpenSelect (null);
					break;
			}
		} else if (eventData.pointerCurrentRaycast.isValid) {
			//mesh user拿來給多角色用, 判斷是不是放開紐時, 也在同一個UI上
			if (skillInfo && skillInfo.owner == Data.ctrlTarget &&
			    Data.meshManage.IsSame (eventData.pointerCurrentRaycast.gameObject.transform.parent.gameObject)) {
	
				// Reached only when the skill belongs to the controlled unit and the release lands
				// on the same UI group, checked through the parent of the raycast hit.
				State state = skillInfo.owner.GetComponent<State> ();
				switch (skillInfo.skillType) {
					case SkillType.soul :
					//是start → skill 使用技能
					if (!Data.meshManage.isLevelUp) {
						if (skillInfo) {
							state.monoCtrl.Spell (skillInfo);
						}
					//是levelup →判斷是否可以升級
					} else {
						// Anything other than "success" is a message key shown in yellow over the
						// owner.
						string msg = LevelUpConditon (state);
						if (msg == "success") {
							SkillLevelUp (state);
						} else {
							Data.meshManage.UITextInfo (skillInfo.owner, "coreUI", msg, Color.yellow);
						}
					}
					break;
					// 此類型跟 pool類似, 都只是使用技能
					case SkillType.item :
						state.monoCtrl.Spell (skillInfo);
						break;
					case SkillType.weapon :
						state.monoCtrl.Spell (skillInfo);
						break;
					case SkillType.pool:
						state.monoCtrl.Spell (skillInfo);
						break;
				}
			}
		}

		// The timer stops on every release, on both branches.
		UISkillTime skillTime = GetComponent<UISkillTime> ();
		skillTime.SkillTimeStop ();
	}

	public void OnPointerEnter (PointerEventData eventData)
	{
		if (enter)
			enter.enabled = true;
	}

	public void OnPointerExit (PointerEventData eventData)
	{
		if (enter)
			enter.enabled = false;
		if (isDescribe)
			OpenDescribe (false);
	}

	/// <summary>
	/// Dragging only has an effect while a selection is marked. Example: pointer (900,300) on a
	/// 1600-wide screen gives pos (100,300); with a 64x64 rect the image lands at (132,364).
	/// </summary>
	public void OnDrag (PointerEventData eventData)
	{
		if (!Data.meshManage.skillSelect)
			return;

		switch (skillInfo.skillType) {
			case SkillType.item :
				// 管理檢查消耗品
				Vector2 pos = new Vector2 (eventData.position.x - Screen.width / 2, eventData.position.y);
				// Items move the slot's image, while weapons move the shared select image.
				RectTransform rect = slot.image.GetComponent<RectTransform> ();
				rect.anchoredPosition = pos + new Vector2 (rect.sizeDelta.x / 2, rect.sizeDelta.y);

				break;
			case SkillType.weapon :				 
				// 管理檢查武器
				pos = new Vector2 (eventData.position.x - Screen.width / 2, eventData.position.y);
				rect = Data.meshManage.select.GetComponent<RectTransform> ();
				rect.anchoredPosition = pos + new Vector2 (rect.sizeDelta.x / 2, rect.sizeDelta.y);
				break;
		}
	}
	
	/// <summary>
	/// Runs on the target cell. Only an item dropped on an item slot moves; every other drop just
	/// closes the selection and clears the mark.
	/// </summary>
	public void OnDrop (PointerEventData eventData)
	{
		if  (!Data.meshManage.skillSelect)
			return;

		switch (skillType) {
			case SkillType.item :
				if (Data.meshManage.skillSelect.skillType == SkillType.item) {
					Data.meshManage.MoveItemToSlot (index);
				}
				break;
			case SkillType.weapon :
				break;
		}
		Data.meshManage.select.OpenSelect (null);
		Data.meshManage.skillSelect = null;
	}
	#endregion

	public void EnterClose ()
	{
		enter.enabled = false;
	}

	/// <summary>
	/// Opening shows the description. For item and weapon skills it also marks this cell as the
	/// drag source and places the select image over it, using the same offset math as OnDrag.
	/// </summary>
	public void OpenDescribe (bool info)
	{
		// check the same info or event is null
		// 沒有skillInfo不用做事
		if (info == isDescribe || !skillInfo)
			return;

		isDescribe = info;
		if (info) {
			Data.meshManage.describe.OpenDescribe (skillInfo);
			switch (skillInfo.skillType) {
				case SkillType.item :
					// mark change 
					Data.meshManage.skillSelect = skillInfo;
					// 標誌槽號
					Data.meshManage.selectForm = index;
					Data.meshManage.select.OpenSelect (icon.sprite);

					RectTransform rect1 = GetComponent<RectTransform> ();
					// Uses this cell's world position, shifted left by half the screen width.
					Vector2 pos = new Vector2 (rect1.position.x - Screen.width / 2, rect1.position.y);
					rect1 = Data.meshManage.select.GetComponent<RectTransform> ();
					rect1.anchoredPosition = pos + new Vector2 (rect1.sizeDelta.x / 2, rect1.sizeDelta.y);

					break;
				case SkillType.weapon :
					// mark change 
					Data.meshManage.skillSelect = skillInfo;
					// 標誌槽號
					Data.meshManage.selectForm = index;
					Data.meshManage.select.OpenSelect (icon.sprite);

					rect1 = GetComponent<RectTransform> ();
					pos = new Vector2 (rect1.position.x - Screen.width / 2, rect1.position.y);
					rect1 = Data.meshManage.select.GetComponent<RectTransform> ();
					rect1.anchoredPosition = pos + new Vector2 (rect1.sizeDelta.x / 2, rect1.sizeDelta.y);
					break;
			}
		} else {
			Data.meshManage.describe.CloseDescribe ();	
		}


	}

	/// <summary>
	/// Sets the frame sprite on this object's own Image, which AssignSource also stores as label.
	/// </summary>
	public void LableImage (Sprite sprite)
	{
		GetComponent<Image> ().sprite = sprite;
	}

	#region UISetSource
	// very very import; must call
	public void AssignSource ()
	{
		label = GetComponent<Image> ();
		icon = transform.Find ("icon").GetComponent<Image> ();
		cool = transform.Find ("cool").GetComponent<Image> ();
		enter = transform.Find ("enter").GetComponent<Image> ();
		time = transform.Find ("time").GetComponent<Text> ();
		upleft = transform.Find ("upleft").GetComponent<Text> ();
		upright = transform.Find ("upright").GetComponent<Text> ();
		downleft = transform.Find ("downleft").GetComponent<Text> ();
		hotkey = transform.Find ("hotkey").GetComponent<Text> ();
		slot = transform.parent.GetComponent<UISkillSlot> ();
	}

	/// <summary>
	/// Shows or hides every part of the cell together, and writes the hotkey text whether showing
	/// or hiding.
	/// </summary>
	public void PoolSourceOpen (bool info, string data)
	{
		GetComponent<Button> ().enabled = info;

		transform.Find ("flash").GetComponent<Image> ().enabled = info;
		label.enabled = info;
		icon.enabled = info;
		cool.enabled = info;
		time.enabled = info;
		hotkey.enabled = info;
		upleft.enabled = info;
		upright.enabled = info;
		downleft.enabled = info;

		hotkey.text = data;
	}

	// 抽取池, 血的部分
	public bool PoolHPFillAmount (int hp)
	{ 
		UIPoolData pool = slot.GetComponent<UIPoolData> ();
		if (hp <= pool.poolHP) {
			pool.ReducePoolHP (hp);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Example: 30 of 120 sets the fill to 0.25 and writes "30" and "120".
	/// </summary>
	public void PoolHPFillAmount (int curHP, int maxHP)
	{
		upleft.text = curHP.ToString ();
		downleft.text = maxHP.ToString ();
		icon.fillAmount = curHP * 1f / maxHP;
	}

	/// <summary>
	/// The same check-then-deduct pattern, applied to AP.
	/// </summary>
	public bool PoolAPillAmount (int ap)
	{ 
		UIPoolData pool = slot.GetComponent<UIPoolData> ();
		if (ap <= pool.poolAP) {
			pool.ReducePoolAP (ap);
			return true;
		}
		return false;
	}

	/// <summary>
	/// The same check-then-deduct pattern, applied to MP.
	/// </summary>
	public bool PoolMPillAmount (int mp)
	{ 
		UIPoolData pool = slot.GetComponent<UIPoolData> ();
		if (mp <= pool.poolMP) {
			pool.ReducePoolMP (mp);
			return true;
		}
		return false;
	}

	public void PoolAMFillAmount (int curam, int maxam)
	{
		upleft.text = curam.ToString ();
		downleft.text = maxam.ToString ();
		icon.fillAmount = curam * 1f / maxam;
	}

	/// <summary>
	/// The global flag makes a soul-skill release try a level-up instead of casting.
	/// </summary>
	public void LevelupUIOpen (bool info)
	{
		Data.meshManage.isLevelUp = info;
		if (info) {
			LableImage (Data.levelup);
		} else {
			LableImage (Data.label);
		}
	}


	/// <summary>
	/// Soul skills only. When the pip count changes, the old row is destroyed and rebuilt below the
	/// icon. Example: maxParms 2 gives 3 pips, 5*3 + 2*3 = 21 wide and 5 high. Otherwise the
	/// existing row is reactivated after ClearSkillImage has hidden it.
	/// </summary>
	public void SkillInfoImage ()
	{
		switch (skillInfo.skillType) {
			case SkillType.soul:
				if (lastLevel != skillInfo.maxParms + 1) {
					lastLevel = skillInfo.maxParms + 1;
				
					lastLevel = skillInfo.maxParms + 1;
					if (group) {
						Destroy (group);
					}
					group = new GameObject ("levelGroup");
					group.transform.parent = transform;
					group.transform.localPosition = Vector3.zero;

					levelGroup = group.AddComponent <HorizontalLayoutGroup> ();
					levelGroup.spacing = 3;	
					RectTransform rect = levelGroup.GetComponent <RectTransform> ();
					rect.anchoredPosition = -Vector2.up * (icon.GetComponent <RectTransform> ().sizeDelta.y / 2 + 1);		
					rect.sizeDelta = new Vector2 (5 * lastLevel + ((lastLevel - 1) * levelGroup.spacing), 5);

					images = new Image[lastLevel];

					for (int i = 0; i < lastLevel; i++) {
						GameObject newObj = new GameObject ("info" + i);
						// Layer 5 is Unity's built-in UI layer.
						newObj.layer = 5;
						newObj.transform.parent = group.transform;
						images [i] = newObj.AddComponent<Image> ();
						images [i].sprite = Data.levelno;

					}

					group.transform.localScale = Vector3.one;
					group.transform.localPosition += Vector3.forward * 2;
				} else {
					group.SetActive (true);
				}


				break;
		}
	}

	/// <summary>
	/// Needs the images row from SkillInfoImage for soul skills. study 0 leaves every pip off and
	/// grays the icon. study 1 lights pips 0..parms; parms 1 lights two of three. Other study
	/// values leave the display as it was.
	/// </summary>
	public void SkillShowUpdate ()
	{
		switch (skillInfo.skillType) {
			case SkillType.soul:
				switch (skillInfo.study) {
					case 0:
						for (int i = 0; i < images.Length; i++) {
							images [i].sprite = Data.levelno;
						}
						icon.material = Data.skillGray;
						break;
					case 1:
						for (int i = 0; i < images.Length; i++) {
						
							if (skillInfo.parms >= i) {
								images [i].sprite = Data.levelon;
							} else {
								images [i].sprite = Data.levelno;
							}
						}
						icon.material = null;
						break;
				}
				break;
			default:
				icon.material = null;
				break;
		}

	}

	public void CoolImageUpdate (string timeInfo, float fillAmount)
	{
		time.text = timeInfo;
		cool.fillAmount = fillAmount;
	}

	/// <summary>
	/// Restores the cooldown text and fill from the skill's own state rather than from passed
	/// values.
	/// </summary>
	public void CoolImageRemove ()
	{
		time.text = skillInfo.CoolInfo;
		cool.fillAmount = skillInfo.coolDelay.FillAmount;
	}

	public void CoolImageChange (Sprite sprite)
	{
		cool.sprite = sprite;
		cool.fillAmount = 1;
	}

	/// <summary>
	/// Border 0, 1 and 2 map to upleft, upright and downleft; any other value is ignored.
	/// </summary>
	public void BorderInfoUpdate (int border, string info)
	{
		switch (border) {
			case 0:
				upleft.text = info;
				break;
			case 1:
				upright.text = info;
				break;
			case 2:
				downleft.text = info;
				break;
		}
	}

	#endregion

	#region UpdateBlock
	// 更新整個技能的圖片
	public void UpdateSkillImage ()
	{
		icon.sprite = skillInfo.sprite;

		if (skillInfo.skillActive) {
			cool.sprite = Data.coolInfo;
		} else {
			cool.sprite = Data.passivity;
			cool.fillAmount = 1f;
		}
		
		UpdateSkillCool ();
	}

	public void ChangeSkillImage (Sprite sprite)
	{
		icon.sprite = sprite;
	}

	// 技能數值的更新
	private void UpdateSkillCool ()
	{
		if (skillInfo.coolDelay) {
			cool.fillAmount = skillInfo.coolDelay.FillAmount;
		}
	}

	/// <summary>
	/// The pip row is hidden, not destroyed, so an unchanged pip count can reuse it.
	/// </summary>
	public void ClearSkillImage ()
	{
		icon.sprite = Data.nullInfo;
		icon.material = null;
		cool.sprite = Data.nullInfo;
		cool.fillAmount = 0;
		
		if (group) {
			group.SetActive (false);
		}
	}


	// text
	public void UpdateSkillText ()
	{
		UpdateCoolInfo ();
		UpdateBorderInfo ();
	}
	
	private void UpdateCoolInfo ()
	{
		time.text = skillInfo.CoolInfo;
	}

	private void UpdateBorderInfo ()
	{
		
		// Corner texts stay as they were until the skill reports it is finished.
		if (!skillInfo.isFinish) {
			return;
		}

		upleft.text = skillInfo.BorderUIGet (0);
		upright.text = skillInfo.BorderUIGet (1);
		downleft.text = skillInfo.BorderUIGet (2);

	}

	public void ClearSkillText ()
	{
		time.text = string.Empty;
		upleft.text = string.Empty;
		upright.text = string.Empty;
		downleft.text = string.Empty;
	}
	#endregion

	#region LevleUpFunc
	/// <summary>
	/// Pool slots do nothing on a non-null assign; a null assign always clears through
	/// SkillInfoRemove, pool slots included.
	/// </summary>
	public SkillInfo SkillInfo {
		get { 
			return skillInfo;
		}
		set {
			//給ＵＩ技能更新的指令, 每次set會更新一步技能顯示
			skillInfo = value;
			if (skillInfo) {
				
				switch (skillType) {
					case SkillType.item:
						SkillInfoAdd ();
						break;
					case SkillType.pool:
						break;
					case SkillType.weapon:
						SkillInfoAdd ();
						break;
					case SkillType.soul:
						SkillInfoAdd ();
						break;
				}
			} else {
				
				switch (skillType) {
					case SkillType.item:
						SkillInfoRemove ();
						break;
					case SkillType.pool:
						break;
					case SkillType.weapon:
						SkillInfoRemove ();
						break;
					case SkillType.soul:
						SkillInfoRemove ();
						break;
				}
				SkillInfoRemove ();
			}
		}
	}
	/// <summary>
	/// The order matters: SkillInfoImage builds the pip images before SkillShowUpdate reads them.
	/// </summary>
	private void SkillInfoAdd ()
	{
		UpdateSkillText ();
		UpdateSkillImage ();
		SkillInfoImage ();
		SkillShowUpdate ();
	}
	
	private void SkillInfoRemove ()
	{
		ClearSkillImage ();
		ClearSkillText ();
	}

	// 提升等級的條件
	private string LevelUpConditon (State state)
	{
		
		if (!state.soulCore) {
			return "cantDone";
		} else
		if (state.soulCore.skillCount < 1) {	
			return "skillCount";
		} else if (skillInfo.levelRequire > state.level) {
			return "levelRequire";
		} else if (skillInfo.parms == skillInfo.maxParms) { 
			return "levelMax";
		} else {
			return "success";
		}
	}

	// 提升等級的方式 
	private void SkillLevelUp (State state)
	{
		// The display refreshes right after the skill changes.
		skillInfo.SkillLevelUp ();
		SkillShowUpdate ();

		int id = skillInfo.soulId;
		string listId = state.saveListId.ToString ();

		//id == -1代表主技能, 儲存方式不同
		if (id == -1) {
			state.soulCore.mainStudy = skillInfo.study;
			state.soulCore.mainParms = skillInfo.parms;
			state.soulCore.mainRequire = skillInfo.levelRequire;
			SaveGame.HeroMainSkillSave (listId, state.soulCore);
			
		} else {
			// 升一個技能
			state.soulCore.soulsStudy [id] = skillInfo.study;
			state.soulCore.soulsParms [id] = skillInfo.parms;
			state.soulCore.soulsRequire [id] = skillInfo.levelRequire;
			SaveGame.HeroSoulSkillSave (listId, state.soulCore);
		}
				
		// One skill point is spent, saved under the unit's list id, and pushed to the slot's
		// level-up display.
		state.soulCore.skillCount--;
		// save count
		SaveKey.SkillCountSet (listId, state.soulCore.skillCount);
		slot.LevelupUIUpdate (state.soulCore.skillCount);
	}
	#endregion
}
