/*
 * Builds a hidden set of unit templates from an XML asset and records which model parts they need.
 * UnitTypeCreate clears any earlier set and parses filePath in UnitTypeAssign, which makes one
 * default unit per root element and fills its State through FightDataIsXML. It then collects the
 * templates with GetPrefabs and deactivates their container. HumanoidData and GenericsData add
 * each distinct part id or model name to modelManage once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Globalization;
using UnitSpace;


public class ScreenUnitType : MonoBehaviour {
	public string filePath;
	public Transform parents;
	public GameObject[] unitType;
	public GameObject saveUnits;
	public GameObject human,generic;
	public ModelManage modelManage;

	private void Awake () {
		// Data.unitType receives the array object held at Awake; a later GetPrefabs gives unitType
		// a new array and does not change what Data.unitType refers to.
		Data.screenUnit=this;
		Data.unitType = unitType;
	}
	
	public void GetPrefabs () {
		// With parents unset, the existing array is kept; otherwise it is rebuilt in sibling
		// order.
		if(!parents){return;}
		unitType = new GameObject[parents.childCount];
		for(int i=0;i<unitType.Length;i++){
			unitType[i] = parents.GetChild(i).gameObject;
		}
	}

	public void UnitTypeCreate () {
		// DestroyImmediate lets an earlier set be replaced outside play mode as well as during it.
		if(saveUnits){
			DestroyImmediate(saveUnits);
		}
		if(modelManage){
			// Emptied first so the lists hold only the parts referenced by this run's file.
			modelManage.humanoids = new int[0];
			modelManage.generics = new string[0];
		}
		saveUnits = new GameObject("saveUnits");
		saveUnits.transform.parent = transform;
		
		UnitTypeAssign(filePath);
		
		// Order matters: units are parented into saveUnits during UnitTypeAssign, and parents must
		// point at it before GetPrefabs collects them.
		parents = saveUnits.transform;
		GetPrefabs();
		// Deactivated last, so the templates stay out of the running scene while still usable as
		// sources.
		saveUnits.SetActive(false);
	}
	
	/// <summary>
	/// Xmls the unit type assign.
	/// </summary>
	/// <param name="filePath">File path.</param>
	private void UnitTypeAssign (string filePath) {
		XmlDocument xmlDoc = new XmlDocument();
		xmlDoc = LoadXmlPathAsset(filePath);
		XmlNodeList nodes = xmlDoc.DocumentElement.ChildNodes;
		foreach (XmlElement element in nodes) {
			// Each root element gets its own instance of the default unit, and ResetUnitBaseData
			// runs before any XML value is applied.
			GameObject mo = (GameObject)Instantiate(Resources.Load("unit/defaultUnit"));
			
			State state = mo.GetComponent<State>();
			state.ResetUnitBaseData();
			state.filePath = filePath;
			// A missing or non-numeric id makes int.Parse throw, which stops the remaining
			// elements.
			state.dataId = int.Parse(element.GetAttribute("id"));
			mo.name = element.GetAttribute("name");
			// Named as a unit made from a prefab is (Unit.SummonUnit), for what shows a template's
			// name (the movie talk's speaker).
			state.unitName = mo.name;
			FightDataIsXML(state,element.ChildNodes);
			mo.transform.parent = saveUnits.transform;
		}
	}
	
	/// <summary>
	/// Dispatches on each child element's name. Unknown names are skipped, and a section that
	/// appears twice is applied twice, with the later values winning for plain assignments.
	/// </summary>
	private void FightDataIsXML (State state,XmlNodeList eNodes) {
		foreach (XmlElement element in eNodes) {
			switch (element.Name) {
			case "base":
				state.level = int.Parse(element.GetAttribute("level"));
				state.action = element.GetAttribute("action");
				state.isAuto = bool.Parse(element.GetAttribute("isAuto"));
				// Enum.Parse is case-sensitive here and throws on a name that isn't in the enum.
				state.raceType = (RaceType)System.Enum.Parse(typeof(RaceType), element.GetAttribute("raceType"));
				state.unitType = (UnitType) System.Enum.Parse(typeof(UnitType), element.GetAttribute("unitType"));
				break;
			case "model":
				// modelSize is in tenths, so modelSize="15" gives a uniform scale of 1.5.
				state.transform.localScale = Vector3.one * int.Parse(element.GetAttribute("modelSize")) * 0.1f;
				state.modelType = (ModelType) System.Enum.Parse(typeof(ModelType),element.GetAttribute("modelType"));
				// Only humanoid and generic models are registered with modelManage; unaction
				// models get a deathTime of 1 instead.
				switch (state.modelType) {
				case ModelType.humanoid:
					state.partId = int.Parse(element.GetAttribute("partId"));
					state.partsModel = Data.LoadPartsBoneDataXml(state.partId);
					HumanoidData(state.partId);
					break;
				case ModelType.generic:
					state.modelName = element.GetAttribute("modelName");
					GenericsData(state.modelName);
					break;
				case ModelType.unaction:
					state.modelName = element.GetAttribute("modelName");
					state.deathTime = 1;
					break;
				}
				break;
			case "player":
				state.ctrlType = (CtrlType)System.Enum.Parse(typeof(CtrlType), element.GetAttribute("ctrlType"));
				state.IsActive = bool.Parse(element.GetAttribute("IsActive"));
				state.xp = int.Parse(element.GetAttribute("xpValue"));
				state.gold = int.Parse(element.GetAttribute("reward"));
				break;
			case "damage":
				state.IsNoAtk = bool.Parse(element.GetAttribute("noAtk"));
				state.isRemote = bool.Parse(element.GetAttribute("isRemote"));
				// The missile object is made once per unit, so a second damage section updates
				// noAtk and isRemote but leaves the missile, speed and rate as first read.
				if(!state.missileDefault){
					state.missileDefault = new GameObject("missileDefault",typeof(Missile));
					Missile mis = state.missileDefault.GetComponent<Missile>();
					mis.misName=element.GetAttribute("missile");
					// Floats use the invariant culture, so "0.5" reads the same under any system
					// locale; the int fields use the current culture.
					state.misSpd= float.Parse(element.GetAttribute("misSpd"), CultureInfo.InvariantCulture);
					state.misRate= float.Parse(element.GetAttribute("misRate"), CultureInfo.InvariantCulture);
					mis.misSpd = state.misSpd;
					mis.misRate = state.misRate;
					state.missileDefault.transform.parent = state.transform;
				}
				break;
			case "attack":
				state.atkRange = float.Parse(element.GetAttribute("atkRange"), CultureInfo.InvariantCulture);
				UnitBase.DamageRangeBase (state,float.Parse(element.GetAttribute("damRange"), CultureInfo.InvariantCulture));
				state.buffer = float.Parse(element.GetAttribute("buffer"), CultureInfo.InvariantCulture);
				state.damPoint = float.Parse(element.GetAttribute("damPoint"), CultureInfo.InvariantCulture);
				state.diceNum = int.Parse(element.GetAttribute("diceNum"));
				state.diceSides = int.Parse(element.GetAttribute("diceSide"));
				break;
			case "weapon":
				// Three slots are always made, and an absent boneN or modelN attribute leaves an
				// empty string in that slot.
				state.weaponBone = new WeaponBone[3];
				state.weaponBone[0] = new WeaponBone();
				state.weaponBone[0].bone = element.GetAttribute("bone1");
				state.weaponBone[0].model = element.GetAttribute("model1");
				state.weaponBone[1] = new WeaponBone();
				state.weaponBone[1].bone = element.GetAttribute("bone2");
				state.weaponBone[1].model = element.GetAttribute("model2");
				state.weaponBone[2] = new WeaponBone();
				state.weaponBone[2].bone = element.GetAttribute("bone3");
				state.weaponBone[2].model = element.GetAttribute("model3");
				break;
			case "state":
				UnitBase.HPMaxBase(state,float.Parse(element.GetAttribute("Hp"), CultureInfo.InvariantCulture));
				UnitBase.HPRestoreBase(state,float.Parse(element.GetAttribute("HpRestore"), CultureInfo.InvariantCulture));
				UnitBase.APMaxAdd(state,float.Parse(element.GetAttribute("Ap"), CultureInfo.InvariantCulture));
				UnitBase.APRestoreBase(state,float.Parse(element.GetAttribute("ApRestore"), CultureInfo.InvariantCulture));
				UnitBase.MPMaxBase(state,float.Parse(element.GetAttribute("Mp"), CultureInfo.InvariantCulture));
				UnitBase.MPRateRestoreBase(state,float.Parse(element.GetAttribute("MpRestore"), CultureInfo.InvariantCulture));
				break;
			case "fight":
				state.attackType = (DamageType) System.Enum.Parse(typeof(DamageType),element.GetAttribute("atkType"));
				UnitBase.AttackBase(state,float.Parse(element.GetAttribute("atk"), CultureInfo.InvariantCulture));//攻击力
				UnitBase.AttackSpeedBase(state, float.Parse(element.GetAttribute("atkSpd"), CultureInfo.InvariantCulture));
				UnitBase.DefenseBase(state,float.Parse(element.GetAttribute("def"), CultureInfo.InvariantCulture));//防御力
				UnitBase.MoveSpeedBase(state,float.Parse(element.GetAttribute("movSpd"), CultureInfo.InvariantCulture));
				UnitBase.MagicDefenseBase(state,float.Parse(element.GetAttribute("magicDef"), CultureInfo.InvariantCulture));
				break;
			case "special":
				UnitBase.KnockBase(state,float.Parse(element.GetAttribute("knock"), CultureInfo.InvariantCulture));
				UnitBase.KnockPowerBase(state,float.Parse(element.GetAttribute("knockPower"), CultureInfo.InvariantCulture));
				UnitBase.MissBase(state,float.Parse(element.GetAttribute("miss"), CultureInfo.InvariantCulture));
				UnitBase.SuckBloodBase(state,float.Parse(element.GetAttribute("suckBlood"), CultureInfo.InvariantCulture));//吸血
				break;
			}
		}
	}
	
	/// <summary>
	/// Appends index only if it isn't listed yet, so a part shared by several units appears once;
	/// GenericsData does the same for model names.
	/// </summary>
	private void HumanoidData (int index) {
		if(!modelManage){return;}
		int id = System.Array.IndexOf(modelManage.humanoids,index);
		if(id==-1){
			int[] temp = {index};
			modelManage.humanoids = ArrayMerge(modelManage.humanoids,temp);
		}
	}
	
	private void GenericsData (string info) {
		if(!modelManage){return;}
		int id = System.Array.IndexOf(modelManage.generics,info);
		if(id==-1){
			string[] temp = {info};
			modelManage.generics = ArrayMerge(modelManage.generics,temp);
		}
	}
	
	/// <summary>
	/// Concatenates into a new array, so [3, 5] and [7] give [3, 5, 7], and neither input is
	/// changed.
	/// </summary>
	private T[] ArrayMerge<T> (T[] arr,T[] other) {
		T[] arrNew = new T[arr.Length+other.Length];
		arr.CopyTo(arrNew,0);
		other.CopyTo(arrNew,arr.Length);
		return arrNew;
	}
	
	/// <summary>
	/// 加载xml文件
	/// </summary>
	/// <returns>The xml path asset.</returns>
	/// <param name="filePath">File path.</param>
	private XmlDocument LoadXmlPathAsset (string filePath) {
		XmlDocument xmlDoc = new XmlDocument();
		TextAsset textAsset = Resources.Load(filePath) as TextAsset;
		if(textAsset){
			MemoryStream stream = new MemoryStream(textAsset.bytes);
			XmlReader reader=XmlReader.Create(stream);
			xmlDoc.Load(reader);
		}
		return xmlDoc;
	}
}
