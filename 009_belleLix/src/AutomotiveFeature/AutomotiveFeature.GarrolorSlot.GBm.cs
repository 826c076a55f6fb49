namespace belleLix.AutomotiveFeature
{
	namespace GarrolorSlot
	{
		namespace GBm
		{
			/// <summary>
			/// Outcome of the GBm garrolor slot check; treat Output as meaningful only when ExitCode
			/// reports success.
			/// </summary>
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public GBm.Output Output;
			}
		}
	}
}
