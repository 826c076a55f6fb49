/*
 * Declares the measured round-slot contract, with a slot-typed nominal setter and slot-typed
 * nominal and result getters.
 */
using valradex.Data.Cloud;
using System;

namespace valradex.Data.Feature
{
    public interface IMMF_RoundSlot : IMMFeature, IMGComp, IWrapper, IDisposable
    {
		new void Reset(bool iFullDelete = true);
		new int UpdateMeasuredFeature(Cloud.IMPointCloud oOtherPoints = null, ProgressDelegate iProgressBar = null);
		new int UpdateNominalFeature();
		new int ExtractCloud();

		int SetNominal(IMFRoundSlot iNominalFeature);
		new IMFRoundSlot getNominal();
		new IMFRoundSlot getResult();
	};
}
