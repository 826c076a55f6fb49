/*
 * Declares the measured-circle contract: compute from a cloud, update the nominal, extract points,
 * and read radius spread and circularity.
 */
using valradex.Data.Cloud;
using System;

namespace valradex.Data.Feature
{
    public interface IMMF_Circle : IMMFeature, IMGComp, IWrapper, IDisposable
    {
		new void Reset(bool iFullDelete = true);
		/// <summary>
		/// Points outside the fit can be collected into oOtherPoints when a cloud is passed.
		/// </summary>
		int UpdateMeasuredFeature(Cloud.IMPointCloud oOtherPoints = null, ProgressDelegate iProgressBar = null);
		int UpdateNominalFeature();
		int ExtractCloud();

		int SetNominal(IMFCircle iNominalFeature);
		new IMFCircle getNominal();
		new IMFCircle getResult();

		double GetMinRadius();
		double GetMaxRadius();
		double GetCircularity();
	};

}
