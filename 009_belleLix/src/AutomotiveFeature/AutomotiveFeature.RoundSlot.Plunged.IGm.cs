/*
 * Bundles a Data.ExitCode status with the IGm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace RoundSlot
	{
		namespace Plunged
		{
			namespace IGm
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public IGm.Output Output;
				}
			}
		}
	}
}
