namespace belleLix.Algo.Segmentation.CloudBinarySplit
{
	/// <summary>
	/// Success is 0, so a default Result reads as success.
	/// </summary>
	public enum ExitCode
	{
		Success,
		InvalidRange,
		NoInspectionFound,
		InvalidExtraDataPID,
		/// <summary>
		/// ImpossibleExtraDataConversion (4) is separate from an invalid extra-data PID (3).
		/// </summary>
		ImpossibleExtraDataConversion,
		ExceptionOccurred
	}


	/// <summary>
	/// The results yied by the Algo.
	/// </summary>
	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
