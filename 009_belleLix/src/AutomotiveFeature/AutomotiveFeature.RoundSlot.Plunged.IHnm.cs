/*
 * Bundles a Data.ExitCode status with the IHnm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace RoundSlot
	{
		namespace Plunged
		{
			namespace IHnm
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public IHnm.Output Output;
				}
			}
		}
	}
}
