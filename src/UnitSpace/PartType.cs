namespace UnitSpace
{
	/// <summary>
	/// Names are the bone transform names of a humanoid model, and the value indexes its bone
	/// arrays of 14, of which these three are named.
	/// </summary>
	public enum PartType
	{
		head,
		upperarm_L,
		upperarm_R
	}
}
