/*
 * Bundles a Data.ExitCode status with the EHnm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace SquareSlot
	{
		namespace EHnm
		{
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public EHnm.Output Output;
			}
		}
	}
}
