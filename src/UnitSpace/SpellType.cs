/*
 * Declares seven values: none as zero, then unit and point, each plain, range or line.
 */
namespace UnitSpace
{
	public enum SpellType
	{
		none,
		unit,
		unit_range,
		unit_line,
		point,
		point_range,
		point_line
	}
}
