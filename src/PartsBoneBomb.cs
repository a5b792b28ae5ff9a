/*
 * Breaks a unit's model into falling pieces and can pull them back together. BaseData waits the
 * given number of frames, then gathers part and weapon transforms by model kind. It detaches them
 * to Data.levelBase, records their world poses and starts a staggered gravity drop. After
 * BombModelsBack, Update lerps the pieces back to their recorded positions and then their
 * rotations. It then sends BackIsFinish to the source and removes itself.
 */
using UnityEngine;
using System.Collections;
using UnitSpace;
using System.Collections.Generic;
public class PartsBoneBomb : MonoBehaviour 
{
	ModelType modelType;
	PartsBone partsBone;
	public Transform[] bombModels;
	Vector3[] bombModelsLoc,bombModelsRot,bombBacksLoc,bombBacksRot;
	float runTime,locTime,rotTime;
	bool isReady,isBackLoc,isBackRot;
	bool isIndexBomb,isDelayBomb;
	int bombIndex;
	GameObject unit,soulFire,source;	
	public void BaseData(GameObject target,GameObject message){
		BaseData(target,message,0);
	}
	public void BaseData(GameObject target,GameObject message,int count){
		unit=target;
		modelType=unit.GetComponent<State>().modelType;
		source=message;
		StartCoroutine(WaitToFrame(count));
	}
	/// <summary>
	/// With count 0 the loop never yields, so setup runs inside the BaseData call. A larger count
	/// gives State more frames to assign partsBone.
	/// </summary>
	IEnumerator WaitToFrame(int data){
		for(int i=0;i<data;i++){
			yield return null;
		}
		partsBone=unit.GetComponent<State>().partsBone;
		if(partsBone){
			ReadyToBomb();
			SpawnBombType();
			isReady=true;
		}else{
			Debug.LogError("the partsBone cant null");
		}
	}
	void Update () {
		if(!isReady)return;
		switch(bombType){
		case BombType.partForce:
			if(isIndexBomb){
				bombIndex--;
				BombByIndex(5,bombIndex);
				if(bombIndex==0){
					BombFinish();
					isIndexBomb=false;
				}
			}
		break;
		case BombType.partGravity:
			if(isDelayBomb){
				// Every 0.2 s one random queued index is removed, and that piece gets a collider
				// and a Rigidbody so it falls. With five pieces, the drops land about 0.2 s apart
				// and the last comes about 0.8 s after the first.
				if(Time.time>runTime+0.2f){
					runTime=Time.time;
					int i=Random.Range(0,bombInt.Count);
					PartsBombDelayDone(bombInt[i]);
					bombInt.RemoveAt(i);
				}
				// The drop ends once every queued index has been used.
				if(bombInt.Count==0)isDelayBomb=false;
			}
		break;
		}		
		// The rate climbs past 1 over locTime seconds. With locTime 0.5, pieces are halfway back
		// after 0.25 s. Lerp clamps the rate, so the pieces rest exactly at their targets.
		if(isBackLoc){
			float rate=(Time.time-runTime)/locTime;
			for(int i=0;i<bombModels.Length;i++){
				if(bombModels[i])bombModels[i].position=Vector3.Lerp(bombBacksLoc[i],bombModelsLoc[i],rate);
			}
			// Resetting runTime makes the rotation phase time itself from this point.
			if(rate>1){
				runTime=Time.time;
				isBackLoc=false;
				isBackRot=true;
			}
		}
		if(isBackRot){
			float rate=(Time.time-runTime)/rotTime;
			for(int i=0;i<bombModels.Length;i++){
				if(bombModels[i])bombModels[i].eulerAngles=Vector3.Lerp(bombBacksRot[i],bombModelsRot[i],rate);
			}
			if(rate>1){
				BombBackFinish();
				if(soulFire)Destroy(soulFire);
				Destroy(this);
			}
		}
	}
	/// <summary>
	/// Places childs first and then parts in a new array. For example, 3 parts and 2 weapons give 5
	/// entries, with the weapons at 3 and 4.
	/// </summary>
	Transform[] MergeArray(Transform[] childs,Transform[] parts){
		Transform[] models=new Transform[childs.Length+parts.Length];
		childs.CopyTo(models,0);
		parts.CopyTo(models,childs.Length);
		return models;
	}
	BombType bombType;
	List<int> bombInt=new List<int>();
	/// <summary>
	/// An empty model set leaves isDelayBomb false, so nothing drops.
	/// </summary>
	void SpawnBombType(){
		if(bombModels.Length==0)return;
		bombType=BombType.partGravity;
		PartsBombDelay(0.2f);
	}
	void BombFinish(){
		if(source)source.SendMessage("BombIsFinish",SendMessageOptions.DontRequireReceiver);
	}
	void BombBackFinish(){
		if(source)source.SendMessage("BackIsFinish",SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Physics is stripped so the pieces can be moved by position, and their current world poses
	/// become the lerp starting points. The value loc sets the length of the position phase and is
	/// also passed to each lightning effect.
	/// </summary>
	public void BombModelsBack(float loc,float rot){
		soulFire=Skill.EffectUnit(unit,"electricBall","chest");
		for(int i=0;i<bombModels.Length;i++){			
			if(!bombModels[i])continue;
			MeshCollider mc= bombModels[i].GetComponent<MeshCollider>();
			Rigidbody rb=bombModels[i].GetComponent<Rigidbody>();
			if(rb)Destroy(rb);
			if(mc)Destroy(mc);
			Skill.LightiningTransforms("lightThunderSmall",soulFire.transform,bombModels[i],loc);
		}
		int size=bombModels.Length;
		bombBacksLoc=new Vector3[size];
		for(int i=0;i<size;i++){
			if(bombModels[i])bombBacksLoc[i]=bombModels[i].position;
		}
		bombBacksRot=new Vector3[size];
		for(int i=0;i<size;i++){
			if(bombModels[i])bombBacksRot[i]=bombModels[i].eulerAngles;
		}
		runTime=Time.time;
		isBackLoc=true;
		locTime=loc;rotTime=rot;
	}
	/// <summary>
	/// Humanoid models and generic puppets use both parts and weapons, while generic human models
	/// use weapons only. Any other generic kind leaves bombModels as it was. The recorded world
	/// poses become the targets for BombModelsBack.
	/// </summary>
	void ReadyToBomb(){
		switch(modelType){
		case ModelType.humanoid: bombModels=MergeArray(partsBone.parts,partsBone.weapons);			
		break;
		case ModelType.generic:			
			switch(partsBone.generType){
			case GenerType.human:
				bombModels=partsBone.weapons;
			break;
			case GenerType.puppet:
				bombModels=MergeArray(partsBone.parts,partsBone.weapons);
			break;
			}
		break;
		}				
		bombModelsLoc=new Vector3[bombModels.Length];
		bombModelsRot=new Vector3[bombModels.Length];
		for(int i=0;i<bombModels.Length;i++){
			if(bombModels[i]){
				// Detaching before recording means later movement of the unit shifts neither the
				// pieces nor their targets.
				bombModels[i].parent=Data.levelBase;
				bombModelsLoc[i]=bombModels[i].position;
				bombModelsRot[i]=bombModels[i].eulerAngles;
			}
		}
	}
	void BombAtOnce(float force){
		BombModelsAtOnce(force);
		BombFinish();
	}
	/// <summary>
	/// Each impulse takes x and z from [-force, force] and y from [0.2*force, force], so a positive
	/// force always kicks the piece upward.
	/// </summary>
	void BombModelsAtOnce(float force){
		foreach(Transform model in bombModels){
			if(!model)continue;
			model.parent=Data.levelBase;
			MeshCollider mc=model.gameObject.AddComponent<MeshCollider>();
			mc.convex=true;
			Rigidbody rb=model.gameObject.AddComponent<Rigidbody>();
			Vector3 force2=new Vector3(Random.Range(-force,force),Random.Range(force*0.2f,force),Random.Range(-force,force));
			rb.AddForce(force2,ForceMode.Impulse);
		}
	}
	void BombByIndex(float force,int index){
		BombModelsByIndex(force,index);
	}
	void BombModelsByIndex(float force,int index){
		if(index<bombModels.Length&&bombModels[index]){
			bombModels[index].parent=Data.levelBase;
			GameObject thisObject=bombModels[index].gameObject;
			MeshCollider mc=thisObject.AddComponent<MeshCollider>();
			Rigidbody rb=thisObject.AddComponent<Rigidbody>();
			mc.convex=true;
			Vector3 force2=new Vector3(Random.Range(-force,force),Random.Range(force*0.2f,force),Random.Range(-force,force));
			rb.AddForce(force2,ForceMode.Impulse);
		}
	}
	/// <summary>
	/// Does nothing while a drop is already running or when there are no models. Otherwise it
	/// queues every index.
	/// </summary>
	public void PartsBombDelay(float t){
		if(isDelayBomb||bombModels.Length==0)return;
		for(int i=0;i<bombModels.Length;i++){
			bombInt.Add(i);
		}
		isDelayBomb=true;
	}
	/// <summary>
	/// No force is applied, so the piece simply falls under its new Rigidbody.
	/// </summary>
	void PartsBombDelayDone(int id){
		if(!bombModels[id])return;
		MeshCollider mc=bombModels[id].gameObject.AddComponent<MeshCollider>();
		mc.convex=true;
		bombModels[id].gameObject.AddComponent<Rigidbody>();
	}
	public void RemoveModelsCollider(){
		foreach(Transform model in bombModels){
			if(!model)continue;
			Object mc=model.GetComponent<MeshCollider>();
			Object rb=model.GetComponent<Rigidbody>();
			Object parts=model.GetComponent<PartModel>();
			Destroy(mc);
			Destroy(rb);
			Destroy(parts);
		}
	}

	/// <summary>
	/// Moves the pieces under an instance of the "model/generic/default" resource and gives it an
	/// AutoDestroyTime with deleteTime 2. Weapons always move. How parts move depends on the model
	/// kind.
	/// </summary>
	public void DestroyModels(){
		GameObject oldWrold=CreateDelete();
		foreach(Transform each in partsBone.weapons){
			if(!each)continue;
			each.transform.parent=oldWrold.transform;
		}
		switch(modelType){
		case ModelType.humanoid:
			foreach(Transform each in partsBone.parts){
				if(!each)continue;
				each.transform.parent=oldWrold.transform;
			}
		break;
		case ModelType.generic:
			switch(partsBone.generType){
			case GenerType.fix:
				foreach(Transform each in partsBone.parts){
					if(!each)continue;
					// For generic fix and human kinds, the part's parent moves, so the bone goes
					// with its part.
					each.transform.parent.parent=oldWrold.transform;
				}
			break;
			case GenerType.human:
				foreach(Transform each in partsBone.parts){
					if(!each)continue;
					each.transform.parent.parent=oldWrold.transform;
				}
			break;			
			case GenerType.puppet:
				foreach(Transform each in partsBone.parts){
					if(!each)continue;
					each.transform.parent=oldWrold.transform;
				}
			break;
			}
		break;
		}
		oldWrold.AddComponent<AutoDestroyTime>().deleteTime=2;
	}
	GameObject CreateDelete(){
		GameObject data=(GameObject)Instantiate(Resources.Load("model/generic/default" ));
		data.transform.parent=Data.levelBase;
		return data;
	}
}
