/*
 * Result pairs an ExitCode with an Output; Success is zero and ExceptionOccurred four.
 */
namespace belleLix.Algo.Reconstruction.MeshFromMultilines
{
	public enum ExitCode
	{
		Success,
		NotEnoughMultilines,
		IncoherentLines,
		IncompatibleConfiguration,
		ExceptionOccurred
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
