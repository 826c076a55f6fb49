using System;
using valradex;
using valradex.Data.Surface;
using valradex.Data.Cloud;

namespace belleLix.Algo.Segmentation.MeshSeparateWithBoundingBox
{
	/// <summary>
	/// Splits a mesh into inside and outside parts; the settings are passed as a JSON request in
	/// Request.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh;  ///< Mesh to separate.
		public RequestResult Request;  ///< Json string requesting segmentation settings. \sa MGSeparateWithBoundingBox documentation in API documentation.
		public ProgressDelegate ProgressBar; ///< Progress delegate.
	}
	public class Output
	{
		public IMMesh InsideMesh; ///< Inside mesh.
		public IMMesh OutsideMesh; ///< Outside mesh.
	}
}
