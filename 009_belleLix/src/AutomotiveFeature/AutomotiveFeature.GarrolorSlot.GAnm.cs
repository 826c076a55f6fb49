namespace belleLix.AutomotiveFeature
{
	namespace GarrolorSlot
	{
		namespace GAnm
		{
			/// <summary>
			/// Outcome of the GAnm garrolor slot check; treat Output as meaningful only when
			/// ExitCode reports success.
			/// </summary>
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public GAnm.Output Output;
			}
		}
	}
}
