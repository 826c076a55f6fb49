namespace belleLix.AutomotiveFeature
{
	namespace GarrolorSlot
	{
		namespace GBnm
		{
			/// <summary>
			/// Outcome of the GBnm garrolor slot check; treat Output as meaningful only when
			/// ExitCode reports success.
			/// </summary>
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public GBnm.Output Output;
			}
		}
	}
}
