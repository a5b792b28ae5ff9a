/*
 * Declares the shared data types of the UnitSpace namespace. Most are Serializable classes of
 * public fields that Unity can show and store as parts of components. There is also a level-lookup
 * helper and a coloured-text struct. EquipLevel converts between an equipment parameter index and
 * its level, using one fixed table per equipment type. The data classes hold nothing beyond fields
 * and default values.
 */
using System;
using UnityEngine;

namespace UnitSpace
{
	public class EquipLevel
	{
		/// <summary>
		/// Each table maps index to level. property has ten entries and active and passive have
		/// five each; every table rises, so each level appears once.
		/// </summary>
		private int[] property = new int[]{1,2,3,4,5,7,9,11,13,15};
		private int[] active = new int[]{3,5,7,13,15};
		private int[] passive = new int[]{3,5,7,13,15};

		/// <summary>
		/// param indexes the table directly, so it must lie in 0–9 for property and 0–4 otherwise,
		/// or the array access throws. Property param 5 gives 7. An EquipType outside the three
		/// cases gives 0.
		/// </summary>
		public int ParamToLevel(EquipType type,int param)
		{
			int level = 0;
			switch(type)
			{
			case EquipType.property:
				level = property[param];
				break;
			case EquipType.active:
				level = active[param];
				break;
			case EquipType.passive:
				level = passive[param];
				break;
			}
			return level;
		}

		/// <summary>
		/// A linear search for the level's index, the inverse of ParamToLevel: LevelToParam(active,
		/// 13) returns 3. A level missing from the table, or an unhandled type, returns 0, the same
		/// result as the first entry.
		/// </summary>
		public int LevelToParam(EquipType type,int level)
		{
			int[] levels = null;
			switch(type)
			{
			case EquipType.property:
				levels = property;
				break;
			case EquipType.active:
				levels = active;
				break;
			case EquipType.passive:
				levels = passive;
				break;
			}
			if(levels != null)
			{
				for(int i = 0; i < levels.Length; i++)
				{
					if(level == levels[i])
						return i;
				}
			}
			return 0;
		}
	}

	[Serializable]
	public class EquipOracle
	{
		public string skillName;
		public int[] iconIndex;
		public string imageName = "oracleA1";
	}

	[Serializable]
	public class TalkInfo
	{
		public int id;
		public float delay;
		public object[] args = new object[0];
	}

	[Serializable]
	public class StoreInfo
	{
		public SkillType skillType;
		public int index;
	}

	[Serializable]
	public class SpeSkill
	{
		public string speSkill;
		public float[] param;
	}

	[Serializable]
	public class UnitsNumber
	{
		public int number;
		public GameObject[] fitUnits;
	}

	[Serializable]
	public class PlayerSet
	{
		public CtrlType ctrlType;
		public int gold;
		public int devote;
		public int[] friends;
		public int[] enemys;
		public int[] neutrals;
		public int[] destruct;
	}

	[Serializable]
	public class TeamSet
	{
		public int team;
		public int[] players;
	}

	[Serializable]
	public class HeroList
	{
		public int[] list;
	}

	[Serializable]
	public class MissileInfo
	{
		public float misSpeed;
		public float misSlope;
		public float offSet_Y;
		public bool isPoint;
		public Transform misPoint;
		public string typeName = "default";
	}

	[Serializable]
	public class SkillMissile
	{
		public bool isBone;
		public bool isTarget;
		public float offSet_Y;
		public string typeName = "default";
		public string misPoint = "chest";
		public float misSpeed = 10.0f;
		public float misSlope = 0.5f;
	}

	[Serializable]
	public class MapInfo
	{
		public string level;
		public int open;
		public int hide;
	}

	[Serializable]
	public class BoneBuff
	{
		public int proId;
		public int level;
		public int type;
	}

	[Serializable]
	public class WeaponBone
	{
		/// <summary>
		/// The defaults are the four-letter text "null", not null references.
		/// </summary>
		public string bone = "null";
		public string model = "null";
	}

	[Serializable]
	public class HatredList
	{
		public GameObject enemy;
		public int hateValue;
	}

	[Serializable]
	public class Goods
	{
		public int dataId;
		public int gridId;
		public int price;
		public GameObject wares;
		public GameObject subjoin;
	}

	[Serializable]
	public class BaseParms
	{
		public float coolDelay;
		public float delayTime;
		public float distance;
		public float range;
		public float gold;
		public float hp;
		public float ap;
		public float mp;
	}

	[Serializable]
	public class BuffEffect
	{
		public GameObject effect;
		public string point;
		public bool isBone;
		public bool isPoint;
	}

	[Serializable]
	public class SpawnEffect
	{
		public GameObject effect;
		public string point;
		public float size;
	}

	[Serializable]
	public class TaskData
	{
		public string saveKey;
		public TaskType taskType;
		public int data;
		public int maxData;
		public int info;
		public bool isFinish;
	}

	[Serializable]
	public class RenovateData
	{
		public int dataId;
		public int partId;
		public int playerId;
		public int prefabId;
		public bool isActive;
		public string dataFile;
		public Vector3 location;
		public Quaternion rotation;
	}

	[Serializable]
	public class Addition
	{
		public AddType type;
		public float rate;
		public bool isPerenct;
		public bool isReduce;
		public bool isInteger;
		public int keyLoc;
	}

	[Serializable]
	public class AddInfo
	{
		public float data;
		public string info;
	}

	[Serializable]
	public class HaloUnits
	{
		public GameObject target;
		public GameObject mono;
	}

	[Serializable]
	public class SaveBar
	{
		public int index;
		public bool awake;
		public int heroId;
		public int level;
		public int date;
		public int time;
		public string saveKey;
	}

	[Serializable]
	public class PartPoint
	{
		public Transform parent;
		public Vector3 parScale;
		public Vector3 location;
		public Vector3 rotation;
		public Vector3 scale;
	}

	[Serializable]
	public class PartsGrid
	{
		/// <summary>
		/// The @ prefix is only verbatim-identifier syntax; the field's name is file.
		/// </summary>
		public string @file;
		public PartType partype;
		public PartData[] partData;
	}

	[Serializable]
	public class PartData
	{
		public int ids;
		public int num;
	}

	[Serializable]
	public class ModelList
	{
		public PartType partype;
		public GameObject[] prefab;
	}

	[Serializable]
	public class PartsModel
	{
		public PartType boneType;
		public int partId;
		public string saveKey;
	}

	[Serializable]
	public class WeaponData
	{
		public Vector3 boneloc;
		public string boneName;
	}

	[Serializable]
	public class DorpInfo
	{
		public string type;
		public int index;
	}

	[Serializable]
	public struct TextColor
	{
		public int line;
		public int length;
		public Color color;
		public Vector2 point;
		public string info;

		/// <summary>
		/// A struct constructor has to assign every field, so length, point and info get zero or
		/// empty values. Only color and line come from the arguments.
		/// </summary>
		public TextColor(Color c,int l)
		{
			color = c;
			line = l;
			length = 0;
			point = Vector2.zero;
			info = string.Empty;
		}
	}
}
