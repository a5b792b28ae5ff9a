/*
 * Declares four values: ensure as zero, then randomList, formUnit and allModels.
 */
namespace UnitSpace
{
	public enum DorpPart
	{
		ensure,
		randomList,
		formUnit,
		allModels
	}
}
