/*
 * Result pairs an ExitCode with an Output; EmptySection is four.
 */
namespace belleLix.AutomotiveFeature.Algo.DesignLine.FilterSharpSides
{
	public enum ExitCode
	{
		Success,
		Error,
		Exception,
		LicenseError,
		EmptySection

	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
