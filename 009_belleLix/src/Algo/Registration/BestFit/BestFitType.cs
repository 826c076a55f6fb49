/*
 * Result pairs an ExitCode with an Output; the zero, default values of BestFitType and
 * BestFitSpeed are BestFitOnFirstObject and Fast.
 */
namespace belleLix.Algo.Registration.BestFit
{
	public enum ExitCode
	{
		Success,
		EmptyObjectsList,
		InvalidListOfComponents,
		ObjectTooFarFromEachOther,
		ExceptionOccurred
	}


	public enum BestFitType
	{
		BestFitOnFirstObject,
		BestFitAllTogether,
		BestFitOnFirstObjectAndScale,
	}


	public enum BestFitSpeed
	{
		Fast,
		Medium,
		Long
	}


	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
