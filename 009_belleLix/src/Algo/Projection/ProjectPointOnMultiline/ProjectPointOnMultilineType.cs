/*
 * Result pairs an ExitCode with an Output; Success has value zero, so a default Result reads as
 * Success.
 */
namespace belleLix.Algo.Projection.ProjectPointOnMultiline
{
	public enum ExitCode
	{
		Success,
		NoProjection,
		EmptyMultiline,
		InvalidDirection,
		InvalidScreenNormal,
		InvalidAperture,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
