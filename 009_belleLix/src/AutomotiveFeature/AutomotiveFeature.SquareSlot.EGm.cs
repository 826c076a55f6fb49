/*
 * Bundles a Data.ExitCode status with the EGm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace SquareSlot
	{
		namespace EGm
		{
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public EGm.Output Output;
			}
		}
	}
}
