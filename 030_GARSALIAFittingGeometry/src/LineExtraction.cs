/*
 * Fits a line to points within ExtractionTolerance of the nominal line's z axis, in the nominal
 * frame. The points may first be projected onto a plane given in world space. The fitted line and
 * the used points and directions are then mapped back to world.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;

using GARSALIA.Fitting;
using GARSALIA.Logging;
using System.Linq;
using System.Collections.Generic;

namespace GARSALIA.Fitting.Geometry
{
	public class LineExtraction : GeometryExtraction
	{
		public GARSALIA.Geometry.Plane projectionPlaneInWorld;

		public LineExtraction(GeometryBase nominalGeometryInWorld) : base(nominalGeometryInWorld)
		{
		}

		public Line typedNominal => nominalGeometry as Line;

		/// <summary>
		/// x and y span ±ExtractionTolerance and z runs from 0 to the length. The base class then
		/// grows the box by the tolerance once more.
		/// </summary>
		protected override List<BoundingBox> GetBoundingBoxesInNominal()
		{
			var nomLength = typedNominal.Length;
			var boundaries = new List<BoundingBox>()
			{
				new BoundingBox(new NVector3(-ExtractionTolerance, -ExtractionTolerance, 0),
					new NVector3(ExtractionTolerance, ExtractionTolerance, nomLength))
			};
			return boundaries;
		}

		public override bool ExtractGeometry()
		{
			// A minimum radius of 0 makes this a solid tube of radius ExtractionTolerance. No
			// axial limit is applied here, unlike the bounding box.
			var (filteredPtsInCylinder, filteredDirsInCylinder) = FilterToCylinder(pointsInNominalGeom,
				pointDirections, 0, ExtractionTolerance);

			GARSALIA.Geometry.Plane projectionPlaneInNominal = null;
			if (projectionPlaneInWorld != null)
			{
				// Re-expresses the world plane in the nominal frame, where the points live.
				var projectionTransform = !nominalGeometry.Frame * projectionPlaneInWorld.Frame;
				projectionPlaneInNominal = new GARSALIA.Geometry.Plane(projectionTransform);
			}
			var fit = new LineFit();

			var startFitLine = new Line();

			PushDataIntoFit(filteredPtsInCylinder, filteredDirsInCylinder, fit, MaxPointCountInFit, projectionPlaneInNominal);
			fit.SetParamsFromGeometry(startFitLine);

			if (!RunFitWithOutliersRemoved(fit))
			{
				return false;
			}

			var resultLine = (Line)fit.GetGeometryFromParams();
			resultLine.Frame = nominalGeometry.Frame * resultLine.Frame;
			extractedGeometryInWorld = resultLine;

			extractionFitErrors = fit.GetErrors().ToList();
			extractionResults = fit.GetFitResults();
			filteredPtsInCylinder = fit.points.Select(fp => fp.pt).ToList();
			// Points pushed without a direction carry Invalid, which is kept as it is. Valid
			// directions are reversed back to their original probing sense.
			filteredDirsInCylinder = fit.points.Select(fp => {
				if (!fp.probingDir.IsValid())
					return NVector3f.Invalid;
				return fp.probingDir.Reverse().ToNVector3f();
			}).ToList();
			extractionPointsInWorld = filteredPtsInCylinder.MapPointsToWorld(nominalGeometry.Frame);
			extractionDirsInWorld = filteredDirsInCylinder.MapDirectionsToWorld(nominalGeometry.Frame);
			extractionPointsInWorldForGDT = extractionPointsInWorld;
			extractionDirsInWorldForGDT = extractionDirsInWorld;

			return true;
		}

		private static readonly ILogIt Logger = LogItFactory.Instance.GetLogger("LineExtraction");
	}
}
