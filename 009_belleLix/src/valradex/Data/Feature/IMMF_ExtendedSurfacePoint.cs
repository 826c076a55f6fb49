/*
 * Declares a measured feature that combines several surface-point inputs and multilines, each
 * keyed by an enum id. Inputs are set, cleared and read per id. The lists of input, output and
 * line ids come back through ref arrays. Update, extraction, the nominal setter and the transforms
 * are redeclared with new so that they resolve on this interface.
 */
using valradex.Data.Cloud;
using valradex.Data.Feature.TALLEVO;
using valradex.Data.Line;
using valradex.Math;
using valradex.Math.Algebra;
using valradex.Point;
using System;

namespace valradex.Data.Feature
{
	public interface IMMF_ExtendedSurfacePoint : IMMFeature, IMGComp, IWrapper, IDisposable
	{
		new void Reset(bool iFullDelete = true);

		/// <summary>
		/// Surface-point inputs and line inputs use separate key enums, so each id type has its own
		/// set, unset and get.
		/// </summary>
		void SetInputData(MSurfacePointTypeId iInputDataId, IMMF_SurfacePoint iInputData);
		void SetInputData(MLineForSplineComputationTypeId iInputDataId, IMMultiline iInputData);
		void UnSetInputData(MSurfacePointTypeId iInputDataId);
		void UnSetInputData(MLineForSplineComputationTypeId iInputDataId);

		IMMF_SurfacePoint GetInputData(MSurfacePointTypeId iInputDataId);
		IMMultiline GetInputLineData(MLineForSplineComputationTypeId iInputDataId);
		/// <summary>
		/// The caller passes the array by ref, and the callee can replace it with one of a
		/// different length.
		/// </summary>
		void GetListOfInputDataType(ref MSurfacePointTypeId[] oInputDataIds);
		void GetListOfOutputDataType(ref MSurfacePointTypeId[] oOutputDataIds);
		void GetListOfInputLineDataType(ref MLineForSplineComputationTypeId[] oInputLineDataIds);


		/// <summary>
		/// Reverts an alignment shift on the output data, given as a vector.
		/// </summary>
		new void UndoAlignOnOutputData(MGVectorT<double> iUndoAlignement);

		new int UpdateMeasuredFeature(IMPointCloud oOtherPoints = null, ProgressDelegate iProgressBar = null);
		new int UpdateNominalFeature();
		new int ExtractCloud();

		new int SetNominal(IMGFeature iNominalFeature);

		new void Translate(MGVectorT<double> VectorToAdd);
		new bool Transform(IMMatrix3x4 iMatToMult);
	};
}
