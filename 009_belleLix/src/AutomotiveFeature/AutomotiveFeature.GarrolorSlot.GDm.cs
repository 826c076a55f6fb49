namespace belleLix.AutomotiveFeature
{
	namespace GarrolorSlot
	{
		namespace GDm
		{
			/// <summary>
			/// Outcome of the GDm garrolor slot check; treat Output as meaningful only when ExitCode
			/// reports success.
			/// </summary>
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public GDm.Output Output;
			}
		}
	}
}
