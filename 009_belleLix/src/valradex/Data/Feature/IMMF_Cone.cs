/*
 * Declares the measured-cone contract, with cone-typed nominal and result accessors and conicity
 * readings.
 */
using valradex.Data.Cloud;
using System;

namespace valradex.Data.Feature
{
    public interface IMMF_Cone : IMMFeature, IMGComp, IWrapper, IDisposable
    {
		new void Reset(bool iFullDelete = true);
		int UpdateMeasuredFeature(Cloud.IMPointCloud oOtherPoints = null, ProgressDelegate iProgressBar = null);
		int UpdateNominalFeature();
		int ExtractCloud();
		double GetMinConicity();
		double GetMaxConicity();
		double GetConicity();

		/// <summary>
		/// The nominal is typed to IMFCone instead of the IMGFeature parameter on the base
		/// interface.
		/// </summary>
		int SetNominal(IMFCone iNominalFeature);
        new IMFCone getNominal();
        new IMFCone getResult();
	};
}
