/*
 * Attaches this part to bone boneId of a PartsBone and records it in the parallel parts and
 * partPoints arrays. It then places the part using the local location, rotation and scale stored
 * in its own PartPoint.
 */
using UnityEngine;
using UnitSpace;

public class PartModel : MonoBehaviour 
{
	public PartType partType=PartType.head;
	public int partId;
	public GameObject skillInfo;
	public PartPoint partPoint;
	public void PartModelToParent(PartsBone partsBone,int boneId){
		transform.parent=partsBone.bones[boneId];
		partsBone.parts[boneId]=transform;
		partsBone.partPoints[boneId]=new PartPoint();
		partsBone.partPoints[boneId]=partPoint;
		partPoint.parent=partsBone.bones[boneId];
		transform.localPosition=partPoint.location;
		transform.localEulerAngles=partPoint.rotation;
		transform.localScale=partPoint.scale;
	}
}
