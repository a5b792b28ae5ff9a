/*
 * Switches a mark between an edge arrow and a minimap icon by comparing its XZ distance to the
 * radar centre with Data.raderShow. OpenCustomMark turns the per-frame check on and
 * CloseCustomMark turns it off.
 */
using UnityEngine;

public class CustomMark : MonoBehaviour
{
	GameObject mark_arrow;//Arrow
	GameObject mark_global;//È«µŘÍĽÉ¨Ăč
	GameObject mark_miniMap;//Ó‹˛Ňă¦

	MeshRenderer meshArrow;
	MeshRenderer meshMiniMap;

	Vector3 raderV3;
	Vector3 thisV3;

	Transform thisT;
	Transform searchShow;
	
	// Use this for initialization
	void Awake () 
	{
		mark_arrow = transform.Find("mark_arrow").gameObject;
		mark_global = transform.Find("mark_global").gameObject;
		mark_miniMap = transform.Find("mark_miniMap").gameObject;

		// Disabling the component here keeps Update off, and Unity delays Start, with its cached
		// renderers, until OpenCustomMark first enables it.
		enabled = false;
	}

	void Start()
	{
		thisT = transform;
		searchShow = Data.searchShow.transform;//Ó‹˛Ňă¦ÖĐĐÄµăµÄvector

		meshMiniMap = mark_miniMap.GetComponent<MeshRenderer>();
		meshArrow = mark_arrow.GetComponent<MeshRenderer>();
	}

	void Update()
	{
		if(!searchShow || !mark_arrow)
			return;

		// Skips the distance test while neither the radar centre nor this mark has moved since the
		// last check.
		if(raderV3 == searchShow.position && thisV3 == thisT.position)
		{
			return;
		}
		else
		{
			raderV3 = searchShow.position;
			thisV3 = thisT.position;
		}

		float f = Vector2.Distance(new Vector2(thisV3.x,thisV3.z),new Vector2(raderV3.x,raderV3.z));

		if(f > Data.raderShow)
		{
			if(!mark_arrow.activeSelf)
				mark_arrow.SetActive(true);

			if(meshMiniMap.enabled)
				meshMiniMap.enabled = false;

			if(!mark_miniMap.activeSelf)
				mark_miniMap.SetActive(false);
		}
		else
		{
			if(meshArrow.enabled)
				meshArrow.enabled = false;

			if(mark_arrow.activeSelf)
				mark_arrow.SetActive(false);

			if(!meshMiniMap.enabled)
				meshMiniMap.enabled = true;

			if(!mark_miniMap.activeSelf)
				mark_miniMap.SetActive(true);
		}
	}
	
	/// <summary>
	/// Enables or disables the SphereCollider on this object; nothing happens if there is none.
	/// </summary>
	public void OpenTrigger(bool data)
	{
		SphereCollider sc = GetComponent<SphereCollider>();

		if(sc)
			sc.enabled = data;
	}
	
	public void OpenCustomMark()
	{
		if(mark_global)
		{
			mark_global.SetActive(true);
		}
		if(mark_arrow)
		{
			mark_arrow.SetActive(true);
		}
		if(mark_miniMap)
		{
			mark_miniMap.SetActive(true);
		}

		enabled = true;
	}
	/// <summary>
	/// Leaves mark_global active; only the arrow and minimap children are hidden.
	/// </summary>
	public void CloseCustomMark()
	{
		if(mark_arrow)
		{
			mark_arrow.SetActive(false);
		}
		if(mark_miniMap)
		{
			mark_miniMap.SetActive(false);
		}

		enabled = false;
	}
	
	
}
