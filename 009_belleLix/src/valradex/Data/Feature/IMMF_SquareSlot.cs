/*
 * Declares the measured square-slot contract. It adds an extraction variant, ExtractCloud_EG, that
 * reads input parameters and writes its outcome into an output-information object.
 */
using valradex.Data.Cloud;
using valradex.Data.Feature.TALLEVO;
using System;

namespace valradex.Data.Feature
{
    public interface IMMF_SquareSlot : IMMFeature, IMGComp, IWrapper, IDisposable
    {
		new void Reset(bool iFullDelete = true);
		new int UpdateMeasuredFeature(Cloud.IMPointCloud oOtherPoints = null, ProgressDelegate iProgressBar = null);
		new int UpdateNominalFeature();
		new int ExtractCloud();
		/// <summary>
		/// Returns void, so its status reaches the caller only through ioOuputInformations.
		/// </summary>
		void ExtractCloud_EG(IMInputParameter iInputParameters, IMOutputInformation ioOuputInformations);

		new int SetNominal(IMGFeature iNominalFeature);
        new IMFSquareSlot getNominal();
        new IMFSquareSlot getResult();
	};
}
