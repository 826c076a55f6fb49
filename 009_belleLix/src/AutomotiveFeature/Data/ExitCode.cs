/*
 * Shared exit codes in which zero to eleven are set explicitly and later members continue
 * implicitly from twelve, so SectionNotPlanar is twenty-six.
 */
namespace belleLix.AutomotiveFeature.Data
{
	public enum ExitCode
	{
		Success = 0,
		WarningsOccurs = 1,
		UnknownError = 2,
		CriticalError = 3,
		LicenseError = 4,
		FileReadError = 5,
		OutputDirWriteError = 6,
		MissingParameter = 7,
		MissingData = 8,
		MissingSettings = 9,
		BadParameter = 10,
		BadData = 11,
		/// <summary>
		/// Implicitly twelve; inserting a member at or above this point shifts every following
		/// value.
		/// </summary>
		ErrorInPointCloudExtraction,
		NoPointsToProcess,
		NotEnoughPointsToProcess,
		TooSparseInputData,
		MeshCreation,
		NoVerticesOrTriangles,
		ImpossibleToProject,
		CannotEvaluateRingbandPoints,
		CannotEvaluateRingbandPlane,
		CannotExtractEdgePoints,
		CannotEvaluateInnerWallCylinder,
		CannotComputeRequestedFeature,
		InvalidContour,
		MissingOffsetForCaseC,
		SectionNotPlanar
	}
}
