/*
 * Holds the rules for dropping a body part. Start makes sure the trigger controller has a
 * Death_DorpPart and hands it this component through Mono, and this component stays on the unit.
 * ReadyToDorp rolls the chance and, on success, picks a part id, a bone id and a string of
 * property buffs, which PartId, BoneId and Adds then return.
 */
using UnityEngine;
using UnitSpace;

public class Action_DorpPart : MonoBehaviour
{
	public int pro = 15;
	public int minSize = 1;
	public int maxSize = 1;
	public int needLevel = 0;
	
	public DorpPart dorpPart = DorpPart.allModels;
	public GameObject part;
	public int minLevel = 0;
	public int maxLevel = 0;
	public int surePart = 0;
	public int[] partList;
	
	public DorpBone dorpBone = DorpBone.allBones;
	public PartType sureBone;
	public int[] boneList;

	public DorpProp dorpProp = DorpProp.allProps;
	public int sureProp = 0;
	public int[] propList;

	int partId = 0;
	int boneId = 0;
	string adds;
	BoneBuff[] boneBuff;

	void Start()
	{
		State state = GetComponent<State>();
		Death_DorpPart money= state.triggerCtrl.GetComponent<Death_DorpPart>();
		if(!money)
		{
			money = state.triggerCtrl.gameObject.AddComponent<Death_DorpPart>();
		}
		money.Mono = this;
	}

	string SpawnBoneBuffAdds()
	{
		string needAdds = string.Empty;
		// Random.Range with ints excludes the upper bound, so the count runs from minSize to
		// maxSize - 1; with the defaults 1 and 1 it is 1.
		int rNum = Random.Range(minSize,maxSize);
		boneBuff = new BoneBuff[rNum];
		for(int i = 0;i < rNum; i++)
		{
			boneBuff[i] = new BoneBuff();
			// The ensure mode leaves sureProp as set, and it is used as an index into propList,
			// not as a property id.
			switch(dorpProp)
			{
               case DorpProp.randomList:
				sureProp = Random.Range(0,propList.Length);
                   break;
               case DorpProp.allProps:
				sureProp = Random.Range(0,propList.Length);
                   break;
			}
            boneBuff[i].proId = propList[sureProp];
			boneBuff[i].level = Random.Range(minLevel,maxLevel);
			boneBuff[i].type = needLevel;
			if(needAdds.Length > 0)
			{
				needAdds += "|";
			}
			needAdds += boneBuff[i].proId + "/" + boneBuff[i].level + "/" + boneBuff[i].type;
		}
		return needAdds;
	}

	public bool ReadyToDorp()
	{
		// Random.Range(1,99) yields 1 to 98, so the drop goes ahead only when pro exceeds the
		// roll: with pro 15 that is rolls 1 to 14, 14 chances in 98.
		if(pro <= Random.Range(1,99))
		{
			return false;
		}

        switch (dorpPart)
        {
            case DorpPart.ensure:
				partId = surePart;
                break;
            case DorpPart.randomList:
				partId = partList[Random.Range(0,partList.Length)];
                break;
            case DorpPart.formUnit:
		        State state = GetComponent<State>();
				partId = state.partId;
                break;
            case DorpPart.allModels:
				int num = Data.modelManage.humanModel.Length;
				partId = Random.Range(0,num);
                break;
        }

        switch (dorpBone)
        {
            case DorpBone.ensure:
                boneId = (int)sureBone;
                break;
            case DorpBone.randomList:
				int rd = Random.Range(0,boneList.Length);
                boneId = boneList[rd];
                break;
            case DorpBone.allBones:
				string[] names = System.Enum.GetNames(typeof(PartType));
				int rB = Random.Range(0,names.Length);
				boneId = rB;
                break;
        }
		
        // For ensure and allProps, propList is replaced by the eleven base properties from
        // BaseProp; randomList keeps the list set in the inspector.
        switch (dorpProp)
        {
            case DorpProp.ensure:
				propList = BaseProp();
                break;
            case DorpProp.allProps:
				propList = BaseProp();
                break;
        }
		adds = SpawnBoneBuffAdds();
		return true;
	}
	
    //获取基础属性
	public int[] BaseProp()
	{
		string[] name = {
			"def",
			"immuneDam",
			"HP",
			"soul",
			"force","agility","anger",
			"command","intellect","politics","strategy"
		};
		int[] props = new int[name.Length];
		for(int i = 0; i < name.Length; i++)
		{
			props[i] = (int)System.Enum.Parse(typeof(PropertyType),name[i]);
		}
		return props;
	}

	public int PartId
	{
		get{ return partId; }
	}

	public int BoneId
	{
		get{ return boneId; }
	}

	public string Adds
	{
		get{ return adds; }
	}
}
