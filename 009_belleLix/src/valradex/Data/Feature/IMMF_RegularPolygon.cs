/*
 * Declares the measured regular-polygon contract; the results come back typed as
 * IMFRegularPolygon.
 */
using valradex.Data.Cloud;
using System;

namespace valradex.Data.Feature
{
    public interface IMMF_RegularPolygon : IMMFeature, IMGComp, IWrapper, IDisposable
    {
		new void Reset(bool iFullDelete = true);
		new int UpdateMeasuredFeature(Cloud.IMPointCloud oOtherPoints = null, ProgressDelegate iProgressBar = null);
		new int UpdateNominalFeature();
		new int ExtractCloud();

		/// <summary>
		/// Unlike the circle, the nominal setter takes a general IMGFeature instead of a polygon
		/// type.
		/// </summary>
		new int SetNominal(IMGFeature iNominalFeature);
        new IMFRegularPolygon getNominal();
        new IMFRegularPolygon getResult();
	};
}
