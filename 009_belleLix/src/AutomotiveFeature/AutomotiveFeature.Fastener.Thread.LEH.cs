/*
 * Bundles a Data.ExitCode status with the LEH.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace Fastener
	{
		namespace Thread
		{
			namespace LEH
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public LEH.Output Output;
				}
			}
		}
	}
}
