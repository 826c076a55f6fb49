namespace belleLix.AutomotiveFeature
{
	namespace GarrolorSlot
	{
		namespace GDnm
		{
			/// <summary>
			/// Outcome of the GDnm garrolor slot check; treat Output as meaningful only when
			/// ExitCode reports success.
			/// </summary>
			public struct Result
			{
				public Data.ExitCode ExitCode;
				public GDnm.Output Output;
			}
		}
	}
}
