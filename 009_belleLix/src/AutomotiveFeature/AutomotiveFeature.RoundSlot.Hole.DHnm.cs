/*
 * Bundles a Data.ExitCode status with the DHnm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace RoundSlot
	{
		namespace Hole
		{
			namespace DHnm
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public DHnm.Output Output;
				}
			}
		}
	}
}
