/*
 * Bundles a Data.ExitCode status with the EHm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace SquareSlot
	{
		namespace EHm
		{
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public EHm.Output Output;
			}
		}
	}
}
