/*
 * Bundles a Data.ExitCode status with the AA.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace Point
	{
		namespace AA
		{
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public AA.Output Output;
			}
		}
	}
}
