namespace belleLix.IO
{
	namespace Surface
	{
		namespace GLTF
		{
			/// <summary>
			/// Defines the load status codes for GLTF surfaces and a load result that holds the
			/// status and a list of meshes.
			/// </summary>
			public enum ExitCodeLoad
			{
				/// <summary>
				/// Success is implicitly 0, so a default ResultLoad reports Success with a null
				/// list.
				/// </summary>
				Success,
				FileNotFound,
				WrongVersion,
				InvalidData,
				Error
			}

			[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
			public struct ResultLoad
			{
				public ExitCodeLoad ExitCode;
				public System.Collections.Generic.IList<valradex.Data.Surface.IMMesh> Output;
			}
		}
	}
}
