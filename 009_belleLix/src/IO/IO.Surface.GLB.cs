/*
 * Defines the load and save status codes for GLB surfaces, where saving can also fail on a texture
 * file, and a load result that holds a list of meshes.
 */
namespace belleLix.IO
{
	namespace Surface
	{
		namespace GLB
		{
			public enum ExitCodeLoad
			{
				/// <summary>
				/// Success is implicitly 0, so a default ResultLoad looks successful but has a null
				/// Output.
				/// </summary>
				Success,
				FileNotFound,
				WrongVersion,
				InvalidData,
				Error
			}

			public enum ExitCodeSave
			{
				Success,
				InvalidTextureFile,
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
