/*
 * Result pairs an ExitCode with an Output; the explicit int base is the usual enum base, so values
 * run from Success at zero to ExceptionOccurred at eight.
 */
namespace belleLix.Algo.Section.CloudPlaneSection
{
	public enum ExitCode : int
	{
		Success,
		EmptyCloud,
		InvalidNormal,
		InvalidDistanceBetweenPlanes,
		InvalidPlaneThickness,
		InvalidChainingDistance,
		IncoherentInputs,
		NoSection,
		ExceptionOccurred,
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
