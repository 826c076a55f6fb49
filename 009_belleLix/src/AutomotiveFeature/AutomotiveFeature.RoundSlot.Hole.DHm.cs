/*
 * Bundles a Data.ExitCode status with the DHm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace RoundSlot
	{
		namespace Hole
		{
			namespace DHm
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public DHm.Output Output;
				}
			}
		}
	}
}
