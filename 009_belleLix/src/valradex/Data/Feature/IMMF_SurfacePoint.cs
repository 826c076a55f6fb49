/*
 * Declares the measured surface-point contract. It adds an extraction variant that takes input
 * parameters, output information and a sphere center.
 */
using valradex.Data.Cloud;
using System;

namespace valradex.Data.Feature
{
    public interface IMMF_SurfacePoint : IMMFeature, IMGComp, IWrapper, IDisposable
    {
		new void Reset(bool iFullDelete = true);
		new int UpdateMeasuredFeature(IMPointCloud oOtherPoints = null, ProgressDelegate iProgressBar = null);
		new int UpdateNominalFeature();
		new int ExtractCloud();
        /// <summary>
        /// Like the square-slot variant, it reports only through the output-information object, but
        /// it also needs iSphereCenter.
        /// </summary>
        void ExtractCloud_AA(TALLEVO.IMInputParameter iInputParameters, TALLEVO.IMOutputInformation ioOuputInformations, Point.MGPointT<double> iSphereCenter);

        int SetNominal(IMFSurfacePoint iNominalFeature);
        new IMFSurfacePoint getNominal();
        new IMFSurfacePoint getResult();
	};
}
