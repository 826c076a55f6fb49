/*
 * Bundles a Data.ExitCode status with the IIm.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace RoundSlot
	{
		namespace Plunged
		{
			namespace IIm
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public IIm.Output Output;
				}
			}
		}
	}
}
