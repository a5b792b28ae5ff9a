namespace UnitSpace
{
	/// <summary>
	/// Names are the bone transform names of a humanoid model, and the value indexes its bone
	/// arrays of 14. Only the bones named in code are listed; the models add theirs.
	/// </summary>
	public enum PartType
	{
		head,
		upperarm_L,
		upperarm_R
	}
}
