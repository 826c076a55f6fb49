/*
 * Defines the load and save status codes for MLI line data, and a load result that pairs the load
 * status with one multiline.
 */
namespace belleLix.IO
{
	namespace Line
	{
		namespace MLI
		{
			public enum ExitCodeLoad
			{
				/// <summary>
				/// Members count up from Success at 0, so inserting a new member renumbers every
				/// member after it.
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
				public valradex.Data.Line.IMMultiline Output;
			}
		}
	}
}
