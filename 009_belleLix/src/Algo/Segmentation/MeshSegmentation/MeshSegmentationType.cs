namespace belleLix.Algo.Segmentation.MeshSegmentation
{
	/// <summary>
	/// The values run from Success 0 to ExceptionOccurred 6 in the order written. Each Bad code
	/// names the threshold that was rejected.
	/// </summary>
	public enum ExitCode
	{
		/// <summary>
		/// The segmentation was performed successfully
		/// </summary>
		Success,

		/// <summary>
		/// The mesh in input was empty
		/// </summary>
		EmptyMesh,

		/// <summary>
		/// The angle threshold was not valid
		/// </summary>
		BadAngleThreshold,

		/// <summary>
		/// The merge max distance threshold was not valid
		/// </summary>
		BadMergeMaxDistance,

		/// <summary>
		/// The min region area threshold was not valid
		/// </summary>
		BadMinRegionArea,

		/// <summary>
		/// The classification max distance threshold was not valid
		/// </summary>
		BadClassificationMaxDistance,

		/// <summary>
		/// Another exception occurred
		/// </summary>
		ExceptionOccurred
	}


	/// <summary>
	/// Each shape has its own bit, so values combine with | (Plane | Cylinder = 9). All is 255,
	/// which sets bits 16 to 128 as well, beyond the named shapes.
	/// </summary>
	public enum FeatureExtraction
	{
		/// <summary>
		/// There is no zero member, so default(FeatureExtraction) is 0, which selects no shape and
		/// has no name.
		/// </summary>
		Plane = 1,
		Sphere = 2,
		Cone = 4,
		Cylinder = 8,
		All = 255,
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
