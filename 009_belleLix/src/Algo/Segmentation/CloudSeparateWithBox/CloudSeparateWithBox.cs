using System;
using System.Runtime.InteropServices;
using valradex;
using valradex.Point;
using valradex.Math;
using valradex.Data.Line;
using valradex.Data.Cloud;

namespace belleLix.Algo.Segmentation.CloudSeparateWithBox
{
	/// <summary>
	/// Separates a cloud with a box built by extruding InputProfile along ExtrusionDirection. The
	/// nullable points override positions the algorithm would otherwise pick.
	/// </summary>
	public class Input
	{
		public RequestResult Request;  ///< Json string containing input parameters. \sa MGSeparateWithBox documentation in API documentation.
		public IMPointCloud InputCloud;  ///< Input cloud.
		public IMMultiline InputProfile; ///< Profile that give the overall direction of the surface of interest.
		public MGVectorT<double> ExtrusionDirection;  ///< Extrusion direction.
		public MGPointT<double>? PointOnFirstPlane;  ///< Optional forced position of cut plane on profile extremity.
		public MGPointT<double>? PointOnSecondPlane; ///< Optional forced position of cut plane on profile extremity.
		public MGPointT<double>? CameraPoint;  ///< Optional forced position of the camera (that is used to detect what point can be considered the “hidden” extremity of a tube).
		public ProgressDelegate ProgressBar;  ///< Progress thermometer delegate.
	}

	public class Output
	{
		public IMPointCloud InsideCloud;  ///< Cloud whose points are within the mesh defined by specified distances.
		public IMPointCloud OutsideCloud; ///< Cloud whose points are outside the mesh or out of distance range.
	}
}
