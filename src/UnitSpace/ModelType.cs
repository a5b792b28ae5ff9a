namespace UnitSpace
{
	/// <summary>
	/// Names are parsed from the modelType attribute of unit data.
	/// </summary>
	public enum ModelType
	{
		humanoid,
		generic,
		unaction
	}
}
