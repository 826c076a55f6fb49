/*
 * Bundles a Data.ExitCode status with the LD.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace Fastener
	{
		namespace Thread
		{
			namespace LD
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public LD.Output Output;
				}
			}
		}
	}
}
