using System;

using valradex;
using valradex.Point;
using valradex.Math;

using valradex.Data.Surface;
using valradex.Data.Line;

namespace belleLix.Algo.Selection.SelectTrianglesWithPolygon
{
	/// <summary>
	/// Selects triangles with a planar polygon; Direction defaults to +Z and is used only when the
	/// polygon is not planar.
	/// </summary>
	public class Input
	{
		public IMMesh Mesh;    ///< Mesh to intersect with.
    	public IMMultiline Polygon;   ///< Polygon multiline. Polygon must be planar. Zero Z value is considered as Z value of Polygon.
		public MGVectorT<double> Direction = new MGVectorT<double>(0.0, 0.0, 1.0); ///< Backup vector to project polygon on if Polygon is not planar.
		public TriangleOrientation Orientation = TriangleOrientation.FrontAndBack; ///< Triangle orientation.
		/// <summary>
		/// When OnlyVisible is true, CameraPosition must also be set, since visibility is judged
		/// from it.
		/// </summary>
		public bool OnlyVisible; ///< True if only visible triangles must be returned.
    	public MGPointT<double>? CameraPosition; ///< Camera position. Needed to know if triangle is visible.
		public bool HighestTriangle;  ///< If true, there would be one single triangle per intersection. Otherwise, one per trajectoy per intersection parameter.
		/// <summary>
		/// Inside needs the whole triangle within the polygon, Outside needs no overlap, and
		/// Boundaries needs any overlap.
		/// </summary>
		public SelectionType Type = SelectionType.Inside;  ///< Selection type. If SelectInside, polygon must contain entirety of triangle. If SelectOutside, triangle and polygon projections must not intersect. If SelectBoundaries, intersection of triangle and polyygon must be non-empty. Polygon will cut triangles
		public ProgressDelegate Thermo;   ///< Thermometer delegate.
	}

	public class Output
	{
    public uint[] Triangles;  ///< Array of selected triangles indices.
	}
}
