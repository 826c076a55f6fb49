using System;
using System.Collections.Generic;
using valradex;
using valradex.Data.Surface;
using valradex.Data.Feature;
using valradex.Point;
using belleLix.Unit;

namespace belleLix.Algo.Segmentation.MeshSegmentation
{
	/// <summary>
	/// One segmented region, given as triangle indices of the input mesh plus the detected feature
	/// type.
	/// </summary>
	public class Region
	{
		public enum FeatureType
		{
			/// <summary>
			/// 0 means no feature type was recognized.
			/// </summary>
			Undefined = 0,
			Plane,
			Sphere,
			Cylinder,
			Cone
		}

		public uint[] Triangles;
		public FeatureType Type;
	}

	/// <summary>
	/// MinRegionSize defaults to 10 triangles and AngleThreshold to 15 degrees. The nullable
	/// distance and area limits apply only when they have a value.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh; ///< Input mesh.
		public FeatureExtraction Extraction = FeatureExtraction.All;  ///< Extracti feature types.
		public Radian AngleThreshold = Radian.FromDegree(15.0);   ///< Maximum angle separating two regions.
		public uint MinRegionSize = 10;   ///< Remove regions whose number of triangle is below minimum.
		public double? MergeMaxDistance;  ///< Maximum distance separating two regions when trying to merge them.
		public double? MinRegionArea; ///< Remove regions whose area is below minimum.
		public double? ClassificationMaxDistance; ///< Maximum classification distance to be applied for each classified region.
		public ProgressDelegate Thermo; ///< Progress delegate.
	}

	public class Output
	{
    public IList<Region> Regions;  ///< Detected regions.
	}
}
