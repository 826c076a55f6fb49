/*
 * Wraps two native routines, one intersecting two planes and one intersecting a cylinder with a
 * plane. A false native return becomes a MathFailedException, and a missing intersection becomes
 * null.
 */
using Garrolor.MetrologyBuildingBlocks;
using System.Runtime.InteropServices;
namespace Garrolor.MetrologyBuildingBlocks
{
	public static class Intersection
	{
		[DllImport("GDT",CharSet=CharSet.Ansi)]private static extern bool Garrolor_MetrologyBuildingBlocks_IntersectPlanePlane(ref Plane inputPlane1,ref Plane inputPlane2,ref bool outputIntersectionExists,ref Cylinder outputCylinder);
		[DllImport("GDT",CharSet=CharSet.Ansi)]private static extern bool Garrolor_MetrologyBuildingBlocks_IntersectCylinderPlane(ref Cylinder inputCylinder,ref Plane inputPlane,ref bool outputIntersectionExists,ref Point outputPoint);
		/// <summary>
		/// Runs before the first call into the class, so the shared-library loader is invoked
		/// before either extern entry is used.
		/// </summary>
		static Intersection()
		{
			Garrolor.GDT.LoadLibraries.LoadSharedLibraries();
		}

		public static Cylinder? intersectFeatures(Plane inputPlane1,Plane inputPlane2)
		{
			// Starts at default; it is returned only when the native existence flag comes back
			// true.
			Cylinder outputCylinder=default(Cylinder);
			var outputIntersectionExists = false;

			if(!Garrolor_MetrologyBuildingBlocks_IntersectPlanePlane(ref inputPlane1,ref inputPlane2,ref outputIntersectionExists,ref outputCylinder))
			{
				throw new MathFailedException("Plane-plane intersection failed.");
			}

			// Once the native call succeeds, the out flag decides the result.
			if(outputIntersectionExists)
			{
				return outputCylinder;
			}

			return null;
		}

		/// <summary>
		/// Same contract as the plane-plane overload: a native failure throws, and no intersection
		/// returns null.
		/// </summary>
		public static Point? intersectFeatures(Cylinder inputCylinder,Plane inputPlane)
		{
			Point outputPoint=default(Point);
			var outputIntersectionExists = false;

			if(!Garrolor_MetrologyBuildingBlocks_IntersectCylinderPlane(ref inputCylinder,ref inputPlane,ref outputIntersectionExists,ref outputPoint))
			{
				throw new MathFailedException("Cylinder-plane intersection failed.");
			}

			if(outputIntersectionExists)
			{
				return outputPoint;
			}

			return null;
		}
	}
}
