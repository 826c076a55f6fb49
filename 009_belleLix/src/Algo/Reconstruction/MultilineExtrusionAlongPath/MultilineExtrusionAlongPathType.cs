/*
 * Result pairs an ExitCode with an IMMesh; Success is zero and ExceptionOccurred four.
 */
namespace belleLix.Algo.Reconstruction.MultilineExtrusionAlongPath
{
	using valradex.Data.Surface;

	public enum ExitCode
	{
		Success,
		PathToFollowEmpty,
		EmptyContour,
		IntersectionNotOnPath,
		ExceptionOccurred,
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public IMMesh Output;
	}
}
