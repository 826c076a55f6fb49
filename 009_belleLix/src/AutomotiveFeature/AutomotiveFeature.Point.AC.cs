/*
 * Bundles a Data.ExitCode status with the AC.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace Point
	{
		namespace AC
		{
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public AC.Output Output;
			}
		}
	}
}
