/*
 * Declares the measured-sphere contract, with radius extremes, sphericity and sphere-typed nominal
 * and result accessors.
 */
using valradex.Data.Cloud;
using System;

namespace valradex.Data.Feature
{
    public interface IMMF_Sphere : IMMFeature, IMGComp, IWrapper, IDisposable
    {
		new void Reset(bool iFullDelete = true);
		new int UpdateMeasuredFeature(Cloud.IMPointCloud oOtherPoints = null, ProgressDelegate iProgressBar = null);
		new int UpdateNominalFeature();
		new int ExtractCloud();

		double GetMinRadius();
		double GetMaxRadius();
		double GetSphericity();

		/// <summary>
		/// Takes an IMFSphere, not the general IMGFeature.
		/// </summary>
		int SetNominal(IMFSphere iNominalFeature);
		new IMFSphere getNominal();

		new IMFSphere getResult();
	};
}
