/*
 * Bundles a Data.ExitCode status with the DGm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace RoundSlot
	{
		namespace Hole
		{
			namespace DGm
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public DGm.Output Output;
				}
			}
		}
	}
}
