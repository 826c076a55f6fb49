/*
 * Bundles a Data.ExitCode status with the EInm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace SquareSlot
	{
		namespace EInm
		{
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public EInm.Output Output;
			}
		}
	}
}
