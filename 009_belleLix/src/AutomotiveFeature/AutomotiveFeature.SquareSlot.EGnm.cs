/*
 * Bundles a Data.ExitCode status with the EGnm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace SquareSlot
	{
		namespace EGnm
		{
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public EGnm.Output Output;
			}
		}
	}
}
