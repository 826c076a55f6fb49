/*
 * Declares the measured-cylinder contract, with radius extremes, cylindricity and cylinder-typed
 * nominal and result accessors.
 */
using valradex.Data.Cloud;
using System;

namespace valradex.Data.Feature
{
	public interface IMMF_Cylinder : IMMFeature, IMGComp, IWrapper, IDisposable
    {
		double GetMinRadius();
		double GetMaxRadius();
		double GetCylindricity();

		new void Reset(bool iFullDelete = true);
		int UpdateMeasuredFeature(Cloud.IMPointCloud oOtherPoints = null, ProgressDelegate iProgressBar = null);
		int UpdateNominalFeature();
		int ExtractCloud();

		/// <summary>
		/// Takes an IMFCylinder, so a wrongly typed nominal is rejected at compile time.
		/// </summary>
		int SetNominal(IMFCylinder iNominalFeature);
		new IMFCylinder getNominal();
		new IMFCylinder getResult();
	};
}
