using valradex;
using valradex.Data.Feature;

using belleLix.AutomotiveFeature.Data;

namespace belleLix.AutomotiveFeature.Fastener.Thread.LD
{
	/// <summary>
	/// Thread check inputs, with Offset1 and Offset2 each at least -1.1 mm; H1 is the tightening
	/// height and H2 the collar height.
	/// </summary>
	public class Input
	{
		public IWrapper Reference; ///< [in] Reference of the LD.
		public IMFCylinder NominalCylinder; ///< [in] Nominal Feature.
		public double Offset1;             ///< [in] Offset between the tightening and the rack. Cannot be less than –1.1 mm. This parameter sets the lower limit of the tightening section.
		public double Offset2;             ///< [in] Offset between the cone and the collar. Cannot be less than –1.1 mm. This parameter sets the lower limit of the collar section.
		public double H1;                  ///< Tightening height.
		public double H2;                  ///< Height of the collar.
	}

	public class Output
	{
		public IMFCylinder ComputedCylinder; ///< [out] Computed feature.
		public AdditionalOutput OptionalData;///< [out, optionnal] Seed points, weldfleches, ... depending on feature.
	}
}
