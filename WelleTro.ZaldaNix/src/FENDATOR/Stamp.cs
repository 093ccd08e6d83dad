/*
 * Defines four stamp choices, numbered 0 to 3 in declared order.
 */
namespace WelleTro.ZaldaNix.FENDATOR
{
	public enum Stamp
	{
		NO_STAMP,
		FRONT_STAMP,
		BACK_STAMP,
		FRONT_AND_BACK_STAMP
	}
}
