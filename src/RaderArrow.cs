/*
 * Places an arrow on the radar circle's edge, facing the centre, whenever its assigned mark lies
 * beyond Data.raderShow on the XZ plane, and hides it when the mark is nearer. The mark is
 * supplied through Mark or SetMark.
 */
using UnityEngine;

public class RaderArrow : MonoBehaviour
{
	Transform mark;
	Transform thisT;

	Transform searchShow;//Ó‹˛ňµÚ¶ţlevel

	MeshRenderer meshR;
	float height;
	
	RaderMark raderMark;//Ó‹˛Ňă¦
	
	Vector3 raderV3;
	Vector3 markV3;
	// Use this for initialization

	public Transform Mark 
	{
		set{mark = value;}
	}

	void Start () 
	{
		thisT = transform;
		height = transform.position.y;
		meshR = GetComponent<MeshRenderer>();

		searchShow = Data.searchShow.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// A missing mark falls to the else branch, so the mark must be assigned before the first
		// Update or the arrow destroys itself.
		if(searchShow && mark)
		{
			if(raderV3 == searchShow.position && markV3 == mark.position)
				return;
			
			raderV3 = searchShow.position;
			markV3 = mark.position;
			
			Vector2 markPos = new Vector2(markV3.x,markV3.z);
			Vector2 rader = new Vector2(raderV3.x,raderV3.z);
			
			float f = Vector2.Distance(markPos,rader);
			
			if(f > Data.raderShow)
			{
				// Since f exceeds raderShow, t stays below 1 when raderShow is positive; with
				// raderShow 10 and f 40 the arrow sits 10 units from the centre.
				Vector2 scopeNodePosition = Vector2.Lerp(rader,markPos,Data.raderShow*1.0f/f);
				
				thisT.position = new Vector3(scopeNodePosition.x,height,scopeNodePosition.y);
				transform.LookAt(new Vector3(rader.x,height,rader.y)); 

				if(!meshR.enabled)
					meshR.enabled = true;
				
				return;
			}
			else
			{
				if(meshR.enabled)
					meshR.enabled = false;
			}
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public void SetMark(Transform trans)
	{
		mark = trans;
	}
}
