/*
 * Defines the load and save status codes for NSD point clouds, and a load result that pairs the
 * load status with a single loaded point cloud.
 */
namespace belleLix.IO
{
	namespace Cloud
	{
		namespace NSD
		{
			public enum ExitCodeLoad
			{
				/// <summary>
				/// Success is implicitly 0, so default(ResultLoad) reads as Success with a null
				/// Output.
				/// </summary>
				Success,
				FileNotFound,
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
				public valradex.Data.Cloud.IMPointCloud Output;
			}
		}
	}
}
