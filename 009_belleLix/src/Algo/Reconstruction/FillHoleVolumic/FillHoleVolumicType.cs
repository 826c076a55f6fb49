/*
 * Result pairs an ExitCode with an Output; Success is zero and ExceptionOccurred four.
 */
namespace belleLix.Algo.Reconstruction.FillHoleVolumic
{
	public enum ExitCode
	{
		Success,
		EmptyMesh,
		EmptyHoles,
		NegativeLength,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
