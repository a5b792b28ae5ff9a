/*
 * Holds a model's bone, part and weapon transforms along with the saved local pose of each part
 * and weapon. Its methods swap a part's model, return parts and weapons to their bones, delete
 * them, and show them on a layer. The arrays parts/partPoints and weapons/weaponPoints are
 * parallel and indexed alike.
 */
using UnityEngine;
using UnitSpace;

public class PartsBone : MonoBehaviour 
{
	public GenerType generType;
	public string fileName,typeName;
	public GameObject fixedModel;
	public Transform[] missilePoint;
	public Transform[] bones;
	public Transform[] buffs;
	public Transform[] parts;
	public PartPoint[] partPoints;
	public Transform[] weapons;
	public PartPoint[] weaponPoints;
	/// <summary>
	/// The old part's layer is read before the part is destroyed. A PartModelSpawn with zero delay
	/// then builds the replacement on a later frame.
	/// </summary>
	public void UpdateBoneModel(PartsModel partsModel){
		int thisBone=(int)partsModel.boneType;
		int layer=parts[thisBone].gameObject.layer;
		GameObject oldPart=parts[thisBone].gameObject;
		Destroy(oldPart);
		PartModelSpawn mono=bones[thisBone].gameObject.AddComponent<PartModelSpawn>();
		mono.BastData(this,thisBone,partsModel.partId,layer,0);
	}
	public void ModelsBackAtOnce(){
		PartsBackAtOnce();
		WeaponsBackAtOnce();
	}
	/// <summary>
	/// Strips any Rigidbody and MeshCollider, removing the collider only when a Rigidbody is
	/// present. It then reparents each part to its recorded bone with its saved local pose. Every
	/// entry in parts must be non-null.
	/// </summary>
	public void PartsBackAtOnce(){
		for(int i=0;i<parts.Length;i++){
			Rigidbody rb=parts[i].gameObject.GetComponent<Rigidbody>();
			MeshCollider mc=parts[i].gameObject.GetComponent<MeshCollider>();
			if(rb){
				DestroyImmediate(rb);
				DestroyImmediate(mc);
			}
			parts[i].parent=partPoints[i].parent;
			parts[i].localPosition=partPoints[i].location;
			parts[i].localEulerAngles=partPoints[i].rotation;
			parts[i].localScale=partPoints[i].scale;
		}
	}
	/// <summary>
	/// Works like PartsBackAtOnce but uses a deferred Destroy, so the physics components remain
	/// until the end of the frame.
	/// </summary>
	public void WeaponsBackAtOnce(){
		for(int i=0;i<weapons.Length;i++){
			Rigidbody rb=weapons[i].gameObject.GetComponent<Rigidbody>();
			MeshCollider mc=weapons[i].gameObject.GetComponent<MeshCollider>();
			if(rb){
				Destroy(rb);
				Destroy(mc);
			}
			weapons[i].parent=weaponPoints[i].parent;
			weapons[i].localPosition=weaponPoints[i].location;
			weapons[i].localEulerAngles=weaponPoints[i].rotation;
			weapons[i].localScale=weaponPoints[i].scale;
		}
	}
	/// <summary>
	/// Moving everything under one temporary object lets a single Destroy remove it all. Null
	/// entries are skipped.
	/// </summary>
	public void DeletePartsBoneModel(){
		GameObject delete=new GameObject("delete");
		for(int i=0;i<parts.Length;i++){
			if(parts[i])parts[i].transform.parent=delete.transform;
		}
		for(int i=0;i<weapons.Length;i++){
			if(weapons[i])weapons[i].transform.parent=delete.transform;
		}
		if(fixedModel)fixedModel.transform.parent=delete.transform;
		Destroy(delete);
	}
	/// <summary>
	/// Puppet models keep their weapons. For any other kind, the array is emptied after the weapons
	/// are destroyed.
	/// </summary>
	public void DeleteWeapon(){
		if(generType!=GenerType.puppet){
			for(int i=0;i<weapons.Length;i++){			
				Destroy(weapons[i].gameObject);
			}	
			weapons=new Transform[0];	
		}
	}
	public void ShowModelReneder(int layer){
		foreach(Transform each in parts){
			each.renderer.enabled=true;
			each.gameObject.layer=layer;
		}
		// Weapons are shown only for the human and puppet kinds.
		if(generType==GenerType.human||generType==GenerType.puppet){
		foreach(Transform w in weapons){
			w.renderer.enabled=true;
			w.gameObject.layer=layer;
		}}
	}
}
