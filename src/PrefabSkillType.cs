/*
 * Caches one inactive instance per skill model, loaded from Resources/skillType and kept under
 * this object, and registers itself as Data.skillType. GetPrefab instantiates a name only the
 * first time it is asked for.
 */
using UnityEngine;
using System.Linq;

public class PrefabSkillType : MonoBehaviour {
	
	
	//属性
	[HideInInspector]public string[] prefabNames;			//预约加载的列表技能模型名
	[HideInInspector]public GameObject[] prefabs;
	int skillIndex;
	/// <summary>
	/// Both arrays start with count slots and grow by count each time they fill.
	/// </summary>
	int count = 2;									//当列表数量加满，列表数量重新累加两位
	
	//列表
	void Awake () {
		
		Data.skillType = this;
		prefabNames = new string[count];
		prefabs = new GameObject[count];
	}
	
	//添加预约加载模型列表
	int AddPrefabNames(string skillName){
		
		Object mainAsset = Resources.Load("skillType/"+skillName);
		
		int i = skillIndex;
		prefabNames[i] = skillName;
		prefabs[i] = (GameObject)Instantiate(mainAsset);	
		prefabs[i].name = skillName;
		prefabs[i].transform.parent = transform;
		prefabs[i].SetActive(false);
		skillIndex ++;
		
		// The arrays grow as soon as the last slot is used, so the next add always has room. With
		// count 2, the third name is stored in arrays of length 4.
		if(skillIndex == prefabNames.Length)
		{
			System.Collections.Generic.List<string> rows = new System.Collections.Generic.List<string>(skillIndex);
			System.Collections.Generic.List<GameObject> _rows = new System.Collections.Generic.List<GameObject>(skillIndex);
			rows = prefabNames.ToList();
			_rows = prefabs.ToList();
			prefabNames = new string[skillIndex + count];
			prefabs = new GameObject[skillIndex + count];
			rows.CopyTo(prefabNames);
			_rows.CopyTo(prefabs);
		}
		return i;
	}
	
	//当调用加载的模型名预约加载过，直接用该模型，没有则添加
	public GameObject GetPrefab(string skillName){
		
		int skillId = System.Array.IndexOf(prefabNames, skillName);
		
		if(skillId == -1)
		{
			skillId = AddPrefabNames(skillName);
		}
		
		return prefabs[skillId];
	}
	
}
