/*
 * Result pairs an ExitCode with an Output; the using directive makes AutomotiveFeature.Data
 * visible.
 */
namespace belleLix.AutomotiveFeature.Circle.Plunged.HBnm
{
	using belleLix.AutomotiveFeature.Data;

	public struct Result
	{
		public ExitCode ExitCode;
		public Output Output;
	}
}
