using System;

namespace UnitSpace
{
	/// <summary>
	/// One row of the shop: the prefab is file + "/" + type.
	/// </summary>
	[Serializable]
	public class GoodInfo
	{
		public string type;
		public string file;
		public int level;
		public int price;
	}
}
