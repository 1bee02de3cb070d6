namespace DORMEZO.PELROLIA.FENNERIO.BAF.GeospatialUtilities
{
	/// <summary>
	/// The colour ramp kinds a map legend's RampIdx names (ColorRampType type in the legend XML).
	/// </summary>
	public class AlgorithmicColorRampRelatedEnumList
	{
		public const int eRandomColorRamp = 0;
		public const int eRamp = 1;
		public const int ePresetColorRamp = 2;
		public const int eMultiPartColorRamp = 3;
	}
}
