/*
 * Defines two measurement units: UNIT_MM is 0 and UNIT_INCH is 1.
 */
namespace WelleTro.ZaldaNix.FENDATOR
{
	public enum Unit
	{
		UNIT_MM,
		UNIT_INCH
	}
}
