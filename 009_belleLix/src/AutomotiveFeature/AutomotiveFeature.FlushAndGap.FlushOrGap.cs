/*
 * Defines a three-way sub-case choice and two result records, one each for mesh or point-cloud
 * extraction and multiline extraction, each pairing a Data.ExitCode with its output.
 */
namespace belleLix.AutomotiveFeature
{
	namespace FlushAndGap
	{
		namespace FlushOrGap
		{
			/// <summary>
			/// The values are numbered implicitly, so A is 0, B is 1 and C is 2, and reordering
			/// them changes those numbers.
			/// </summary>
			public enum ESubCase
			{
				A,
				B,
				C
			}

			/// <summary>
			/// Sequential layout keeps ExitCode ahead of Output in memory, so swapping the fields
			/// changes the layout.
			/// </summary>
			[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
			public struct ExtractFromMeshOrPointCloudResult
			{
				public Data.ExitCode ExitCode;
				public ExtractFromMeshOrPointCloudOutput Output;
			}

			[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
			public struct ExtractFromMultilinesResult
			{
				public Data.ExitCode ExitCode;
				public ExtractFromMultilinesOutput Output;
			}
		}
	}
}
