using valradex;
using valradex.Data.Feature;

using belleLix.AutomotiveFeature.Data;

namespace belleLix.AutomotiveFeature.Fastener.TBolt.LH
{
	/// <summary>
	/// TBolt check inputs, where each Offset places a section limit along the cylinder axis.
	/// </summary>
	public class Input
	{
		public IWrapper Reference; ///< [in] Reference of the TBolt.
		public IMFCylinder NominalCylinder; ///< [in] Nominal Feature.
		/// <summary>
		/// Offset1 and Offset2 must be at least -1.1 mm; for example, -1.2 is out of range.
		/// </summary>
		public double Offset1;             ///< [in] Offset between the bottom of the nut and the bottom of the TBolt. Cannot be less than –1.1 mm. This parameter sets the lower limit of the thread section.
		public double Offset2;             ///< [in] Offset between the top of the nut and the bottom of the collar. Cannot be less than –1.1 mm. This parameter sets the lower limit of the collar section.
		public double Offset3;             ///< [in] Offset between the bottom of the collar and the top of the collar.
		public double Offset4;             ///< [in] Offset between the highest point of the cross section measurement and the meltario.
		public double H1;                  ///< Height of the nut (in the axial direction).
		public double H2;                  ///< Height of the collar (in the axial direction).
		public double H3;                  ///< Turn out height of the thread.
		/// <summary>
		/// Despite the H prefix, H4 is described as an angle, not a height.
		/// </summary>
		public double H4;                  ///< Lean Angle of the first point of the feature. 
	}

	/// <summary>
	/// OptionalData contents vary with the feature type.
	/// </summary>
	public class Output
	{
		public IMFCylinder ComputedCylinder; ///< [out] Computed feature.
		public AdditionalOutput OptionalData;///< [out, optionnal] Seed points, weldfleches, ... depending on feature.
	}
}
