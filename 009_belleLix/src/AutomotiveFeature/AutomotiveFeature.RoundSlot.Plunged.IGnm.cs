/*
 * Bundles a Data.ExitCode status with the IGnm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace RoundSlot
	{
		namespace Plunged
		{
			namespace IGnm
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public IGnm.Output Output;
				}
			}
		}
	}
}
