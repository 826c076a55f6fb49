namespace belleLix.AutomotiveFeature
{
	namespace GarrolorSlot
	{
		namespace GAm
		{
			/// <summary>
			/// Outcome of the GAm garrolor slot check; treat Output as meaningful only when ExitCode
			/// reports success.
			/// </summary>
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public GAm.Output Output;
			}
		}
	}
}
