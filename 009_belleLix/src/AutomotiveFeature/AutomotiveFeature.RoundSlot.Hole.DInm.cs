/*
 * Bundles a Data.ExitCode status with the DInm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace RoundSlot
	{
		namespace Hole
		{
			namespace DInm
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public DInm.Output Output;
				}
			}
		}
	}
}
