/*
 * Bundles a Data.ExitCode status with the DIm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace RoundSlot
	{
		namespace Hole
		{
			namespace DIm
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public DIm.Output Output;
				}
			}
		}
	}
}
