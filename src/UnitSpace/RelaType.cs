namespace UnitSpace
{
	/// <summary>
	/// Skills and filters hold one flag per value in a bool[5] indexed by the value, so the order
	/// is fixed: for example {false,false,true,false,false} picks enemies only.
	/// </summary>
	public enum RelaType
	{
		self,
		friend,
		enemy,
		neutral,
		destruct
	}
}
