namespace System
{
	/// <summary>
	/// Math - Helpers
	/// </summary>
	public static class MathEx
	{
		/// <summary>
		/// The value held within min and max.
		/// </summary>
		public static int MinMax(int value, int min, int max)
		{
			return Math.Min(Math.Max(value, min), max);
		}
	}
}
