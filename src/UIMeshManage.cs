using System.Collections;
using UnityEngine;
using UnitSpace;

/// <summary>
/// The game UI's manager, on the root of screen/游戏界面 with the UI camera. Data.meshManage finds it
/// there. It holds the panels, the unit the interface shows and the drag selection of the slots.
/// </summary>
public class UIMeshManage : MonoBehaviour
{
	public UIMeshSeco meshSeco;
	public UIMeshSpell meshSpell;
	public UIMeshShop meshShop;
	public UIMeshHold meshHold;
	public UIMeshGlobal meshGlobal;
	public UIMeshLeft meshLeft;
	public UIMeshPoint meshPoint;
	public UIMeshStart meshStart;
	public UIMeshMovie meshMovie;
	public UIMeshSelect select;
	public UIDescribe describe;
	public UIHeroCreate heroCreate;
	public UIGradualAuto gradualAuto;

	public UISkillSlot skillSlot;
	public UISkillSlot itemSlot;
	public UISkillSlot weaponSlot;
	public UISkillSlot poolSlot;
	public UITargetSlot targetSlot;

	/// <summary>
	/// The tip line at the top of the screen.
	/// </summary>
	public UIColorText tips;
	/// <summary>
	/// Templates of the floating bars: with the AP/MP bar, and HP only.
	/// </summary>
	public GameObject bloorMagic;
	public GameObject bloorOnly;
	/// <summary>
	/// Holds the pool skills, one child per pool key.
	/// </summary>
	public Transform meshPrefa;
	/// <summary>
	/// The UI's size on screen against its own units.
	/// </summary>
	public float scale = 1f;

	/// <summary>
	/// The unit the interface shows, its State, and its relation to the local player.
	/// </summary>
	public GameObject meshTarget;
	public State meshState;
	public RelaType relaType;
	/// <summary>
	/// The player whose gold and devote the interface shows.
	/// </summary>
	public int meshIndex;
	/// <summary>
	/// The last friendly unit shown; the pools act on it.
	/// </summary>
	public GameObject firendTarget;

	/// <summary>
	/// The slot last pressed, the item or weapon picked up from slot selectForm, and whether the
	/// soul slots spend level points.
	/// </summary>
	public UISkillShow skillShow;
	public SkillInfo skillSelect;
	public int selectForm;
	public bool isLevelUp;

	private string[] hitUseNames;
	private int tipsCount;

	/// <summary>
	/// Run as each level starts (ScreenStart): binds every panel to its children and loads
	/// their texts.
	/// </summary>
	public void UIAllMeshStart()
	{
		bloorMagic.GetComponent<UIMeshBloor>().AssignSource();
		bloorOnly.GetComponent<UIMeshBloor>().AssignSource();
		// Inactive slots included: the pool slots are shown only for friendly units.
		foreach (UISkillShow show in GetComponentsInChildren<UISkillShow>(true))
		{
			show.AssignSource();
		}
		targetSlot.AssignSource();
		meshSeco.AssignSource();
		meshSeco.meshRole.AssignSource();
		meshSeco.meshCore.AssignSource();
		meshSeco.meshSet.AssignSource();
		meshSeco.UIMeshStart();
		meshShop.AssignSource();
		meshSpell.AssignSource();
		meshHold.AssignSource();
		heroCreate.AssignSource();
		foreach (UIHeroCreateButton button in GetComponentsInChildren<UIHeroCreateButton>(true))
		{
			button.AssignSource();
		}
		meshGlobal.UIMeshStart();
		meshLeft.UIMeshStart();
		foreach (UIMeshFPS fps in GetComponentsInChildren<UIMeshFPS>(true))
		{
			fps.UIMeshStart();
		}
	}

	/// <summary>
	/// Shows unit on the interface: its slots, its panel and, for a unit of the local player's
	/// side, the pools and the pending points.
	/// </summary>
	public void OpenInterface(GameObject unit)
	{
		// Only the unit on the panel sends its changes to it (State.targetSlot).
		if (meshState)
		{
			meshState.targetSlot = null;
		}
		meshTarget = unit;
		meshState = unit.GetComponent<State>();
		meshState.targetSlot = targetSlot;
		meshIndex = meshState.playerId;
		relaType = UnitBuff.RelationState(Data.localPlayer.GetComponent<State>(), meshState.playerId);
		if (relaType == RelaType.friend)
		{
			firendTarget = unit;
		}
		skillSlot.OpenSkillUI(true);
		itemSlot.OpenItemUI(true);
		weaponSlot.OpenWeaponUI(true);
		poolSlot.OpenPoolHPUI(true);
		poolSlot.OpenPoolAPUI(true);
		poolSlot.OpenPoolMPUI(true);
		targetSlot.OpenTargetUI(true);
		meshState.BuffShowUpdate();
		meshLeft.OpenMeshLeft(relaType == RelaType.friend);
	}

	/// <summary>
	/// Shows or hides the slots and the unit panel (hidden while a spell is aimed or a movie plays).
	/// </summary>
	public void MeshChildEnable(bool info)
	{
		skillSlot.gameObject.SetActive(info);
		itemSlot.gameObject.SetActive(info);
		weaponSlot.gameObject.SetActive(info);
		poolSlot.gameObject.SetActive(info);
		targetSlot.gameObject.SetActive(info);
		meshLeft.gameObject.SetActive(info);
	}

	public void PlayerGoldUpdate()
	{
		targetSlot.PlayerGoldUpdate();
	}

	public void PlayerDevoteUpdate()
	{
		targetSlot.PlayerDevoteUpdate();
		// The next hero's button reads the devote as it shows (UIHeroCreateButton.OnEnable), so it
		// is shown again, once it is up.
		if (heroCreate.heroUI.gameObject.activeSelf)
		{
			heroCreate.OpenCreateButton(false);
			heroCreate.OpenCreateButton(true);
		}
	}

	#region 文本提示
	/// <summary>
	/// Shows info on the tip line; an empty string clears it. Colour runs are written |n, six hex digits, the text, |r.
	/// </summary>
	public void UITextInfo(string info)
	{
		// A newer tip keeps the older one's timer from clearing it.
		tipsCount++;
		if (info.Length == 0)
		{
			tips.Clear();
			return;
		}
		tips.Show(info);
		StartCoroutine(TipsClear(tipsCount));
	}

	/// <summary>
	/// A tip about unit: shown only when unit is the one the player controls.
	/// </summary>
	public void UITextInfo(GameObject unit, string info)
	{
		if (unit == Data.ctrlTarget)
		{
			UITextInfo(info);
		}
	}

	public void UITextInfo(GameObject unit, string info, Color color)
	{
		UITextInfo(unit, "|n" + ColorHex(color) + info + "|r");
	}

	/// <summary>
	/// The tip is the text of key in the UI text group.
	/// </summary>
	public void UITextInfo(GameObject unit, string group, string key)
	{
		UITextInfo(unit, Data.LoadUIText(group, key));
	}

	public void UITextInfo(GameObject unit, string group, string key, Color color)
	{
		UITextInfo(unit, Data.LoadUIText(group, key), color);
	}

	/// <summary>
	/// A tip stays three seconds.
	/// </summary>
	IEnumerator TipsClear(int count)
	{
		yield return new WaitForSeconds(3f);
		if (count == tipsCount)
		{
			tips.Clear();
		}
	}

	/// <summary>
	/// Color.yellow gives "ffff00".
	/// </summary>
	string ColorHex(Color color)
	{
		return ((int)(color.r * 255)).ToString("x2") + ((int)(color.g * 255)).ToString("x2") + ((int)(color.b * 255)).ToString("x2");
	}

	/// <summary>
	/// The shown name of pickup kind type, index of count kinds (group hitUse of the UI texts),
	/// read once per kind.
	/// </summary>
	public string SkillHitUseInfo(string type, int index, int count)
	{
		if (hitUseNames == null || hitUseNames.Length != count)
		{
			hitUseNames = new string[count];
		}
		if (hitUseNames[index] == null)
		{
			hitUseNames[index] = Data.LoadUIText("hitUse", type);
		}
		return hitUseNames[index];
	}
	#endregion

	#region 拖动物品
	/// <summary>
	/// Whether the pointer is released on the slot it was pressed on.
	/// </summary>
	public bool IsSame(GameObject slot)
	{
		return skillShow && skillShow.gameObject == slot;
	}

	/// <summary>
	/// Moves the dragged item from slot selectForm to slot index, swapping with what is there, and
	/// saves the grid.
	/// </summary>
	public void MoveItemToSlot(int index)
	{
		if (index == selectForm)
		{
			return;
		}
		SkillInfo[] infos = meshState.itemOnGrid.skillInfos;
		SkillInfo other = infos[index];
		infos[index] = infos[selectForm];
		infos[index].gridId = index;
		infos[selectForm] = other;
		if (other)
		{
			other.gridId = selectForm;
		}
		SaveHero.SaveUnitItems(meshState, meshState.saveListId.ToString());
		itemSlot.ItemUIUpdate();
	}

	/// <summary>
	/// The unit shown walks to the ground under screenPoint and drops the dragged item there.
	/// </summary>
	public void DorpItemToTerrain(Vector2 screenPoint)
	{
		RaycastHit hit;
		if (TerrainHit(screenPoint, out hit))
		{
			meshState.monoCtrl.DorpItem(skillSelect.gameObject, hit.point);
		}
		skillSelect = null;
	}

	public void DorpWeaponToTerrain(Vector2 screenPoint)
	{
		RaycastHit hit;
		if (TerrainHit(screenPoint, out hit))
		{
			meshState.monoCtrl.DorpWeapon(skillSelect.gameObject, hit.point);
		}
		skillSelect = null;
	}

	bool TerrainHit(Vector2 screenPoint, out RaycastHit hit)
	{
		Ray ray = Camera.main.ScreenPointToRay(screenPoint);
		return Physics.Raycast(ray, out hit, float.PositiveInfinity, Data.pathLayer);
	}
	#endregion
}
