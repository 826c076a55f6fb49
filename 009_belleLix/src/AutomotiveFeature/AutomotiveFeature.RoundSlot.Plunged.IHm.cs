/*
 * Bundles a Data.ExitCode status with the IHm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace RoundSlot
	{
		namespace Plunged
		{
			namespace IHm
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public IHm.Output Output;
				}
			}
		}
	}
}
