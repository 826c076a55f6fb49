/*
 * Defines the load and save status codes for ASC line data, and a load result that carries the
 * load status with a list of multilines.
 */
namespace belleLix.IO
{
	namespace Line
	{
		namespace ASC
		{
			public enum ExitCodeLoad
			{
				/// <summary>
				/// Success is implicitly 0, so an unset ResultLoad looks successful while its
				/// Output list is null.
				/// </summary>
				Success,
				FilePermissionDenied,
				InvalidData,
				Error
			}

			public enum ExitCodeSave
			{
				Success,
				FilePermissionDenied,
				Error
			}

			/// <summary>
			/// Sequential layout keeps ExitCode first and Output second in memory.
			/// </summary>
			[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
			public struct ResultLoad
			{
				public ExitCodeLoad ExitCode;
				public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> Output;
			}
		}
	}
}
