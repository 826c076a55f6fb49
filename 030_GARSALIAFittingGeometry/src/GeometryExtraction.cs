/*
 * Base for fitting a measured feature against a copy of a nominal geometry. SetData maps world
 * points and directions into the nominal's frame. A subclass's ExtractGeometry then filters them,
 * fits them, and writes world-space results into the public fields. The static filters share
 * FilterPointsAndDirections, which evaluates a per-index predicate in parallel and then compacts
 * points and matching directions in their input order. PushDataIntoFit caps the points, flips the
 * directions and optionally projects the points into a fit. RunFitWithOutliersRemoved then fits
 * and rejects outliers. Bounding boxes and the default mesh filter turn a subclass's nominal-frame
 * boxes into a coarse world-space region.
 */
using GARSALIA.Core;
using GARSALIA.Core.ExtensionMethods;

using GARSALIA.Geometry;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GARSALIA.Fitting.Geometry
{
	public abstract class GeometryExtraction
	{
		/// <summary>
		/// Serves both as the band half-width used by the filters and as the margin added to each
		/// bounding box.
		/// </summary>
		public double ExtractionTolerance { get; set; } = 0.01;
		public ExtractFailureReason ReasonForExtractFailure = ExtractFailureReason.None;
		public enum ExtractFailureReason
		{
			None,
			Actual_vs_Nominal_Size_Check_Failed,
			/// <summary>
			/// This is an alias with the same underlying value as
			/// Actual_vs_Nominal_Size_Check_Failed, so the two compare equal.
			/// </summary>
			SizeMismatch = Actual_vs_Nominal_Size_Check_Failed,
		}

		// Used when determining whether to "blow off" the extracted surface - if its error in size is
		// much larger than the nominal, then we don't want to measure against it.  This is expressed
		// as a percentage (of nominal) using these values.
		public double CriticalSizeFactor { get; set; } = 0.2;  // 20% off, either greater or smaller

		/// <summary>
		/// Set from nominalGeometryInWorld.MakeCopy() in the constructor. Its Frame converts
		/// between world and nominal-frame coordinates in every method here.
		/// </summary>
		protected readonly GeometryBase nominalGeometry;
		public GARSALIA.Geometry.GeometryBase extractedGeometryInWorld;
		public ErrorStatistics extractionResults;

		public List<double> extractionFitErrors;
		public List<NVector3> extractionPointsInWorld;
		public List<NVector3f> extractionDirsInWorld;

		public List<NVector3> ringBandPointsInWorld;
		public List<NVector3f> ringBandDirsInWorld;

		public List<NVector3> bestFitPointsInWorld;
		public List<NVector3f> bestFitDirsInWorld;
		public List<NVector3> extractionPointsInWorldForGDT;
		public List<NVector3f> extractionDirsInWorldForGDT;

		/// <summary>
		/// Set by SetData in the nominal frame. pointDirections is assigned only when the direction
		/// count equals the point count.
		/// </summary>
		public List<NVector3> pointsInNominalGeom;
		public List<NVector3f> pointDirections;
		public List<NVector3> boundaryPointsInNominalGeom;
		public List<NVector3f> boundaryPointDirections;
		public NMesh mesh;

		public bool RejectOutliers { get; set; } = true;
		public double OutlierSigmaTolerance { get; set; } = 3.0;
		/// <summary>
		/// Passed as maxPts to PushDataIntoFit to cap how many points enter a fit.
		/// </summary>
		public int MaxPointCountInFit { get; set; } = 1000;

		public abstract bool ExtractGeometry();

		protected GeometryExtraction(GeometryBase nominalGeometryInWorld)
		{
			nominalGeometry = nominalGeometryInWorld.MakeCopy();
		}

		/// <summary>
		/// Returns null when the subclass supplies no boxes. Otherwise each box is grown by a
		/// vector with ExtractionTolerance in every component, then mapped by the nominal frame's
		/// scaling transform.
		/// </summary>
		public List<BoundingBox> GetBoundingBoxesInWorld()
		{
			var boundingBoxesInNominal = GetBoundingBoxesInNominal();
			if (boundingBoxesInNominal == null)
			{
				return null;
			}
			var transformedBBoxes = new List<BoundingBox>();
			foreach (var bbox in boundingBoxesInNominal)
			{
				var tempBox = bbox;
				tempBox.Grow(new NVector3(ExtractionTolerance));
				tempBox.Map(nominalGeometry.Frame.ToScalingTransform());
				transformedBBoxes.Add(tempBox);
			}

			return transformedBBoxes;
		}

		protected virtual List<BoundingBox> GetBoundingBoxesInNominal() { return null; }
		/// <summary>
		/// Default mesh filter that uses the world boxes. Subclasses may replace it with an exact
		/// shape test.
		/// </summary>
		public virtual NMesh GetFilteredExtractionMesh(NMesh original)
		{
			var boundingBoxesInWorld = GetBoundingBoxesInWorld();
			return original.GetMeshFilteredToBoundingBoxes(boundingBoxesInWorld);
		}

		public virtual NVector3 FilterDirection => NVector3.Invalid;

		public string FeatureName { get; set; }  // arbitrary name unique? to this feature

		/// <summary>
		/// Directions are mapped only when their count matches the points. A null boundary point
		/// list stays null.
		/// </summary>
		public void SetData(
			List<NVector3> filteredPointsInWorld,
			List<NVector3f> filteredDirectionsInWorld = null,
			List<NVector3> filteredBoundaryPts = null,
			List<NVector3f> filteredBoundaryDirs = null)
		{
			//To nominal frame
			var nominalGeomFrame = nominalGeometry.Frame;
			pointsInNominalGeom = filteredPointsInWorld.MapPointsFromWorld(nominalGeomFrame);
			if (filteredDirectionsInWorld.HasElements() && filteredDirectionsInWorld.Count == filteredPointsInWorld.Count)
				pointDirections = filteredDirectionsInWorld.MapDirectionsFromWorld(nominalGeomFrame);

			boundaryPointsInNominalGeom = filteredBoundaryPts?.MapPointsFromWorld(nominalGeomFrame);
			if (filteredBoundaryDirs.HasElements() && filteredBoundaryDirs.Count == filteredBoundaryPts.Count)
				boundaryPointDirections = filteredBoundaryDirs.MapDirectionsFromWorld(nominalGeomFrame);
		}

		/// <summary>
		/// Nulls the derived lists and the statistics. extractedGeometryInWorld and
		/// ReasonForExtractFailure are left as they are.
		/// </summary>
		protected void ClearResults()
		{
			extractionResults = null;
			extractionFitErrors = null;
			extractionPointsInWorld = null;
			extractionDirsInWorld = null;
			ringBandPointsInWorld = null;
			ringBandDirsInWorld = null;
			bestFitPointsInWorld = null;
			bestFitDirsInWorld = null;
			extractionPointsInWorldForGDT = null;
			extractionDirsInWorldForGDT = null;
		}

		/// <summary>
		/// filterFunc receives an index and runs concurrently from Parallel.For, so it must only
		/// read shared data. Compaction is a sequential pass, so kept items keep their input order.
		/// With no points, the method returns two empty lists.
		/// </summary>
		protected static (List<NVector3>, List<NVector3f>) FilterPointsAndDirections(IList<NVector3> pts,
				IList<NVector3f> dirs, Func<int, bool> filterFunc)
		{
			if (!pts.HasElements())
			{
				return (new List<NVector3>(), new List<NVector3f>());
			}

			var includePointFlags = new bool[pts.Count];
			Parallel.For(0, pts.Count, i => { includePointFlags[i] = filterFunc(i); });

			var outputPtsCount = includePointFlags.Count(flag => flag);
			// The lists are presized so the loop can assign by index.
			List<NVector3> outputPoints = ListExtensions.CreateListWithSize<NVector3>(outputPtsCount);
			List<NVector3f> outputDirections = dirs.HasElements() && dirs.Count == pts.Count ? ListExtensions.CreateListWithSize<NVector3f>(outputPtsCount) : new List<NVector3f>();

			for (int i = 0, numFlags = includePointFlags.Length, outputCount = 0; i < numFlags; ++i)
			{
				if (includePointFlags[i])
				{
					outputPoints[outputCount] = pts[i];
					// When the direction count did not match, outputDirections is empty and this
					// guard skips every direction.
					if (outputCount < outputDirections.Count)
					{
						outputDirections[outputCount] = dirs[i];
					}

					outputCount++;
				}
			}

			return (outputPoints, outputDirections);
		}

		public static (List<NVector3>, List<NVector3f>) FilterToPlane(List<NVector3> ptsInPlane,
				List<NVector3f> dirsInPlane, double minZ, double maxZ)
		{
			return FilterPointsAndDirections(ptsInPlane, dirsInPlane, (i) =>
			{
				var pt = ptsInPlane[i];
				return pt.z >= minZ && pt.z <= maxZ;
			});
		}

		public static (List<NVector3>, List<NVector3f>) FilterToPlaneByTolerance(List<NVector3> ptsInPlane,
				List<NVector3f> dirsInPlane, double planeZ, double planarTol)
		{
			var minZ = planeZ - planarTol;
			var maxZ = planeZ + planarTol;
			return FilterToPlane(ptsInPlane, dirsInPlane, minZ, maxZ);
		}

		public static (List<NVector3>, List<NVector3f>) FilterToCylinder(IList<NVector3> ptsInCylinder,
				IList<NVector3f> dirsInCylinder, double radialMin, double radialMax)
		{
			// Clamping matters because of the squared comparison. With radius 0.005 and tolerance
			// 0.01, the minimum would be -0.005, and squaring it to 0.000025 would wrongly drop
			// points on the axis.
			if (radialMin < 0)
			{
				radialMin = 0;
			}

			// Comparing squared distances avoids a square root. Only x and y are used, so this is
			// the distance from the z axis.
			var radialMinSquared = radialMin * radialMin;
			var radialMaxSquared = radialMax * radialMax;
			return FilterPointsAndDirections(ptsInCylinder, dirsInCylinder, (i) =>
			{
				var pt = ptsInCylinder[i];
				var radSquared = pt.x * pt.x + pt.y * pt.y;
				return radSquared >= radialMinSquared && radSquared <= radialMaxSquared;
			});
		}

		public static (List<NVector3>, List<NVector3f>) FilterToCylinderByTolerance(List<NVector3> ptsInCylinder,
				List<NVector3f> dirsInCylinder, double radius, double radialTol)
		{
			var radialMin = radius - radialTol;
			var radialMax = radius + radialTol;
			return FilterToCylinder(ptsInCylinder, dirsInCylinder, radialMin, radialMax);
		}

		public static (List<NVector3>, List<NVector3f>) FilterToSphere(List<NVector3> ptsInSphere,
				List<NVector3f> dirsInSphere, double radialMin, double radialMax)
		{
			if (radialMin < 0)
			{
				radialMin = 0;
			}

			var radialMinSquared = radialMin * radialMin;
			var radialMaxSquared = radialMax * radialMax;

			return FilterPointsAndDirections(ptsInSphere, dirsInSphere, (i) =>
			{
				var pt = ptsInSphere[i];
				// Unlike the cylinder filter, this measures the full 3D distance from the origin.
				var radSquared = pt.LengthSquared();
				return radSquared >= radialMinSquared && radSquared <= radialMaxSquared;
			});
		}

		public static (List<NVector3>, List<NVector3f>) FilterToSphereByTolerance(List<NVector3> ptsInSphere,
				List<NVector3f> dirsInSphere, double radius, double radialTol)
		{
			var radialMin = radius - radialTol;
			var radialMax = radius + radialTol;
			return FilterToSphere(ptsInSphere, dirsInSphere, radialMin, radialMax);
		}

		/// <summary>
		/// Works on copies made by ToList, so the subset selection leaves the caller's lists
		/// untouched. Directions are dropped when their count differs from the points. Each kept
		/// direction is reversed, and a missing direction is stored as Invalid. When a plane is
		/// given, each point is projected onto it.
		/// </summary>
		public static void PushDataIntoFit(List<NVector3> pts, List<NVector3f> dirs,
												GeometryFit fit, int maxPts = 0, GARSALIA.Geometry.Plane projectionPlane = null)
		{
			if (!pts.HasElements())
			{
				return;
			}

			if (!dirs.HasElements() || dirs.Count != pts.Count)
			{
				dirs = null;
			}

			var localPts = pts.ToList();
			var localDirs = dirs?.ToList();
			localPts.GetLimitedSubsetWithCompanionList(localDirs, maxPts);
			for (int i = 0; i < localPts.Count; i++)
			{
				//If we are not "measuredOutside" in the fit, then we need to flip the directions
				var p = localPts[i];
				var d = localDirs != null ? localDirs[i].Reverse() : NVector3f.Invalid;

				if (projectionPlane != null)
				{
					p = projectionPlane.ProjectPointToPlane(p);
				}
				fit.points.Add(new FitPoint() { pt = p, probingDir = d.ToNVector3() });
			}
		}

		/// <summary>
		/// A failed first fit fails the whole call. With RejectOutliers off, the first fit stands.
		/// Otherwise, points beyond OutlierSigmaTolerance (default 3) are removed and the
		/// statistics are updated.
		/// </summary>
		protected bool RunFitWithOutliersRemoved(GeometryFit fit)
		{
			if (!fit.RunFit())
			{
				return false;
			}

			if (RejectOutliers && !fit.RemoveOutliersFromFitAndUpdateStatistics(OutlierSigmaTolerance))
			{
				return false;
			}

			return true;
		}
	}
}
