/*
 * Result pairs an ExitCode with an Output; the codes run from Success at zero through the failure
 * stages to ExceptionOccurred at seven.
 */
namespace belleLix.Algo.Reconstruction.MeshWithConstraintLines
{
	public enum ExitCode
	{
		Success,
		EmptyMultilines,
		EmptyCloud,
		FilteringFailed,
		LinesInsertionFailed,
		FacesExtractionFailed,
		MeshingFailed,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
