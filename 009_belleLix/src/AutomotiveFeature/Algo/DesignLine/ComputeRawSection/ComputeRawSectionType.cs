/*
 * Result pairs an ExitCode with an Output; LicenseError is six here, so its number differs between
 * DesignLine namespaces.
 */
namespace belleLix.AutomotiveFeature.Algo.DesignLine.ComputeRawSection
{
	public enum ExitCode
	{
		Success,
		Error,
		Exception,
		SectionError,
		ChainingError,
		PointNotOnSection,
		LicenseError,
		EmptyMesh,
		InvalidPosition
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
