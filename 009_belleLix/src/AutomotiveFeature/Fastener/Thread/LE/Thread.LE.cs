using valradex;
using valradex.Data.Feature;

using belleLix.AutomotiveFeature.Data;

namespace belleLix.AutomotiveFeature.Fastener.Thread.LE
{
	/// <summary>
	/// Thread check inputs, with Offset1 and Offset2 each at least -1.1 mm.
	/// </summary>
	public class Input
	{
		public IWrapper Reference; ///< [in] Reference of the LE.
		public IMFCylinder NominalCylinder; ///< [in] Nominal Feature.
		public double Offset1;             ///< [in] Offset between the bottom of the nut and the bottom of the LE. Cannot be less than –1.1 mm. This parameter sets the lower limit of the thread section.
		public double Offset2;             ///< [in] Offset between the top of the nut and the bottom of the body. Cannot be less than –1.1 mm. This parameter sets the lower limit of the body section.
		public double H1;                  ///< Height of the nut (in the axial direction).
		public double H2;                  ///< Height of the body (in the axial direction).
	}

	public class Output
	{
		public IMFCylinder ComputedCylinder; ///< [out] Computed feature.
		public AdditionalOutput OptionalData;///< [out, optionnal] Seed points, weldfleches, ... depending on feature.
	}
}
