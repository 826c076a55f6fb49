using System;
using System.Runtime.InteropServices;

namespace Garrolor.MetrologyBuildingBlocks
{
    /// <summary>
    /// A point in R3.
    /// </summary>
    public struct Point3
    {
        /// <summary>
        /// Three consecutive doubles, so arrays of these can be viewed as flat x,y,z buffers.
        /// </summary>
        public double x;
        public double y;
        public double z;
    }

    /// <summary>
    /// A vector in R3.
    /// </summary>
    public struct Vector3
    {
        public double i;
        public double j;
        public double k;
    }

    /// <summary>
    /// A cylinder in R3.
    /// </summary>
    public struct Cylinder
    {
		public Point3 centroid;
		public Vector3 vector;
		public double radius;
		/// <summary>
		/// A byte rather than bool keeps the field one byte wide to match a native flag.
		/// </summary>
		public byte isOuter;
    }

    /// <summary>
    /// A cone in R3.
    /// </summary>
    public struct Cone
    {
		public Point3 centroid;
		public Vector3 vector;
		public double radiusAtCentroid;
		/// <summary>
		/// The angle between the axis and the cone surface, with the radius taken at the centroid
		/// along the axis.
		/// </summary>
		public double coneHalfAngle;
		public byte isOuter;
    }

    /// <summary>
    /// A sphere in R3.
    /// </summary>
    public struct Sphere
    {
        public Point3 centroid;
        public double radius;
        public byte isOuter;
    }

    /// <summary>
    /// A plane in R3.
    /// </summary>
    public struct Plane
    {
		public Point3 centroid;
		public Vector3 vector;
		/// <summary>
		/// A second direction that fixes rotation about the normal.
		/// </summary>
		public Vector3 zHat;
    }
    /// <summary>
    /// A length or width in R3.
    /// </summary>
    public struct Width
    {
		public Point3 centroid;
		public Vector3 vector;
		public Vector3 zHat;
        /// <summary>
        /// Holds the half-width, stored as a radius like the other features.
        /// </summary>
        public double radius;
        public byte isOuter;
    }

    /// <summary>
    /// A point in R3.
    /// </summary>
    public struct Point
    {
		public Point3 centroid;
    }

    /// <summary>
    /// A 3D rigid transformation.
    /// </summary>
    public struct Isometry3D
    {
        /// <summary>
        /// Sixteen fields in row order form a full 4x4 matrix; the t column and t row carry
        /// translation and the homogeneous row.
        /// </summary>
        public double xx;
        public double xy;
        public double xz;
        public double xt;
        public double yx;
        public double yy;
        public double yz;
        public double yt;
        public double zx;
        public double zy;
        public double zz;
        public double zt;
        public double tx;
        public double ty;
        public double tz;
        public double tt;
    }

    /// <summary>
    /// A 3D general transformation.
    /// </summary>
    public struct Transform3D
    {
        /// <summary>
        /// A 3x3 linear part plus a translation, twelve fields with no homogeneous row, unlike
        /// Isometry3D.
        /// </summary>
        public double xx;
        public double xy;
        public double xz;
        public double yx;
        public double yy;
        public double yz;
        public double zx;
        public double zy;
        public double zz;
        public double tx;
        public double ty;
        public double tz;
    }

    /// <summary>
    /// An internal structure used to store probing points.
    /// </summary>
    internal struct SurfacePointsStorage
    {
        public double[,] points;
        /// <summary>
        /// pointsPointer is the address of the pinned points array; it is valid only while
        /// handle_points is allocated.
        /// </summary>
        public IntPtr pointsPointer;
        public GCHandle handle_points;
    }

    /// <summary>
    /// An internal structure used to store ball centers, hit vectors and tip radii of probing points.
    /// </summary>
    internal struct SurfaceDataStorage
    {
        /// <summary>
        /// The 2D arrays are pinned by the handles below so internalSurfaceData can point into
        /// them; each handle must be freed once native code is finished, or the arrays stay pinned.
        /// </summary>
        public double[,] ballCenters;
        public double[,] hitVectors;
        public double[] tipRadii;
        public InternalSurfaceData internalSurfaceData;

        public GCHandle handle_ballCenters;
        public GCHandle handle_hitVectors;
        public GCHandle handle_tipRadii;
    }
}
