/*
 * Bundles a Data.ExitCode status with the EIm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace SquareSlot
	{
		namespace EIm
		{
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public EIm.Output Output;
			}
		}
	}
}
