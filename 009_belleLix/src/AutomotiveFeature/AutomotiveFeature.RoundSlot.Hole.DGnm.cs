/*
 * Bundles a Data.ExitCode status with the DGnm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace RoundSlot
	{
		namespace Hole
		{
			namespace DGnm
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public DGnm.Output Output;
				}
			}
		}
	}
}
