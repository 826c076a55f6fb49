/*
 * Fits a measured cylinder against a nominal cylinder and stores the result in the inherited
 * world-space fields. When a mesh is set, the mesh goes to an external extraction provider.
 * Otherwise the points held in the nominal cylinder's frame are used, and pointsInNominalGeom must
 * be filled first, as SetData does. Those points are trimmed to an axial band that drops
 * edgeLinearOffset at each end and to a shell of ExtractionTolerance around the nominal radius.
 * They are then fitted with outlier rejection, gated on coverage and radial size, and mapped to
 * world through the nominal frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Fitting;
using GARSALIA.Logging;

namespace GARSALIA.Fitting.Geometry
{
	public class CylinderExtraction : GeometryExtraction
	{
		/// <summary>
		/// When true, the fitted cylinder is passed -edgeLinearOffset and +edgeLinearOffset through
		/// StretchLength, to account for the end bands that the axial filter left out of the fit.
		/// </summary>
		public bool stretchResultToAccountForLinearOffset = false;
		/// <summary>
		/// Zero or less turns the coverage gate off. The gate also does nothing when the fit
		/// reports no coverage factor.
		/// </summary>
		public double minimumCoverageRequired;
		public double edgeLinearOffset = 0.1;

		public CylinderExtraction(Cylinder nominalCylinder) : base(nominalCylinder)
		{
			SetParametersFromNominal(nominalCylinder);
		}

		public Cylinder typedNominal => nominalGeometry as Cylinder;

		public void SetParametersFromNominal(Cylinder nominalCylinder)
		{
			// Overwrites the field default with 5% of the nominal length. For example, length 40
			// gives an offset of 2, so only points with z in [2, 38] reach the fit.
			edgeLinearOffset = nominalCylinder.Length * 0.05;
		}

		/// <summary>
		/// One nominal-frame box: x and y span ±radius, and z runs from edgeLinearOffset to length
		/// minus edgeLinearOffset. The base class grows the box by ExtractionTolerance and maps it
		/// to world.
		/// </summary>
		protected override List<BoundingBox> GetBoundingBoxesInNominal()
		{
			var nomRadius = typedNominal.Radius;
			BoundingBox nomBoundary = new BoundingBox(new NVector3(-nomRadius, -nomRadius, edgeLinearOffset),
				new NVector3(nomRadius, nomRadius, typedNominal.Length - edgeLinearOffset));
			return new List<BoundingBox>() { nomBoundary };
		}

		public override bool ExtractGeometry()
		{
			// A set mesh takes precedence, and the point lists are then ignored entirely.
			if (mesh != null)
			{
				return ExtractGeometryFromMesh();
			}

			var (filteredPtsInCylinder, filteredDirsInCylinder) = FilterToCylinderBounded(
						pointsInNominalGeom, pointDirections, typedNominal.Radius, ExtractionTolerance, typedNominal.Length, edgeLinearOffset);

			var fit = new CylinderFit();

			//We're forcing set of measured outside
			fit.SetMeasuredOutsideAutomatically = false;
			// This matches PushDataIntoFit, which reverses every probing direction before handing
			// it to the fit.
			fit.MeasuredOutside = false;

			PushDataIntoFit(filteredPtsInCylinder, filteredDirsInCylinder, fit, MaxPointCountInFit);

			// The seed carries only the nominal radius and length, because the points are already
			// expressed in the nominal frame.
			var startFitCynlinder = new Cylinder()
			{
				Radius = typedNominal.Radius,
				Length = typedNominal.Length
			};
			fit.SetParamsFromGeometry(startFitCynlinder);

			if (!RunFitWithOutliersRemoved(fit))
			{
				return false;
			}

			// Fails when the fit yields null or a geometry that is not a Cylinder.
			if (!(fit.GetGeometryFromParams() is Cylinder resultCylinderInCylinder))
			{
				return false;
			}

			var coverageFactor = fit.GetCoverageFactor();
			if (coverageFactor != null)
			{
				Logger.Info($"Cylinder extraction COVERAGE = {coverageFactor}");

				// For example, a required coverage of 0.6 with a reported coverage of 0.45 blocks
				// the extraction.
				if (minimumCoverageRequired > 0 && coverageFactor < minimumCoverageRequired)
				{
					Logger.Error($"Cylinder extraction BLOCKED - low coverage: {coverageFactor}");
					return false;
				}
			}

			if (!CheckCriticalSizes(resultCylinderInCylinder))
			{
				return false;
			}

			// The fit works in the nominal frame, so composing the nominal frame on the left gives
			// the world frame.
			resultCylinderInCylinder.Frame = nominalGeometry.Frame * resultCylinderInCylinder.Frame;
			if (stretchResultToAccountForLinearOffset)
			{
				var offset = edgeLinearOffset;
				resultCylinderInCylinder.StretchLength(-offset, offset);
			}

			extractedGeometryInWorld = resultCylinderInCylinder;

			extractionFitErrors = fit.GetErrors().ToList();
			extractionResults = fit.GetFitResults();
			extractionPointsInWorld = fit.GetPoints().ToList().MapPointsToWorld(nominalGeometry.Frame);
			// Directions are mapped only when filtering kept one per point. Reverse undoes the
			// flip made in PushDataIntoFit, restoring the original probing sense.
			if (filteredDirsInCylinder.HasElements() && filteredDirsInCylinder.Count == filteredPtsInCylinder.Count)
			{
				extractionDirsInWorld = fit.points.Select(fp => fp.probingDir.ToNVector3f().Reverse()).ToList().MapDirectionsToWorld(nominalGeometry.Frame);
			}

			extractionPointsInWorldForGDT = extractionPointsInWorld;
			extractionDirsInWorldForGDT = extractionDirsInWorld;

			return true;
		}

		private IFeatureExtractionProvider provider => FeatureExtractionProviderInstance.featureExtractionProvider;

		public override NMesh GetFilteredExtractionMesh(NMesh original)
		{
			// Keeps vertices whose cylindrical coordinates, in the nominal frame via frameInverse,
			// lie within radius ± tolerance and z in [-tolerance, length + tolerance]. Unlike the
			// point path, no edge offset is removed here.
			var nomCylinder = (Cylinder) nominalGeometry;
			var frameInverse = !nomCylinder.Transform;
			var minR = nomCylinder.Radius - ExtractionTolerance;
			var maxR = nomCylinder.Radius + ExtractionTolerance;
			var minZ = -ExtractionTolerance;
			var maxZ = nomCylinder.Length + ExtractionTolerance;
			return original.GetFilteredMesh(vert =>
			{
				var pt = new NVectorCylindric(frameInverse * vert);
				return pt.r <= maxR && pt.r >= minR && pt.z <= maxZ && pt.z >= minZ;
			});
		}

		private bool ExtractGeometryFromMesh()
		{
			GeometryExtractionResult result = null;
			try
			{
				// Exceptions from the provider are logged and reported as failure. This path
				// applies no coverage gate or stretch, and it fills only extractedGeometryInWorld
				// and extractionResults.
				result = provider.ExtractCylinderFromMesh(mesh, nominalGeometry.GetRepresentativePoints(), ExtractionTolerance);
			}
			catch (Exception ex)
			{
				Logger.Error($"ExtractGeometryCylinder - exception caught: {ex}");
				return false;
			}

			if (!result.Successful)
			{
				return false;
			}

			if (!(result.GeometryResult is Cylinder extractedCylinder))
			{
				return false;
			}

			if (!CheckCriticalSizes(extractedCylinder))
			{
				return false;
			}

			extractedGeometryInWorld = extractedCylinder;

			extractionResults = new ErrorStatistics(result.MaxError, result.Rms);

			return true;
		}

		/// <summary>
		/// Returns true when CriticalSizeFactor is zero or less. For example, with nominal radius 5
		/// and factor 0.2, any radius outside [4, 6] fails.
		/// </summary>
		private bool CheckCriticalSizes(Cylinder result)
		{
			if (CriticalSizeFactor <= 0)
			{
				return true;
			}

			var radialdelta = Math.Abs(result.Radius - typedNominal.Radius);
			if (radialdelta > (typedNominal.Radius * CriticalSizeFactor))
			{
				Logger.Info($"Cylinder extraction failed critical size check.  Radial delta = {radialdelta}");
				return false;
			}

			return true;
		}

		/// <summary>
		/// Filters in two stages: first the axial band [offset, length − offset], then the radial
		/// shell radius ± radialTol. For example, with radius 5 and tolerance 0.01, points between
		/// 4.99 and 5.01 from the axis are kept.
		/// </summary>
		public static (List<NVector3> filteredPtsInCylinder, List<NVector3f> filteredDirsInCylinder) FilterToCylinderBounded(
						List<NVector3> ptsInCylinder, List<NVector3f> dirsInCylinder, double radius, double radialTol, double length, double lengthEdgeOffset)
		{
			var axialMinZ = lengthEdgeOffset;
			var axialMaxZ = length - lengthEdgeOffset;
			var (filteredPtsInAxialCylinder, filteredDirsInAxialCylinder) = 
						FilterToPlane(ptsInCylinder, dirsInCylinder, axialMinZ, axialMaxZ);

			return FilterToCylinderByTolerance(filteredPtsInAxialCylinder, filteredDirsInAxialCylinder, radius, radialTol);
		}

		private static readonly ILogIt Logger = LogItFactory.Instance.GetLogger("CylinderExtraction");
	}
}
