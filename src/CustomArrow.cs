/*
 * Keeps an arrow on the edge of the radar circle on the XZ plane, placed between the radar centre
 * and its parent mark and facing the centre. The arrow is hidden while the mark is inside the
 * circle, and it destroys itself once the centre or the mark is gone.
 */
using UnityEngine;

public class CustomArrow : MonoBehaviour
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
	void Start () 
	{
		thisT = transform;
		mark = transform.parent;

		height = transform.position.y;

		meshR = GetComponent<MeshRenderer>();

		searchShow = Data.searchShow.transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(searchShow && mark)
		{
			if(raderV3 == searchShow.position && markV3 == mark.position)
				return;
			
			raderV3 = searchShow.position;
			markV3 =  mark.position;
			
			Vector2 markPos = new Vector2(markV3.x,markV3.z);
			Vector2 rader = new Vector2(raderV3.x,raderV3.z);
			
			float f = Vector2.Distance(markPos,rader);
			
			if(f > Data.raderShow)
			{
				// The fraction puts the point raderShow units from the centre toward the mark:
				// with raderShow 10 and f 40, t is 0.25.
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
}
