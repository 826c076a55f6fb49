/*
 * Defines status codes for a meshing run, separate codes for each failing stage plus a general
 * one, and a Result that pairs that status with its Output.
 */
namespace belleLix.MeshingService
{
	namespace MeshingServiceExecutor
	{
		public enum ExitCode
		{
			/// <summary>
			/// Values count up from Success at 0 in declaration order, so inserting a stage
			/// renumbers every code after it.
			/// </summary>
			Success,
			EmptyCloud,
			BadParameters,
			ErrorDuringConfiguration,
			ErrorDuringCloudPreProcessing,
			ErrorDuringInitialMeshing,
			ErrorDuringMeshPostProcessing,
			ErrorOccured
		}

		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
		public struct Result
		{
			public ExitCode ExitCode;
			public Output Output;
		}
	}
}
