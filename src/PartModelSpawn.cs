/*
 * A one-shot component that waits for a delay and then instantiates a humanoid part prefab under
 * its own bone. It registers the copy in the PartsBone, applies the stored local pose and layer,
 * and removes itself. BastData must be called before the delay runs out.
 */
using UnityEngine;

public class PartModelSpawn : MonoBehaviour 
{
	PartsBone partsBone;
	int partId,boneId,layer;
	float delayTime=0.1f,runTime;
	void Start(){
		runTime=Time.time;
	}
	/// <summary>
	/// With a delay of 0, Time.time in the first Update equals runTime, so the strict comparison
	/// waits until a later frame.
	/// </summary>
	void Update () {
		if(Time.time>runTime+delayTime){
			CreatePart();
		}
	}
	public void BastData(PartsBone mono,int bone,int part,int lay,float delay){
		partsBone=mono;
		boneId=bone;partId=part;layer=lay;delayTime=delay;
	}
	void CreatePart(){	
		// The arguments follow HumanoidModelPart's (id, partType) order, so boneId doubles as the
		// part type index.
		GameObject prefab=Data.modelManage.HumanoidModelPart(partId,boneId);
		GameObject spawn=(GameObject)Instantiate(prefab);
		spawn.name=prefab.name;
		spawn.layer=layer;
		spawn.SetActive(true);
		PartModel mono=spawn.GetComponent<PartModel>();
		spawn.transform.parent=transform;
		partsBone.parts[boneId]=spawn.transform;
		partsBone.partPoints[boneId]=mono.partPoint;
		mono.partPoint.parent=transform;
		spawn.transform.localPosition=mono.partPoint.location;
		spawn.transform.localEulerAngles=mono.partPoint.rotation;	
		spawn.transform.localScale=mono.partPoint.scale;
		// Setting runTime to Infinity keeps the condition false until Destroy takes effect.
		runTime=Mathf.Infinity;
		Destroy(this);
	}
}
