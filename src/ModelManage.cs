/*
 * Caches model prefabs loaded from Resources, indexed by ids read from an XML text asset.
 * XmlDataDone must run before anything else, because it fills the humanoid and generic name tables
 * and sizes the caches. Each humanoid model is instantiated once as an inactive child and split
 * into per-part prefabs in humanList[partType].prefab[id]. Generic models are cached whole in
 * genericList. RequireModel clears the children and preloads the listed ids; any other id loads on
 * its first request.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using UnitSpace;

public class ModelManage : MonoBehaviour 
{
	public int[] humanoids;
	public string[] humanModel;
	public string[] generics;
	public string[] genericModel;
	public ModelList[] humanList;
	public Transform[] humanParts;
	public GameObject[] genericList;
	public string filePath="xmlFile/UnitModel";
	void Awake(){
		Data.modelManage=this;
	}
	public void RequireModel(){
		DeleteOld();
		foreach(int i in humanoids){
			// The count 14 matches the part lists XmlDataDone creates, one for each PartType value
			// from 0 to 13.
			for(int k=0;k<14;k++){
				HumanoidModelPart(i,k);
			}
		}
		foreach(string id in generics){
			GenericModelData(id);
		}
	}
	/// <summary>
	/// Children are collected first because reparenting inside an index loop would shrink
	/// childCount and skip objects. Moving them all under one temporary object lets a single
	/// DestroyImmediate remove them. Cached references to them then test false, so later requests
	/// instantiate the models again.
	/// </summary>
	void DeleteOld(){
		GameObject delete=new GameObject("delete");
		GameObject[] child=new GameObject[transform.childCount];
		for(int i=0;i<transform.childCount;i++){
			child[i]=transform.GetChild(i).gameObject;
		}
		foreach(GameObject each in child){
			each.transform.parent=delete.transform;
		}
		DestroyImmediate(delete);
	}
	//==============================HumanoidModel===============================
	public GameObject HumanoidModelPart(int id,int partType){
		if(!humanParts[id]){
			HumanoidCreate(id);
		}
		return humanList[partType].prefab[id];
	}
	//==============================GenericModel===============================
	public GameObject GenericModelData(string info){
		// If the name is not listed, IndexOf returns -1 and the array access throws an
		// IndexOutOfRangeException.
		int id=System.Array.IndexOf(genericModel,info);
		if(!genericList[id]){
			genericList[id]=(GameObject)Instantiate(Resources.Load("model/generic/"+genericModel[id]));
			genericList[id].name=genericModel[id];
			genericList[id].transform.parent=transform;
			genericList[id].transform.localPosition=Vector3.zero;
			genericList[id].gameObject.SetActive(false);
		}
		return genericList[id];
	}
	/// <summary>
	/// Uses the same lazy load as GenericModelData but returns the Animator's controller. This copy
	/// keeps its instantiated localPosition.
	/// </summary>
	public RuntimeAnimatorController AnimatorCtrl(string info){
		int id=System.Array.IndexOf(genericModel,info);
		if(!genericList[id]){
			genericList[id]=(GameObject)Instantiate(Resources.Load("model/generic/"+genericModel[id]));
			genericList[id].name=genericModel[id];
			genericList[id].transform.parent=transform;
			genericList[id].gameObject.SetActive(false);
		}
		return genericList[id].GetComponent<Animator>().runtimeAnimatorController;
	}
	//==============================Instance===============================
	public void XmlDataDone(){
		XmlData(ref humanModel,"humanoid");
		humanList=new ModelList[14];
		humanParts=new Transform[humanModel.Length];
		for(int i=0;i<14;i++){
			humanList[i]=new ModelList();
			humanList[i].partype=(PartType)i;
			humanList[i].prefab=new GameObject[humanModel.Length];
		}
		XmlData(ref genericModel,"generic");
		genericList=new GameObject[genericModel.Length];
	}
	void HumanoidCreate(int data){
		GameObject thisObject=(GameObject)Instantiate(Resources.Load("model/human/"+humanModel[data]));
		thisObject.name=humanModel[data];
		thisObject.transform.parent=transform;
		thisObject.transform.localPosition=Vector3.zero;
		humanParts[data]=thisObject.transform;
		// Only direct children are enumerated. Each child with a PartModel gets the model id and
		// becomes the prefab for its part type.
		foreach(Transform each in humanParts[data]){
			PartModel mono=each.GetComponent<PartModel>();
			if(mono){
				mono.partId=data;
				humanList[(int)mono.partType].prefab[data]=each.gameObject;
			}
		}
		// The source stays inactive, so only spawned copies show in the scene.
		humanParts[data].gameObject.SetActive(false);
	}
	/// <summary>
	/// The array is sized by the child count, and each child's "index" attribute chooses its slot,
	/// so the indices must run from 0 to count-1. For example, three children with indices 0, 2 and
	/// 1 fill all three slots, and each slot takes its child's "type" attribute.
	/// </summary>
	void XmlData(ref string[] mono,string node){
		XmlDocument xmlDoc=new XmlDocument();
		xmlDoc=LoadXmlPathAsset(filePath);
		XmlNodeList root=xmlDoc.DocumentElement.SelectSingleNode(node).ChildNodes;
		mono=new string[root.Count];
		foreach(XmlElement el in root){			
			int id=int.Parse(el.GetAttribute("index"));			
			mono[id]=el.GetAttribute("type");
		}
	}
	/// <summary>
	/// If the asset is missing, the method returns an empty XmlDocument, and its DocumentElement is
	/// null for XmlData.
	/// </summary>
	XmlDocument LoadXmlPathAsset(string path){
		XmlDocument xmlDoc=new XmlDocument();
		TextAsset textAsset=Resources.Load(path) as TextAsset;
		if(textAsset){
			MemoryStream memoryStream = new MemoryStream(textAsset.bytes);	
			XmlReader reader = XmlReader.Create(memoryStream);
			xmlDoc.Load(reader);
		}
		return xmlDoc;
	}
}
