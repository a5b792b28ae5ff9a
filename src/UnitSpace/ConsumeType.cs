/*
 * Declares four values, with NULL as zero before HP, MP and AP.
 */
namespace UnitSpace
{
	public enum ConsumeType
	{
		NULL,
		HP,
		MP,
		AP
	}
}
