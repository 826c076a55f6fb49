/*
 * Bundles a Data.ExitCode status with the IInm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace RoundSlot
	{
		namespace Plunged
		{
			namespace IInm
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public IInm.Output Output;
				}
			}
		}
	}
}
