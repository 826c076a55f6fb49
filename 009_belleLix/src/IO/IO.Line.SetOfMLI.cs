/*
 * Defines the load and save status codes for sets of MLI lines, and a load result that pairs the
 * load status with a list of multilines.
 */
namespace belleLix.IO
{
	namespace Line
	{
		namespace SetOfMLI
		{
			public enum ExitCodeLoad
			{
				/// <summary>
				/// Success is implicitly 0, so default(ResultLoad) reports Success with a null
				/// Output list.
				/// </summary>
				Success,
				FileNotFound,
				WrongType,
				Error
			}

			public enum ExitCodeSave
			{
				Success,
				NotAuthorized,
				FilePermissionDenied,
				Error
			}

			[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
			public struct ResultLoad
			{
				public ExitCodeLoad ExitCode;
				public System.Collections.Generic.IList<valradex.Data.Line.IMMultiline> Output;
			}
		}
	}
}
