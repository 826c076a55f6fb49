/*
 * Bundles a Data.ExitCode status with the LE.Output it goes with.
 */
namespace belleLix.AutomotiveFeature
{
	namespace Fastener
	{
		namespace Thread
		{
			namespace LE
			{
				public struct Result
				{
					public Data.ExitCode ExitCode;
					public LE.Output Output;
				}
			}
		}
	}
}
