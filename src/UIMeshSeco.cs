/*
 * Drives the secondary menu. Opening builds one icon button per available order from a template
 * and shows the back, set and exit controls; closing destroys those buttons and hides the
 * controls. Clicks arrive by object name through MeshMainClick, which first closes whichever
 * sub-panel lastOrder names and then opens the requested one. AssignSource must run before
 * MeshMainOpen, since both paths use the objects it looks up.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class UIMeshSeco : MonoBehaviour
{
	public GameObject back;
	public GameObject set;
	public GameObject exit;
	public GameObject type;
	public GameObject prefab;

	public UIMeshRole meshRole;
	public UIMeshCore meshCore;
	public UIMeshMaps meshMaps;
	public UIMeshSet meshSet;
	public UISecoTips secoTips;

	string[] orders;
	GameObject[] types;

	public string lastOrder;

	private bool isOpen;
	public bool IsOpen { get { return isOpen; } }

	public string LastOrder
	{
		set { lastOrder = value; }
	}

 
	public void UIMeshStart()
	{
		meshRole.RoleUIXmlInfo();
		meshMaps.MapsUIXmlInfo();
		meshSet.SetUIXmlInfo();
	}

	/// <summary>
	/// Closing relies on the types array filled by an earlier opening call, so opening and closing
	/// are expected to alternate.
	/// </summary>
	public void MeshMainOpen(bool info)
	{
		isOpen = info;
		MainUIOrder(info);
		MeshChildEnable(info);
	}

	public void MeshMainClick(string info)
	{
		switch (info)
		{
			case "exit":
				// Exit acts only while the menu is open, so a repeated exit click does nothing;
				// the other orders do not check isOpen.
				if (isOpen)
				{
					CloseLastOrder();
					MeshMainOpen(false);
				}
				break;
			case "set":
				CloseLastOrder();
				meshSet.SetUIOpen(true);
				break;
			case "mainUI_role":
				CloseLastOrder();
				meshRole.RoleUIOpen(true);
				break;
			case "mainUI_soul":
				CloseLastOrder();
				meshCore.CoreUIOpen(true);
				break;
			case "mainUI_maps":
				CloseLastOrder();
				meshMaps.MapsUIOpen(true);
				break;
		}
	}

	public void AssignSource()
	{
		back = transform.Find("back").gameObject;
		set = transform.Find("set").gameObject;
		exit = transform.Find("exit").gameObject;
		type = transform.Find("type").gameObject;
		prefab = transform.Find("type/prefab").gameObject;
		MeshChildEnable(false);
	}

	/// <summary>
	/// A lastOrder that matches none of these class names, including null, closes nothing.
	/// </summary>
	void CloseLastOrder()
	{
		switch (lastOrder)
		{
			case "UIMeshSet":
				meshSet.SetUIOpen(false);
				break;
			case "UIMeshRole":
				meshRole.RoleUIOpen(false);
				break;
			case "UIMeshMaps":
				meshMaps.MapsUIOpen(false);
				break;
			case "UIMeshCore":
				meshCore.CoreUIOpen(false);
				break;
		}
	}


	void MainUIOrder(bool info)
	{
		if (info)
		{
			// Three buttons appear only when soulCore is set and the control target has no
			// MirrorImage; for example, soulCore true with a MirrorImage target gives just the
			// role button.
			if (Data.meshManage.meshState.soulCore && !Data.ctrlTarget.GetComponent<MirrorImage>())
			{
				orders = new string[] { "mainUI_role", "mainUI_soul", "mainUI_maps" };
			}
			else
			{
				orders = new string[] { "mainUI_role" };
			}
			Transform secoTypes = prefab.transform.parent;
			types = new GameObject[orders.Length];

			for (int i = 0; i < orders.Length; i++)
			{

				// Each clone is named after its order so that its UIMeshSecoOrder click passes
				// that name to MeshMainClick, and its icon sprite is loaded from meshUI plus the
				// same name.
				types[i] = Instantiate(prefab);
				types[i].transform.SetParent(secoTypes);
				types[i].transform.localPosition = new Vector3(0, 0, 0);
				types[i].name = orders[i];
				types[i].SetActive(true);
				Image img = types[i].transform.Find("icon").GetComponent<Image>();
				img.sprite = Resources.Load("meshUI/" + orders[i], typeof(Sprite)) as Sprite;
				// Moves the icon 2 units forward on z relative to its button.
				img.rectTransform.anchoredPosition3D += (Vector3.forward * 2);
			}
		}
		else
		{
			for (int i = 0; i < types.Length; i++)
			{
				// Entries already destroyed elsewhere test false and are skipped.
				if (types[i])
				{
					Destroy(types[i]);
				}
			}
		}
	}

	void MeshChildEnable(bool info)
	{
		back.SetActive(info);
		set.SetActive(info);
		exit.SetActive(info);
		if (info)
		{
			// Hover highlights on set and exit are cleared on every opening, so a highlight left
			// on from the previous visit does not show.
			UIMeshSecoOrder backOrder = set.GetComponent<UIMeshSecoOrder>();
			backOrder.enter.enabled = false;
			backOrder = exit.GetComponent<UIMeshSecoOrder>();
			backOrder.enter.enabled = false;
		}
	}

	static Dictionary<string, int> cn = new Dictionary<string, int>();
	static Dictionary<string, int> co = new Dictionary<string, int>();
}
