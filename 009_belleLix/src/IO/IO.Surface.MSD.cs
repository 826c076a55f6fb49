/*
 * Defines the load and save status codes for MSD surfaces, and a load result that pairs the load
 * status with a single mesh.
 */
namespace belleLix.IO
{
	namespace Surface
	{
		namespace MSD
		{
			public enum ExitCodeLoad
			{
				/// <summary>
				/// Members count up from Success at 0, so reordering them changes their stored
				/// values.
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
				public valradex.Data.Surface.IMMesh Output;
			}
		}
	}
}
