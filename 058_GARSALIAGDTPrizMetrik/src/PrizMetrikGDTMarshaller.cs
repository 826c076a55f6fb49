/*
 * Converts GDT checks, features, datums and probe measurements into the analysis library's
 * annotation and feature objects, and turns the library's results back into evaluation records
 * after the library has run. GetAnnotation builds one annotation per check type and returns a
 * callback that captures it. The caller evaluates the annotation, maps the library status with
 * WasEvaluated, and only then invokes the callback. The callback reads per-feature results, picks
 * the worst one with MaxTuple and wraps it through FinalizeEvalResults and the pattern helpers.
 * Feature setup runs through GetDatums and GetFeature, which share a reuse manager so each datum
 * is built once, and through GetCompoundWidthFeatureIfAppropriate for paired planes or lines.
 * Dummy features take generated names from a process-wide counter guarded by a lock.
 */
using GARSALIA.Core;
using GARSALIA.CAD;
using GARSALIA.Geometry;
using GARSALIA.GDT;
using PrizMetrik.GdtAnalysisSupport;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Logging;
using PrizMetrik.Geometry;
using PrizMetrik.GdtAnalysis;
using GdtEvalStatus = GARSALIA.GDT.GDTResults_old.Status;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GARSALIA.GDT.PrizMetrik
{
    /// <summary>
    /// Extension methods to convert GARSALIA.GDT data into Prize Metrik's equivalent objects.
    /// </summary>
    internal static partial class PrizMetrikGDTMarshaller
    {
        private static readonly GARSALIA.Logging.ILogIt logger = LogItFactory.Instance.GetLogger("PrizMetrikGDTMarshaller");
        /// <summary>
        /// Static counter shared by every call in the process. It is only ever incremented, inside
        /// GetNextFeatureName, so each generated suffix is unique for the life of the process
        /// rather than per evaluation.
        /// </summary>
        private static int _nextFeatIdx = 0;
        /// <summary>
        /// Serializes the read and increment of _nextFeatIdx so that two threads cannot receive the
        /// same suffix. Any other code that touches the counter must take this same lock.
        /// </summary>
        private static object _nextFeatIdxLock = new object();

        #region GDT math classes
        /// <summary>
        /// Prize Metrik GdtFeature objects only understand points and vectors in the active CS.
        /// This method returns a geoPt populated with the values of the GARSALIA.Core.NVector3
        /// if the NVector3 X, Y, and Z values are valid (i.e., not double.NaN).
        /// </summary>
        /// <param name="nv"></param>
        /// <returns></returns>
        public static global::PrizMetrik.Geometry.GeoPoint GetGeoPoint(this GARSALIA.Core.NVector3 nv)
        {
            // A NaN component is not passed on. A default-constructed point is returned instead,
            // so callers that need a real value, such as GetProbePointCollection, test IsValid
            // themselves before calling and pick another source when it fails.
            if (!nv.IsValid())
            {
                return new GeoPoint();
            }

            return new GeoPoint(nv.x, nv.y, nv.z);
        }

        /// <summary>
        /// Prize Metrik GdtFeature objects only understand points and vectors in the active CS
        /// This method returns a geoUV populated with the values of the GARSALIA.Core.NVector3
        /// if the NVector3 values are valid (i.e., not double.NaN).
        /// </summary>
        /// <param name="nuv"></param>
        /// <returns></returns>
        public static global::PrizMetrik.Geometry.GeoVector GetGeoVector(this GARSALIA.Core.NVector3 nuv)
        {
            // Same validity rule as GetGeoPoint: if any component is invalid, a
            // default-constructed vector is returned rather than one that carries a NaN.
            if (!nuv.IsValid())
            {
                return new GeoVector();
            }

            return new GeoVector(nuv.x, nuv.y, nuv.z);
        }

        /// <summary>
        /// Prize Metrik GdtFeature objects only understand points and vectors in the active CS
        /// This method returns a geoUV populated with the values of the GARSALIA.Core.NVector3
        /// if the NVector3 values are valid (i.e., not double.NaN).
        /// </summary>
        /// <param name="nuv"></param>
        /// <returns></returns>
        public static global::PrizMetrik.Geometry.GeoUnitVector GetGeoUnitVector(this GARSALIA.Core.NVector3 nuv)
        {
            // GetAnnotation uses this for zone and per-unit-area directions, and it also replaces
            // an invalid direction with a default unit vector at the call site, so both paths send
            // the same value.
            if (!nuv.IsValid())
            {
                return new GeoUnitVector();
            }

            return new GeoUnitVector(nuv.x, nuv.y, nuv.z);
        }

        /// <summary>
        /// Gets a GARSALIA.Core.NTransform that encapsulates values from the specified
        /// Prize Metrik GeoTransform.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public static GARSALIA.Core.NTransform GetNTransform(this global::PrizMetrik.Geometry.GeoTransform p)
        {
            // The library's 3x3 rotation fills the upper-left block and the translation X, Y, Z
            // fills the fourth column; the fixed bottom row 0,0,0,1 completes an affine 4x4.
            // Example: an identity rotation with X=5 gives a first row of 1,0,0,5. Every
            // EvalTransforms.Create call in the result callbacks feeds the library's datum
            // transforms through this conversion.
            return GARSALIA.Core.NTransform.FromRowMajorArray(new double[]
                { p.R1C1, p.R1C2, p.R1C3, p.X,
                    p.R2C1, p.R2C2, p.R2C3, p.Y,
                    p.R3C1, p.R3C2, p.R3C3, p.Z,
                    0.0, 0.0, 0.0, 1.0});
        }
        #endregion

        #region Evaluation results
        /// <summary>
        /// Only Pass and Fail count as evaluated and return true. Any other library status still
        /// assigns the out value, as Untested, and returns false.
        /// </summary>
        public static bool WasEvaluated(this GdtAnnotation.GdtEvaluationStatus pzStatus, out GdtEvalStatus evalStatus)
        {
            switch (pzStatus)
            {
                case GdtAnnotation.GdtEvaluationStatus.Pass:
                    evalStatus = GdtEvalStatus.Pass;
                    return true;
                case GdtAnnotation.GdtEvaluationStatus.Fail:
                    evalStatus = GdtEvalStatus.Fail;
                    return true;
                default:
                    evalStatus = GdtEvalStatus.Untested;
                    return false;
            }
        }
        #endregion

        #region Get annotation data
        public static ProbePointCollection GetProbePointCollection(this List<GDTMeasurement> meas, GARSALIA.Geometry.GeometryBase nominalGeom, PrizMetrikLog prizLog, string featName)
        {
            // The collection is created before the null test, so a null measurement list gives an
            // empty collection and never null. GetDummyFeature and GetGeomOfTypeFromMeasurements
            // rely on this.
            var retVal = new ProbePointCollection();

            if (meas == null)
            {
                return retVal;
            }

            int index = -1;
            foreach (var m in meas)
            {
                index++;

                string indexStr = index.ToString("D4");

                // Both projected values start default-constructed and keep those defaults when
                // neither the measurement's stored projection nor a projection onto the nominal
                // geometry succeeds.
                GeoPoint projectedPt = new GeoPoint();
                GeoVector projectedNrmv = new GeoVector();

                // First choice is the projection already stored on the measurement. It is used
                // only when both the point and the normal are valid, so a valid point with a NaN
                // normal falls through to the nominal projection.
                if (m.ProjectedPoint.IsValid() && m.ProjectedNormal.IsValid())
                {
                    projectedPt = m.ProjectedPoint.GetGeoPoint();
                    projectedNrmv = m.ProjectedNormal.GetGeoVector();
                }
                else if (m.Point.IsValid() && nominalGeom != null)
                {
                    // The fallback projects the measured point onto the nominal geometry along the
                    // reversed probing direction. The result is used only when it is non-null and
                    // has a valid normal; otherwise the defaults set above remain.
                    var pn = nominalGeom.ProjectPoint(m.Point, m.ProbingDirection.ToNVector3f().Reverse());
                    if (pn != null && pn.normal.IsValid())
                    {
                        projectedPt = pn.point.GetGeoPoint();
                        projectedNrmv = pn.normal.GetGeoVector();
                    }
                }

                // The measured point is passed on even when both projection routes failed. Only an
                // invalid measured point becomes a default point.
                GeoPoint prizPoint = (m.Point.IsValid() ? m.Point.GetGeoPoint() : new GeoPoint());

                GeoVector prizProbeDir;
                // The library's probe direction is the normalized opposite of the host's probing
                // direction. Example: a probing direction of (0,0,-2) normalizes to (0,0,-1) and
                // is sent as (0,0,1).
                if (m.ProbingDirection.IsValid())
                {
                    var pbd = m.ProbingDirection.Normalize();
                    prizProbeDir = pbd.Reverse().GetGeoVector();
                }
                else
                {
                    // Set GeoVector to default
                    prizProbeDir = new GeoVector();
                }

                // If we're evaluating a CADFeature (that is, the real feature), then make sure
                // that the probe direction is identical to the projected normal.
                if (nominalGeom is GARSALIA.CAD.CADFeature)
                {
                    // For a CAD feature, the direction computed above is discarded in favour of
                    // the projected normal. If both projection routes failed, that normal is the
                    // default vector, so the probe direction becomes the default as well.
                    prizProbeDir = new global::PrizMetrik.Geometry.GeoVector(projectedNrmv.I, projectedNrmv.J, projectedNrmv.K);
                }

                // Each measurement adds exactly one probe point, in input order, even when its
                // data is invalid. The collection length therefore equals meas.Count, and the
                // indexes match the measurement list.
                retVal.Add(new ProbePoint(prizPoint, prizProbeDir, projectedPt, projectedNrmv, m.Radius));
            }

            return retVal;
        }

        /// <summary>
        /// None and RFS both map to regardless-of-feature-size, and so does any unlisted value.
        /// Only MMC and LMC change the modifier that the library receives.
        /// </summary>
        public static GdtMCM GetMatMod(this GDTMatMod mod)
        {
            switch (mod)
            {
                case GDTMatMod.None:
                case GDTMatMod.RFS:
                    return GdtMCM.RegardlessOfFeatureSize;
                case GDTMatMod.MMC:
                    return GdtMCM.MaximumMaterialCondition;
                case GDTMatMod.LMC:
                    return GdtMCM.LeastMaterialCondition;
                default:
                    return GdtMCM.RegardlessOfFeatureSize;
            }
        }

        /// <summary>
        /// Builds the library annotation that matches the concrete check type. It also returns a
        /// callback that turns the annotation's results into an evaluation, and that callback must
        /// only be invoked after the library has evaluated the annotation. An unsupported type sets
        /// only the error message, leaving the annotation and callback null, and the method
        /// returns false.
        /// </summary>
        public static bool GetAnnotation(this GDTCheck check, out Func<GARSALIA.GDT.GDTResults_old.Status, GDTEvalAttempt> postEvalCreateResults, out global::PrizMetrik.GdtAnalysis.GdtAnnotation annot, out string errorMessage)
        {
            // MUST SET so that if we return early for error, we don't have uninitialized var.
            postEvalCreateResults = null;

            // annot and errorMessage are cleared at entry as well. Every supported branch assigns
            // both annot and a callback, so only the unsupported-type branch returns with them
            // still null.
            errorMessage = null;
            annot = null;

            // Branches are chosen by is-tests in a fixed order. A check whose type derives from
            // one tested earlier would take that earlier branch, so a new branch for a subtype
            // must be placed before its base type.
            if (check is GDTCheckFlatness)
            {
                GDTCheckFlatness gdtCheckFlatnessOriginal = (GDTCheckFlatness)check;
                var annotD = new GdtFlatness();
                annotD.Tolerance = gdtCheckFlatnessOriginal.Tolerance;
                // A rectangular per-unit area needs the LengthByWidth type and a length and width
                // that are both present and positive. Example: length 25 with width 0 fails this
                // test, and unless the type is Diameter, PerUnitArea keeps the library default.
                if (gdtCheckFlatnessOriginal.PerUnitAreaType == GDTFlatnessPerUnitAreaType.LengthByWidth &&
                    gdtCheckFlatnessOriginal.PerUnitAreaLength != null &&
                    gdtCheckFlatnessOriginal.PerUnitAreaWidth != null &&
                    gdtCheckFlatnessOriginal.PerUnitAreaLength > 0 &&
                    gdtCheckFlatnessOriginal.PerUnitAreaWidth > 0)
                {
                    annotD.PerUnitArea = true;
                    annotD.PerUnitAreaType = GdtFlatness.GdtPerUnitAreaType.Rectangle;
                    annotD.PerUnitAreaLength = gdtCheckFlatnessOriginal.PerUnitAreaLength.GetValueOrDefault();
                    annotD.PerUnitAreaWidth = gdtCheckFlatnessOriginal.PerUnitAreaWidth.GetValueOrDefault();
                }
                else if (gdtCheckFlatnessOriginal.PerUnitAreaType == GDTFlatnessPerUnitAreaType.Diameter &&
                    gdtCheckFlatnessOriginal.PerUnitAreaDiameter != null &&
                    gdtCheckFlatnessOriginal.PerUnitAreaDiameter > 0)
                {
                    annotD.PerUnitArea = true;
                    annotD.PerUnitAreaType = GdtFlatness.GdtPerUnitAreaType.Diameter;
                    annotD.PerUnitAreaDiameter = gdtCheckFlatnessOriginal.PerUnitAreaDiameter.GetValueOrDefault();
                }

                // Step-over percentages are copied whenever they are positive, whether or not
                // either per-unit-area branch applied. A null or zero value keeps the library
                // default.
                if (gdtCheckFlatnessOriginal.PerUnitAreaLengthStepOverPercent != null &&
                    gdtCheckFlatnessOriginal.PerUnitAreaLengthStepOverPercent > 0)
                {
                    annotD.PerUnitAreaLengthStepOverPercent = gdtCheckFlatnessOriginal.PerUnitAreaLengthStepOverPercent.GetValueOrDefault();
                }
                if (gdtCheckFlatnessOriginal.PerUnitAreaWidthStepOverPercent != null &&
                    gdtCheckFlatnessOriginal.PerUnitAreaWidthStepOverPercent > 0)
                {
                    annotD.PerUnitAreaWidthStepOverPercent = gdtCheckFlatnessOriginal.PerUnitAreaWidthStepOverPercent.GetValueOrDefault();
                }

                // The length direction is always set. An invalid host direction sends a default
                // unit vector rather than skipping the call.
                annotD.SetPerUnitAreaLengthDirection(
                    gdtCheckFlatnessOriginal.Direction.IsValid()
                    ? gdtCheckFlatnessOriginal.Direction.GetGeoUnitVector()
                    : new GeoUnitVector());

                annot = annotD;

                // The lambda captures annotD and reads Tolerance and MeasuredDeviation when it is
                // invoked, not here, so the values come from the evaluation. Form checks pass no
                // datum transforms to GDTEval.
                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    return FinalizeEvalResults(
                        evalStatus,
                        new GDTEval(annotD.Tolerance, annotD.MeasuredDeviation, null));
                };
            }
            else if (check is GDTCheckCircularity)
            {
                GDTCheckCircularity gdtCheckCircularityOriginal = (GDTCheckCircularity)check;
                var annotD = new GdtCircularity();
                annotD.Tolerance = gdtCheckCircularityOriginal.Tolerance;

                // Cross-section criteria are copied only when present; otherwise the library
                // default applies.
                if (gdtCheckCircularityOriginal.CrossSectionCriteria != null)
                {
                    annotD.CrossSectionCriteria = gdtCheckCircularityOriginal.CrossSectionCriteria.GetValueOrDefault();
                }

                annot = annotD;

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    return FinalizeEvalResults(
                        evalStatus,
                        new GDTEval(annotD.Tolerance, annotD.MeasuredDeviation, null));
                };
            }
            else if (check is GDTCheckCylindricity)
            {
                GDTCheckCylindricity gdtCheckCylindricityOriginal = (GDTCheckCylindricity)check;
                var annotD = new GdtCylindricity();
                // Cylindricity sets only the tolerance; every other annotation setting keeps the
                // library default.
                annotD.Tolerance = gdtCheckCylindricityOriginal.Tolerance;

                annot = annotD;

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    return FinalizeEvalResults(
                        evalStatus,
                        new GDTEval(annotD.Tolerance, annotD.MeasuredDeviation, null));
                };
            }
            else if (check is GDTCheckStraightness)
            {
                GDTCheckStraightness gdtCheckStraightnessOriginal = (GDTCheckStraightness)check;
                var annotD = new GdtStraightness();
                // Uses the straightness overload of GetZoneType, which maps both Planar and
                // Cylindrical host zones to Spread.
                annotD.ZoneType = gdtCheckStraightnessOriginal.GetZoneType();
                annotD.Tolerance = gdtCheckStraightnessOriginal.Tolerance;
                // The planar zone vector is set even when the check has no valid direction; a
                // default unit vector is sent in that case.
                annotD.SetPlanarZoneVector(
                    gdtCheckStraightnessOriginal.Direction.IsValid()
                    ? gdtCheckStraightnessOriginal.Direction.GetGeoUnitVector()
                    : new GeoUnitVector());

                // Per-unit length is enabled only for a positive length, and the step-over is read
                // only inside that branch. Example: length 50 with step-over 25 sets both; a null
                // length with step-over 25 sets neither.
                if (gdtCheckStraightnessOriginal.PerUnitLength != null &&
                    gdtCheckStraightnessOriginal.PerUnitLength > 0)
                {
                    annotD.PerUnitLength = true;
                    annotD.PerUnitLengthDistance = gdtCheckStraightnessOriginal.PerUnitLength.GetValueOrDefault();
                    if (gdtCheckStraightnessOriginal.PerUnitLengthStepOverPercent != null &&
                        gdtCheckStraightnessOriginal.PerUnitLengthStepOverPercent > 0)
                    {
                        annotD.PerUnitLengthStepOverPercent = gdtCheckStraightnessOriginal.PerUnitLengthStepOverPercent.GetValueOrDefault();
                    }
                }

                // The callback is assigned before the modifier and cross-section settings below.
                // The order is harmless because the lambda runs only after evaluation, when those
                // settings have already been applied.
                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    // Starts from the configured tolerance. When per-feature results exist, it is
                    // replaced by the zone size of the result with the largest distance out of
                    // tolerance. Example: results with distances out of 0.01 and 0.04 take the
                    // second result's zone size.
                    double tol = annotD.Tolerance;
                    // The Cast throws if the library returns a result of any other type. Each
                    // result becomes a tuple of name, measured deviation, zone size and distance
                    // out, used both for the worst-case pick and for the pattern entries.
                    var stringListOfTupleOfMeasuredToleranceAndTzeAndExo = annotD.GetResults().Cast<GdtStraightnessResult>().Select(
                        result => ((name: result.Feature.Name, meas: result.MeasuredDeviation, tol: result.TolZoneSize, exo: result.DistOutOfTol)
                    )).ToList();

                    if (stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Any())
                    {
                        tol = MaxTuple(stringListOfTupleOfMeasuredToleranceAndTzeAndExo).worstTol;
                    }

                    var eval = FinalizeEvalResults(
                        evalStatus,
                        new GDTEval(tol, annotD.MeasuredDeviation, null));
                    // A pattern wrapper is built only when the check has more than one feature and
                    // the library returned more than one result. In every other case the single
                    // aggregate evaluation is returned.
                    if (check.Features.Count > 1 && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 1)
                    {
                        return new GDTEvalPattern(eval, GetPatternEvaluations(stringListOfTupleOfMeasuredToleranceAndTzeAndExo));
                    }
                    return eval;
                };

                // The explicit cast throws InvalidCastException unless this check derives from
                // GDTCheckBasicTolWithMatMod. The orientation, position, symmetry and
                // concentricity branches below have the same requirement.
                GDTCheckBasicTolWithMatMod checkWithMatMod = (GDTCheckBasicTolWithMatMod)check;
                annotD.Modifier = checkWithMatMod.Mod.GetMatMod();

                if (gdtCheckStraightnessOriginal.CrossSectionCriteria != null)
                {
                    annotD.CrossSectionCriteria = gdtCheckStraightnessOriginal.CrossSectionCriteria.GetValueOrDefault();
                }

                annot = annotD;
            }
            else if (check is GDTCheckLineProfile)
            {
                GDTCheckLineProfile gdtCheckLineProfileOriginal = (GDTCheckLineProfile)check;
                var annotD = new GdtLineProfile();
                annotD.Tolerance = gdtCheckLineProfileOriginal.Tolerance;
                // Outer tolerance defaults to half of the total tolerance when the check leaves it
                // unset. Example: tolerance 0.2 with no outer value gives 0.1.
                annotD.OuterToleranceValue = gdtCheckLineProfileOriginal.OuterTolerance.GetValueOrDefault(annotD.Tolerance * 0.5);
                annotD.SetPlanarZoneVector(
                    gdtCheckLineProfileOriginal.Direction.IsValid()
                    ? gdtCheckLineProfileOriginal.Direction.GetGeoUnitVector()
                    : new GeoUnitVector());

                if (gdtCheckLineProfileOriginal.CrossSectionCriteria != null)
                {
                    annotD.CrossSectionCriteria = gdtCheckLineProfileOriginal.CrossSectionCriteria.GetValueOrDefault();
                }

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    // The nominal, fit-from-actual and actual datum transforms are read when the
                    // callback runs, after evaluation, and converted through GetNTransform into
                    // the evaluation's transform set.
                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    // Line profile always returns one aggregate evaluation with no per-feature
                    // pattern, even when the check has several features.
                    return FinalizeEvalResults(
                        evalStatus,
                        new GDTEval(annotD.Tolerance, annotD.MeasuredDeviation, transforms, null, null));
                };

                annot = annotD;
            }
            else if (check is GDTCheckSurfaceProfile)
            {
                GDTCheckSurfaceProfile gdtCheckSurfaceProfileOriginal = (GDTCheckSurfaceProfile)check;
                var annotD = new GdtSurfaceProfile();
                annotD.Tolerance = gdtCheckSurfaceProfileOriginal.Tolerance;

                // Same half-tolerance default as line profile, written as an explicit null test.
                // Example: an outer value of 0.03 is used as given; a null outer value with
                // tolerance 0.1 gives 0.05.
                annotD.OuterToleranceValue = gdtCheckSurfaceProfileOriginal.OuterTolerance != null ?
                    gdtCheckSurfaceProfileOriginal.OuterTolerance.GetValueOrDefault() :
                    (annotD.Tolerance * 0.5);

                // Unlike line profile, surface profile sets no planar zone vector and no
                // cross-section criteria; only the two tolerances reach the annotation.
                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    return FinalizeEvalResults(
                        evalStatus,
                        new GDTEval(annotD.Tolerance, annotD.MeasuredDeviation, transforms, null, null));
                };

                annot = annotD;
            }
            else if (check is GDTCheckPerpendicularity)
            {
                GDTCheckPerpendicularity gdtCheckPerpendicularityOriginal = (GDTCheckPerpendicularity)check;
                var annotD = new GdtPerpendicularity();
                annotD.Tolerance = gdtCheckPerpendicularityOriginal.Tolerance;
                // Orientation checks pass a plain GeoVector to SetPlanarZoneVector, whereas
                // straightness and line profile pass a unit vector.
                annotD.SetPlanarZoneVector(
                    gdtCheckPerpendicularityOriginal.Direction.IsValid()
                    ? gdtCheckPerpendicularityOriginal.Direction.GetGeoVector()
                    : new GeoVector());

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    // Same worst-case selection as straightness, applied to orientation results,
                    // except that this evaluation also carries the three datum transforms.
                    double tol = annotD.Tolerance;
                    var stringListOfTupleOfMeasuredToleranceAndTzeAndExo = annotD.GetResults().Cast<GdtOrientationResult>().Select(
                        result => ((name: result.Feature.Name, meas: result.MeasuredDeviation, tol: result.TolZoneSize, exo: result.DistOutOfTol)
                    )).ToList();

                    if (stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Any())
                    {
                        tol = MaxTuple(stringListOfTupleOfMeasuredToleranceAndTzeAndExo).worstTol;
                    }

                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    var eval = FinalizeEvalResults(
                        evalStatus,
                        new GDTEval(tol, annotD.MeasuredDeviation, transforms, null, null));
                    if (check.Features.Count > 1 && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 1)
                    {
                        return new GDTEvalPattern(eval, GetPatternEvaluations(stringListOfTupleOfMeasuredToleranceAndTzeAndExo));
                    }
                    return eval;
                };

                // The material modifier is applied after the callback is created; this is safe
                // because the callback reads nothing from the modifier directly.
                GDTCheckBasicTolWithMatMod checkWithMatMod = (GDTCheckBasicTolWithMatMod)check;
                annotD.Modifier = checkWithMatMod.Mod.GetMatMod();

                // The orientation overload maps only Planar to a planar zone; every other host
                // zone type becomes cylindrical.
                annotD.ZoneType = gdtCheckPerpendicularityOriginal.GetZoneType();

                // A projected zone is enabled whenever a value is present, including zero.
                // Per-unit settings elsewhere, by contrast, require a positive value.
                if (gdtCheckPerpendicularityOriginal.ProjectedZone != null)
                {
                    annotD.ProjectedZoneEnabled = true;
                    annotD.ProjectedZoneValue = gdtCheckPerpendicularityOriginal.ProjectedZone.GetValueOrDefault();
                }
                if (gdtCheckPerpendicularityOriginal.CrossSectionCriteria != null)
                {
                    annotD.CrossSectionCriteria = gdtCheckPerpendicularityOriginal.CrossSectionCriteria.GetValueOrDefault();
                }

                annot = annotD;
            }
            else if (check is GDTCheckParallelism)
            {
                GDTCheckParallelism gdtCheckParallelismOriginal = (GDTCheckParallelism)check;
                var annotD = new GdtParallelism();
                annotD.Tolerance = gdtCheckParallelismOriginal.Tolerance;
                // An invalid direction becomes a default GeoVector, which is still passed to
                // SetPlanarZoneVector.
                var geoDir = (gdtCheckParallelismOriginal.Direction.IsValid()
                  ? gdtCheckParallelismOriginal.Direction.GetGeoVector()
                  : new GeoVector());
                annotD.SetPlanarZoneVector(geoDir);

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    double tol = annotD.Tolerance;
                    // Parallelism results are cast to GdtOrientationResult, the same type used for
                    // perpendicularity, so the same tuple shape and worst-case rule apply.
                    var stringListOfTupleOfMeasuredToleranceAndTzeAndExo = annotD.GetResults().Cast<GdtOrientationResult>().Select(
                        result => ((name: result.Feature.Name, meas: result.MeasuredDeviation, tol: result.TolZoneSize, exo: result.DistOutOfTol)
                    )).ToList();

                    if (stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Any())
                    {
                        tol = MaxTuple(stringListOfTupleOfMeasuredToleranceAndTzeAndExo).worstTol;
                    }

                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    var eval = FinalizeEvalResults(
                        evalStatus,
                        new GDTEval(tol, annotD.MeasuredDeviation, transforms, null, null));
                    if (check.Features.Count > 1 && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 1)
                    {
                        return new GDTEvalPattern(eval, GetPatternEvaluations(stringListOfTupleOfMeasuredToleranceAndTzeAndExo));
                    }
                    return eval;
                };

                GDTCheckBasicTolWithMatMod checkWithMatMod = (GDTCheckBasicTolWithMatMod)check;
                annotD.Modifier = checkWithMatMod.Mod.GetMatMod();

                // Zone-type, projected-zone and cross-section handling match perpendicularity
                // exactly.
                annotD.ZoneType = gdtCheckParallelismOriginal.GetZoneType();

                if (gdtCheckParallelismOriginal.ProjectedZone != null)
                {
                    annotD.ProjectedZoneEnabled = true;
                    annotD.ProjectedZoneValue = gdtCheckParallelismOriginal.ProjectedZone.GetValueOrDefault();
                }
                if (gdtCheckParallelismOriginal.CrossSectionCriteria != null)
                {
                    annotD.CrossSectionCriteria = gdtCheckParallelismOriginal.CrossSectionCriteria.GetValueOrDefault();
                }

                annot = annotD;
            }
            else if (check is GDTCheckAngularity)
            {
                GDTCheckAngularity gdtCheckAngularityOriginal = (GDTCheckAngularity)check;
                var annotD = new GdtAngularity();
                annotD.Tolerance = gdtCheckAngularityOriginal.Tolerance;
                // The direction handling is the same as parallelism: a plain vector, with a
                // default value when the host direction is invalid.
                var geoDir = (gdtCheckAngularityOriginal.Direction.IsValid()
                  ? gdtCheckAngularityOriginal.Direction.GetGeoVector()
                  : new GeoVector());
                annotD.SetPlanarZoneVector(geoDir);

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    double tol = annotD.Tolerance;
                    // Angularity results also cast to GdtOrientationResult; a result of any other
                    // type makes the Cast throw when the callback runs.
                    var stringListOfTupleOfMeasuredToleranceAndTzeAndExo = annotD.GetResults().Cast<GdtOrientationResult>().Select(
                        result => ((name: result.Feature.Name, meas: result.MeasuredDeviation, tol: result.TolZoneSize, exo: result.DistOutOfTol)
                    )).ToList();

                    if (stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Any())
                    {
                        tol = MaxTuple(stringListOfTupleOfMeasuredToleranceAndTzeAndExo).worstTol;
                    }

                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    var eval = FinalizeEvalResults(
                        evalStatus,
                        new GDTEval(tol, annotD.MeasuredDeviation, transforms, null, null));
                    if (check.Features.Count > 1 && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 1)
                    {
                        return new GDTEvalPattern(eval, GetPatternEvaluations(stringListOfTupleOfMeasuredToleranceAndTzeAndExo));
                    }
                    return eval;
                };

                GDTCheckBasicTolWithMatMod checkWithMatMod = (GDTCheckBasicTolWithMatMod)check;
                annotD.Modifier = checkWithMatMod.Mod.GetMatMod();

                // Uses the orientation zone mapping, so any non-planar host zone becomes
                // cylindrical.
                annotD.ZoneType = gdtCheckAngularityOriginal.GetZoneType();

                if (gdtCheckAngularityOriginal.ProjectedZone != null)
                {
                    annotD.ProjectedZoneEnabled = true;
                    annotD.ProjectedZoneValue = gdtCheckAngularityOriginal.ProjectedZone.GetValueOrDefault();
                }
                if (gdtCheckAngularityOriginal.CrossSectionCriteria != null)
                {
                    annotD.CrossSectionCriteria = gdtCheckAngularityOriginal.CrossSectionCriteria.GetValueOrDefault();
                }

                annot = annotD;
            }
            else if (check is GDTCheckTruePosition)
            {
                GDTCheckTruePosition gdtCheckTruePositionOriginal = (GDTCheckTruePosition)check;
                var annotD = new GdtPosition();
                annotD.Tolerance = gdtCheckTruePositionOriginal.Tolerance;
                // The position zone direction is a plain vector; an invalid host direction sends a
                // default vector.
                var geoZoneDir = (gdtCheckTruePositionOriginal.Direction.IsValid()
                  ? gdtCheckTruePositionOriginal.Direction.GetGeoVector()
                  : new GeoVector());
                annotD.SetPlanarZoneVector(geoZoneDir);

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    double overallTolerance = annotD.Tolerance;
                    var stringListOfTupleOfMeasuredToleranceAndTzeAndExo = annotD.GetResults().Cast<GdtPositionResult>().Select(
                        result =>
                        ((name: result.Feature.Name,
                        meas: result.MeasuredDeviation,
                        tol: result.TolZoneSize,
                        exo: result.DistOutOfTol))
                    ).ToList();
                    // With no per-feature results, the overall tolerance is reported. Otherwise
                    // the zone size of the result with the greatest distance out is reported.
                    // Example: distances out of -0.01 and 0.02 report the second feature's zone
                    // size.
                    double worstTol = overallTolerance;
                    if (stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Any())
                    {
                        worstTol = MaxTuple(stringListOfTupleOfMeasuredToleranceAndTzeAndExo).worstTol;
                    }

                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    var eval = FinalizeEvalResults(
                        evalStatus,
                        new GDTEval(worstTol, annotD.MeasuredDeviation, transforms, null, null));
                    // Pattern rule as for the other single-tier checks: more than one feature on
                    // the check and more than one library result.
                    if (check.Features.Count > 1 && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 1)
                    {
                        return new GDTEvalPattern(eval, GetPatternEvaluations(stringListOfTupleOfMeasuredToleranceAndTzeAndExo));
                    }
                    return eval;
                };

                GDTCheckBasicTolWithMatMod checkWithMatMod = (GDTCheckBasicTolWithMatMod)check;
                annotD.Modifier = checkWithMatMod.Mod.GetMatMod();

                // Position zones: Cylindrical becomes Diameter, Spherical becomes
                // SphericalDiameter, and anything else becomes Planar.
                annotD.ZoneType = gdtCheckTruePositionOriginal.GetZoneType();

                if (gdtCheckTruePositionOriginal.ProjectedZone != null)
                {
                    annotD.ProjectedZoneEnabled = true;
                    annotD.ProjectedZoneValue = gdtCheckTruePositionOriginal.ProjectedZone.GetValueOrDefault();
                }
                if (gdtCheckTruePositionOriginal.CrossSectionCriteria != null)
                {
                    annotD.CrossSectionCriteria = gdtCheckTruePositionOriginal.CrossSectionCriteria.GetValueOrDefault();
                }

                annot = annotD;
            }
            else if (check is GDTCheckSymmetry)
            {
                GDTCheckSymmetry gdtCheckSymmetryOriginal = (GDTCheckSymmetry)check;
                var annotD = new GdtSymmetry();
                annotD.Tolerance = gdtCheckSymmetryOriginal.Tolerance;

                var dir = gdtCheckSymmetryOriginal.Direction;
                // When the check gives no valid direction, one is derived only for exactly two
                // features whose nominals are both planes, using the first plane frame's Z axis.
                // In every other case the direction stays invalid and a default unit vector is
                // sent.
                if (!dir.IsValid())
                {
                    if ((check.Features?.Count ?? 0) == 2)
                    {
                        var plane1 = check.Features[0]?.Nominal as GARSALIA.Geometry.Plane;
                        if (plane1 != null)
                        {
                            var plane2 = check.Features[1]?.Nominal as GARSALIA.Geometry.Plane;
                            if (plane2 != null)
                            {
                                dir = plane1.Frame.GetZAxis();
                            }
                        }
                    }
                }

                annotD.SetZoneDirection(
                    dir.IsValid()
                    ? dir.GetGeoUnitVector()
                    : new GeoUnitVector());
                // Opposed-points criteria are copied only when present; otherwise the library
                // default applies.
                if (gdtCheckSymmetryOriginal.OpposedPointsCriteria != null)
                {
                    annotD.OpposedCriteria = gdtCheckSymmetryOriginal.OpposedPointsCriteria.GetValueOrDefault();
                }

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    double overallTolerance = annotD.Tolerance;
                    // Symmetry results are cast to GdtSymmetryResult; the tuple and worst-case
                    // handling are the same as for position.
                    var stringListOfTupleOfMeasuredToleranceAndTzeAndExo = annotD.GetResults().Cast<GdtSymmetryResult>().Select(
                        result =>
                        ((name: result.Feature.Name,
                         meas: result.MeasuredDeviation,
                         tol: result.TolZoneSize,
                         exo: result.DistOutOfTol))
                    ).ToList();

                    double worstTol = overallTolerance;
                    if (stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Any())
                    {
                        worstTol = MaxTuple(stringListOfTupleOfMeasuredToleranceAndTzeAndExo).worstTol;
                    }

                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    var eval = FinalizeEvalResults(
                        evalStatus,
                        new GDTEval(worstTol, annotD.MeasuredDeviation, transforms, null, null));
                    if (check.Features.Count > 1 && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 1)
                    {
                        return new GDTEvalPattern(eval, GetPatternEvaluations(stringListOfTupleOfMeasuredToleranceAndTzeAndExo));
                    }
                    return eval;
                };

                // Symmetry sets a modifier but no zone type, projected zone or cross-section
                // criteria.
                GDTCheckBasicTolWithMatMod checkWithMatMod = (GDTCheckBasicTolWithMatMod)check;
                annotD.Modifier = checkWithMatMod.Mod.GetMatMod();

                annot = annotD;
            }
            else if (check is GDTCheckCircularRunout)
            {
                GDTCheckCircularRunout gdtCheckCircularRunoutOriginal = (GDTCheckCircularRunout)check;
                var annotD = new GdtCircularRunout();
                annotD.Tolerance = gdtCheckCircularRunoutOriginal.Tolerance;
                if (gdtCheckCircularRunoutOriginal.CrossSectionCriteria != null)
                {
                    annotD.CrossSectionCriteria = gdtCheckCircularRunoutOriginal.CrossSectionCriteria.GetValueOrDefault();
                }

                // Runout callbacks build GDTEval from the annotation's overall tolerance and
                // deviation only, with no per-feature worst-case search and no pattern wrapper.
                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    var eval = new GDTEval(
                        annotD.Tolerance,
                        annotD.MeasuredDeviation,
                        transforms,
                        null,
                        null);
                    return FinalizeEvalResults(evalStatus, eval);
                };

                annot = annotD;
            }
            else if (check is GDTCheckTotalRunout)
            {
                GDTCheckTotalRunout gdtCheckTotalRunoutOriginal = (GDTCheckTotalRunout)check;
                var annotD = new GdtTotalRunout();
                // Total runout sets only the tolerance; unlike circular runout, it copies no
                // cross-section criteria.
                annotD.Tolerance = gdtCheckTotalRunoutOriginal.Tolerance;

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    var eval = new GDTEval(
                        annotD.Tolerance,
                        annotD.MeasuredDeviation,
                        transforms,
                        null,
                        null);
                    return FinalizeEvalResults(evalStatus, eval);
                };

                annot = annotD;
            }
            else if (check is GDTCheckConcentricity)
            {
                GDTCheckConcentricity gdtCheckConcentricityOriginal = (GDTCheckConcentricity)check;
                var annotD = new GdtConcentricity();
                annotD.Tolerance = gdtCheckConcentricityOriginal.Tolerance;

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    double overallTolerance = annotD.Tolerance;
                    // Concentricity results are cast to GdtConcentricityResult and follow the same
                    // worst-zone selection as position and symmetry.
                    var stringListOfTupleOfMeasuredToleranceAndTzeAndExo = annotD.GetResults().Cast<GdtConcentricityResult>().Select(
                        result =>
                        ((name: result.Feature.Name,
                        meas: result.MeasuredDeviation,
                        tol: result.TolZoneSize,
                        exo: result.DistOutOfTol))
                    ).ToList();
                    double worstTol = overallTolerance;
                    if (stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Any())
                    {
                        worstTol = MaxTuple(stringListOfTupleOfMeasuredToleranceAndTzeAndExo).worstTol;
                    }

                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    var eval = FinalizeEvalResults(
                        evalStatus,
                        new GDTEval(worstTol, annotD.MeasuredDeviation, transforms, null, null));
                    if (check.Features.Count > 1 && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 1)
                    {
                        return new GDTEvalPattern(eval, GetPatternEvaluations(stringListOfTupleOfMeasuredToleranceAndTzeAndExo));
                    }
                    return eval;
                };

                GDTCheckBasicTolWithMatMod checkWithMatMod = (GDTCheckBasicTolWithMatMod)check;
                annotD.Modifier = checkWithMatMod.Mod.GetMatMod();

                // As with orientation checks, a projected zone is enabled for any value present,
                // including zero.
                if (gdtCheckConcentricityOriginal.ProjectedZone != null)
                {
                    annotD.ProjectedZoneEnabled = true;
                    annotD.ProjectedZoneValue = gdtCheckConcentricityOriginal.ProjectedZone.GetValueOrDefault();
                }
                if (gdtCheckConcentricityOriginal.CrossSectionCriteria != null)
                {
                    annotD.CrossSectionCriteria = gdtCheckConcentricityOriginal.CrossSectionCriteria.GetValueOrDefault();
                }

                annot = annotD;
            }
            else if (check is GDTCheckDiameter)
            {
                GDTCheckDiameter gdtCheckDiameterOriginal = (GDTCheckDiameter)check;
                var annotD = new GdtDiameter();
                // SetDimensionTolerance chooses limit, nominal-plus-tolerance or tolerance-only
                // from the tolerance's concrete type. An unrecognised type leaves the library
                // defaults.
                annotD.SetDimensionTolerance(gdtCheckDiameterOriginal.Tolerance);

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    var gdtDiameterResultCollection = annotD.GetResults();
                    // Dimension evaluations hold the measured value instead of a tolerance and
                    // deviation pair, and they are never passed through FinalizeEvalResults.
                    GDTEvalAttempt eval = new GDTEvalDimension(annotD.MeasuredDeviation);
                    // These tuples have no zone-size field, so they are sent to
                    // GetDimensionPatternEvaluations rather than GetPatternEvaluations.
                    var stringListOfTupleOfMeasuredToleranceAndTzeAndExo = gdtDiameterResultCollection.Cast<GdtDiameterResult>().Select(
                        gdtWidthResult => new { gdtWidthResult, amtOut = gdtWidthResult.DistanceOutOfTol }
                    ).Select(
                        x => ((name: x.gdtWidthResult.Feature.Name, meas: x.gdtWidthResult.MeasuredResult, exo: x.amtOut))
                    ).ToList();
                    // Only a Fail status with results wraps the evaluation. The amount out is the
                    // largest DistanceOutOfTol: values of -0.01, 0.03 and 0.02 give 0.03. A
                    // largest value of zero or less leaves it unwrapped even on Fail.
                    if (evalStatus == GARSALIA.GDT.GDTResults_old.Status.Fail && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 0)
                    {
                        double amtOut = stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Max(i => i.exo);
                        if (amtOut > 0)
                        {
                            eval = new GDTEvalFailed(eval, amtOut);
                        }
                    }
                    // The pattern breakdown is built regardless of status; each entry decides its
                    // own failure from its own distance out.
                    if (check.Features.Count > 1 && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 1)
                    {
                        return new GDTEvalPattern(eval, GetDimensionPatternEvaluations(stringListOfTupleOfMeasuredToleranceAndTzeAndExo));
                    }
                    return eval;
                };

                annot = annotD;
            }
            else if (check is GDTCheckRadius)
            {
                GDTCheckRadius gdtCheckRadiusOriginal = (GDTCheckRadius)check;
                var annotD = new GdtRadius();
                // Radius uses the same dimension tolerance mapping and the same callback shape as
                // diameter, with results cast to GdtRadiusResult.
                annotD.SetDimensionTolerance(gdtCheckRadiusOriginal.Tolerance);

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    var gdtRadiusResultCollection = annotD.GetResults();
                    GDTEvalAttempt eval = new GDTEvalDimension(annotD.MeasuredDeviation);
                    var stringListOfTupleOfMeasuredToleranceAndTzeAndExo = gdtRadiusResultCollection.Cast<GdtRadiusResult>().Select(
                        gdtWidthResult => new { gdtWidthResult, amtOut = gdtWidthResult.DistanceOutOfTol }
                    ).Select(
                        x => ((name: x.gdtWidthResult.Feature.Name, meas: x.gdtWidthResult.MeasuredResult, exo: x.amtOut))
                    ).ToList();
                    // Same Fail-only wrapping rule as diameter; any other status returns the plain
                    // dimension evaluation.
                    if (evalStatus == GARSALIA.GDT.GDTResults_old.Status.Fail && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 0)
                    {
                        double amtOut = stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Max(i => i.exo);
                        if (amtOut > 0)
                        {
                            eval = new GDTEvalFailed(eval, amtOut);
                        }
                    }
                    if (check.Features.Count > 1 && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 1)
                    {
                        return new GDTEvalPattern(eval, GetDimensionPatternEvaluations(stringListOfTupleOfMeasuredToleranceAndTzeAndExo));
                    }
                    return eval;
                };

                annot = annotD;
            }
            else if (check is GDTCheckWidth)
            {
                GDTCheckWidth gdtCheckWidthOriginal = (GDTCheckWidth)check;
                var annotD = new GdtWidth();
                // Width follows the diameter pattern exactly, with results cast to GdtWidthResult.
                annotD.SetDimensionTolerance(gdtCheckWidthOriginal.Tolerance);

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    var gdtWidthResultCollection = annotD.GetResults();
                    GDTEvalAttempt eval = new GDTEvalDimension(annotD.MeasuredDeviation);
                    var stringListOfTupleOfMeasuredToleranceAndTzeAndExo = gdtWidthResultCollection.Cast<GdtWidthResult>().Select(
                        gdtWidthResult => new { gdtWidthResult, amtOut = gdtWidthResult.DistanceOutOfTol }
                    ).Select(
                        x => ((name: x.gdtWidthResult.Feature.Name, meas: x.gdtWidthResult.MeasuredResult, exo: x.amtOut))
                    ).ToList();
                    // Same Fail-only wrapping rule: the evaluation is wrapped only when the
                    // largest distance out is positive.
                    if (evalStatus == GARSALIA.GDT.GDTResults_old.Status.Fail && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 0)
                    {
                        double amtOut = stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Max(i => i.exo);
                        if (amtOut > 0)
                        {
                            eval = new GDTEvalFailed(eval, amtOut);
                        }
                    }
                    if (check.Features.Count > 1 && stringListOfTupleOfMeasuredToleranceAndTzeAndExo.Count > 1)
                    {
                        return new GDTEvalPattern(eval, GetDimensionPatternEvaluations(stringListOfTupleOfMeasuredToleranceAndTzeAndExo));
                    }
                    return eval;
                };

                annot = annotD;
            }
            else if (check is GDTCheckCompositeTruePosition)
            {
                GDTCheckCompositeTruePosition gdtCheckCompositeTruePositionOriginal = (GDTCheckCompositeTruePosition)check;
                var annotD = new GdtCompositePosition();
                annotD.Tolerance = gdtCheckCompositeTruePositionOriginal.Tolerance;

                // The composite position zone direction follows the single-tier position rule: a
                // plain vector, defaulted when invalid.
                var geoZoneDir = (gdtCheckCompositeTruePositionOriginal.Direction.IsValid()
                                ? gdtCheckCompositeTruePositionOriginal.Direction.GetGeoVector()
                                : new GeoVector());
                annotD.SetPlanarZoneVector(geoZoneDir);

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    // Upper-tier results come from GetResults and lower-tier results from
                    // GetResultsLowerTier; both use the same four-field tuple shape.
                    var tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoUpper = annotD.GetResults().Cast<GdtPositionResult>().Select(
                        featureResult =>
                        ((name: featureResult.Feature.Name,
                         meas: featureResult.MeasuredDeviation,
                         tol: featureResult.TolZoneSize,
                         exo: featureResult.DistOutOfTol))
                    ).ToList();
                    var tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoLower = annotD.GetResultsLowerTier().Cast<GdtPositionResult>().Select(
                        featureResult =>
                        ((name: featureResult.Feature.Name,
                         meas: featureResult.MeasuredDeviation,
                         tol: featureResult.TolZoneSize,
                         exo: featureResult.DistOutOfTol))
                    ).ToList();

                    // MaxTuple returns zeros for an empty tier. An empty tier can therefore still
                    // be selected when the other tier's worst distance out is negative. Example:
                    // upper empty and lower at -0.01 selects upper with zeros.
                    var (worstUpperTol, worstUpperMeas, worstUpperExo) = MaxTuple(tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoUpper);
                    var (worstLowerTol, worstLowerMeas, worstLowerExo) = MaxTuple(tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoLower);
                    double tol = 0;
                    double meas = 0;
                    // The tier with the larger worst distance out supplies the reported
                    // measurement and tolerance, and a tie goes to the upper tier. Example: an
                    // upper worst of 0.02 and a lower worst of 0.05 select the lower tier.
                    if (worstUpperExo >= worstLowerExo)
                    {
                        meas = worstUpperMeas;
                        tol = worstUpperTol;
                    }
                    else
                    {
                        meas = worstLowerMeas;
                        tol = worstLowerTol;
                    }

                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    // Besides the selected pair, the composite evaluation keeps both tiers' worst
                    // measurements and tolerances; FinalizeEvalResults derives a per-tier amount
                    // out from them.
                    GDTEvalAttempt eval = new GDTEvalComposite(new GDTEval(tol, meas, transforms, null, null),
                        worstUpperMeas, worstLowerMeas, worstUpperTol, worstLowerTol);
                    eval = FinalizeEvalResults(evalStatus, eval);

                    // Pattern entries pair upper and lower results by index. When the tier counts
                    // differ, the list is empty and the evaluation is not wrapped.
                    var patternEvaluations = GetCompositePatternEvaluations(
                                              tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoUpper,
                                              tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoLower);
                    // Unlike the single-tier checks, this pattern decision ignores
                    // check.Features.Count and only needs more than one paired result.
                    if (patternEvaluations.Count > 1)
                    {
                        eval = new GDTEvalPattern(eval, patternEvaluations);
                    }
                    return eval;
                };

                // The zone type and modifier are set after the callback is created; the callback
                // reads only results and datums, so the order does not matter.
                annotD.ZoneType = gdtCheckCompositeTruePositionOriginal.GetZoneType();
                annotD.Modifier = gdtCheckCompositeTruePositionOriginal.Mod.GetMatMod();

                // Only the first lower tier from each list is used. A missing or empty list gives
                // a lower tolerance of 0, an RFS modifier and no datums in the lower tier.
                annotD.ToleranceLowerTier = gdtCheckCompositeTruePositionOriginal.ToleranceLowerTiers?.Count > 0
                                            ? gdtCheckCompositeTruePositionOriginal.ToleranceLowerTiers[0]
                                            : 0;

                annotD.ModifierLowerTier = gdtCheckCompositeTruePositionOriginal.ModLowerTiers?.Count > 0
                                            ? gdtCheckCompositeTruePositionOriginal.ModLowerTiers[0].GetMatMod()
                                            : GdtMCM.RegardlessOfFeatureSize;

                annotD.PrimaryInLowerTier = gdtCheckCompositeTruePositionOriginal.PrimaryDatumsLowerTiers?.Count > 0
                                            ? gdtCheckCompositeTruePositionOriginal.PrimaryDatumsLowerTiers[0]
                                            : false;

                annotD.SecondaryInLowerTier = gdtCheckCompositeTruePositionOriginal.SecondaryDatumsLowerTiers?.Count > 0
                                            ? gdtCheckCompositeTruePositionOriginal.SecondaryDatumsLowerTiers[0]
                                            : false;

                annotD.TertiaryInLowerTier = gdtCheckCompositeTruePositionOriginal.TertiaryDatumsLowerTiers?.Count > 0
                                            ? gdtCheckCompositeTruePositionOriginal.TertiaryDatumsLowerTiers[0]
                                            : false;

                // A projected zone value is shared by both tiers, and near-side projection is
                // switched on for both tiers whenever any projected zone is present.
                if (gdtCheckCompositeTruePositionOriginal.ProjectedZone != null)
                {
                    annotD.ProjectedZoneEnabled = true;
                    annotD.ProjectedZoneValue = gdtCheckCompositeTruePositionOriginal.ProjectedZone.GetValueOrDefault();

                    annotD.ProjectedZoneEnabledLowerTier = true;
                    annotD.ProjectedZoneValueLowerTier = annotD.ProjectedZoneValue;

                    annotD.NearSideProjectedZoneEnabled = true;
                    annotD.NearSideProjectedZoneEnabledLowerTier = true;
                }
                // Cross-section criteria apply only to the upper-tier property; no lower-tier
                // counterpart is set.
                if (gdtCheckCompositeTruePositionOriginal.CrossSectionCriteria != null)
                {
                    annotD.CrossSectionCriteria = gdtCheckCompositeTruePositionOriginal.CrossSectionCriteria.GetValueOrDefault();
                }

                annot = annotD;
            }
            else if (check is GDTCheckCompositeSurfaceProfile)
            {
                GDTCheckCompositeSurfaceProfile gdtCheckCompositeSurfaceProfileOriginal = (GDTCheckCompositeSurfaceProfile)check;
                var annotD = new GdtCompositeSurfaceProfile();
                annotD.Tolerance = gdtCheckCompositeSurfaceProfileOriginal.Tolerance;
                // The upper-tier outer tolerance defaults to half of the upper tolerance. Example:
                // tolerance 0.4 with no outer value gives 0.2.
                annotD.OuterToleranceValue = gdtCheckCompositeSurfaceProfileOriginal.OuterTolerance.GetValueOrDefault(
                    annotD.Tolerance * 0.5);

                annotD.ToleranceLowerTier = gdtCheckCompositeSurfaceProfileOriginal.ToleranceLowerTiers?.Count > 0
                                            ? gdtCheckCompositeSurfaceProfileOriginal.ToleranceLowerTiers[0]
                                            : 0;

                // The lower-tier outer tolerance falls back to half of the lower tolerance both
                // when the list is empty and when its first entry is null. Example: lower
                // tolerance 0.1 gives 0.05.
                annotD.OuterToleranceValueLowerTier = gdtCheckCompositeSurfaceProfileOriginal.OuterToleranceLowerTiers?.Count > 0
                                            ? gdtCheckCompositeSurfaceProfileOriginal.OuterToleranceLowerTiers[0].GetValueOrDefault(
                                                annotD.ToleranceLowerTier * 0.5)
                                            : annotD.ToleranceLowerTier * 0.5;

                annotD.PrimaryInLowerTier = gdtCheckCompositeSurfaceProfileOriginal.PrimaryDatumsLowerTiers?.Count > 0
                                            ? gdtCheckCompositeSurfaceProfileOriginal.PrimaryDatumsLowerTiers[0]
                                            : false;

                annotD.SecondaryInLowerTier = gdtCheckCompositeSurfaceProfileOriginal.SecondaryDatumsLowerTiers?.Count > 0
                                            ? gdtCheckCompositeSurfaceProfileOriginal.SecondaryDatumsLowerTiers[0]
                                            : false;

                annotD.TertiaryInLowerTier = gdtCheckCompositeSurfaceProfileOriginal.TertiaryDatumsLowerTiers?.Count > 0
                                            ? gdtCheckCompositeSurfaceProfileOriginal.TertiaryDatumsLowerTiers[0]
                                            : false;

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    // Profile results carry DistanceFromNominal instead of a zone size, so the
                    // worst case here is chosen by that distance rather than by MaxTuple.
                    var tupleOfFeaturesAndMeasuredToleranceAndExoUpper = annotD.GetResults().Cast<GdtProfileResult>()
                                    .Select(featureResult => ((name: featureResult.Feature.Name, meas: featureResult.MeasuredDeviation, dist: featureResult.DistanceFromNominal)))
                                    .ToList();
                    var tupleOfFeaturesAndMeasuredToleranceAndExoLower = annotD.GetResultsLowerTier().Cast<GdtProfileResult>()
                                    .Select(featureResult => ((name: featureResult.Feature.Name, meas: featureResult.MeasuredDeviation, dist: featureResult.DistanceFromNominal)))
                                    .ToList();

                    // Aggregate without a seed throws InvalidOperationException on an empty list,
                    // so each tier must have at least one result when the callback runs. The
                    // largest distance wins, and a tie keeps the earlier entry.
                    var worstUpper = tupleOfFeaturesAndMeasuredToleranceAndExoUpper.Aggregate((max, current) => current.dist > max.dist ? current : max);
                    var worstLower = tupleOfFeaturesAndMeasuredToleranceAndExoLower.Aggregate((max, current) => current.dist > max.dist ? current : max);
                    double meas = 0;
                    // Only the reported measurement depends on which tier is worse; the main
                    // GDTEval always uses the upper-tier tolerance. Example: an upper distance of
                    // 0.03 and a lower distance of 0.03 take the upper measurement.
                    if (worstUpper.dist >= worstLower.dist)
                    {
                        meas = worstUpper.meas;
                    }
                    else
                    {
                        meas = worstLower.meas;
                    }

                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    GDTEvalAttempt eval = new GDTEvalComposite(new GDTEval(annotD.Tolerance, meas, transforms, null, null),
                        worstUpper.meas, worstLower.meas, annotD.Tolerance, annotD.ToleranceLowerTier);
                    eval = FinalizeEvalResults(evalStatus, eval);

                    // Pattern tuples use the tier tolerance as the zone size and
                    // DistanceFromNominal as the amount out. A feature is therefore marked failed
                    // when its distance is positive in either tier.
                    var tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoUpperResult = tupleOfFeaturesAndMeasuredToleranceAndExoUpper.Select(u => ((u.name, u.meas, annotD.Tolerance, u.dist))).ToList();
                    var tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoLowerResult = tupleOfFeaturesAndMeasuredToleranceAndExoLower.Select(u => ((u.name, u.meas, annotD.ToleranceLowerTier, u.dist))).ToList();
                    var patternEvaluations = GetCompositePatternEvaluations(
                                              tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoUpperResult,
                                              tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoLowerResult);
                    if (patternEvaluations.Count > 1)
                    {
                        eval = new GDTEvalPattern(eval, patternEvaluations);
                    }
                    return eval;
                };

                annot = annotD;
            }
            else if (check is GDTCheckCompositeLineProfile)
            {
                GDTCheckCompositeLineProfile gdtCheckCompositeLineProfileOriginal = (GDTCheckCompositeLineProfile)check;
                var annotD = new GdtCompositeLineProfile();
                annotD.Tolerance = gdtCheckCompositeLineProfileOriginal.Tolerance;
                annotD.OuterToleranceValue = gdtCheckCompositeLineProfileOriginal.OuterTolerance.GetValueOrDefault(
                    annotD.Tolerance * 0.5);

                // Composite line profile sends a unit-vector zone direction, defaulted when
                // invalid, just as single-tier line profile does.
                var geoZoneDir = (gdtCheckCompositeLineProfileOriginal.Direction.IsValid()
                  ? gdtCheckCompositeLineProfileOriginal.Direction.GetGeoUnitVector()
                  : new GeoUnitVector());
                annotD.SetPlanarZoneVector(geoZoneDir);

                annotD.ToleranceLowerTier = gdtCheckCompositeLineProfileOriginal.ToleranceLowerTiers?.Count > 0
                                            ? gdtCheckCompositeLineProfileOriginal.ToleranceLowerTiers[0]
                                            : 0;

                // Same lower-tier outer tolerance default as composite surface profile: half the
                // lower tolerance when the list is empty or its first entry is null.
                annotD.OuterToleranceValueLowerTier = gdtCheckCompositeLineProfileOriginal.OuterToleranceLowerTiers?.Count > 0
                                            ? gdtCheckCompositeLineProfileOriginal.OuterToleranceLowerTiers[0].GetValueOrDefault(
                                                annotD.ToleranceLowerTier * 0.5)
                                            : annotD.ToleranceLowerTier * 0.5;

                // The short-circuit && gives the same result as the ternary used for composite
                // surface profile: a null or empty list yields false and the first entry is never
                // read.
                annotD.PrimaryInLowerTier = gdtCheckCompositeLineProfileOriginal.PrimaryDatumsLowerTiers?.Count > 0 &&
                                            gdtCheckCompositeLineProfileOriginal.PrimaryDatumsLowerTiers[0];

                annotD.SecondaryInLowerTier = gdtCheckCompositeLineProfileOriginal.SecondaryDatumsLowerTiers?.Count > 0 &&
                                            gdtCheckCompositeLineProfileOriginal.SecondaryDatumsLowerTiers[0];

                annotD.TertiaryInLowerTier = gdtCheckCompositeLineProfileOriginal.TertiaryDatumsLowerTiers?.Count > 0 &&
                                            gdtCheckCompositeLineProfileOriginal.TertiaryDatumsLowerTiers[0];

                if (gdtCheckCompositeLineProfileOriginal.CrossSectionCriteria != null)
                {
                    annotD.CrossSectionCriteria = gdtCheckCompositeLineProfileOriginal.CrossSectionCriteria.GetValueOrDefault();
                }

                postEvalCreateResults = (GdtEvalStatus evalStatus) =>
                {
                    var tupleOfFeaturesAndMeasuredToleranceAndExoUpper = annotD.GetResults().Cast<GdtProfileResult>()
                                    .Select(featureResult => ((name: featureResult.Feature.Name, meas: featureResult.MeasuredDeviation, dist: featureResult.DistanceFromNominal)))
                                    .ToList();
                    var tupleOfFeaturesAndMeasuredToleranceAndExoLower = annotD.GetResultsLowerTier().Cast<GdtProfileResult>()
                                    .Select(featureResult => ((name: featureResult.Feature.Name, meas: featureResult.MeasuredDeviation, dist: featureResult.DistanceFromNominal)))
                                    .ToList();

                    // As for composite surface profile, each tier needs at least one result, or
                    // Aggregate throws when the callback runs.
                    var worstUpper = tupleOfFeaturesAndMeasuredToleranceAndExoUpper.Aggregate((max, current) => current.dist > max.dist ? current : max);
                    var worstLower = tupleOfFeaturesAndMeasuredToleranceAndExoLower.Aggregate((max, current) => current.dist > max.dist ? current : max);
                    double meas = 0;
                    if (worstUpper.dist >= worstLower.dist)
                    {
                        meas = worstUpper.meas;
                    }
                    else
                    {
                        meas = worstLower.meas;
                    }

                    var transforms = EvalTransforms.Create(
                        annotD.GetNominalDatum().GetNTransform(),
                        annotD.GetFitFromActualDatum().GetNTransform(),
                        annotD.GetActualDatum().GetNTransform());
                    GDTEvalAttempt eval = new GDTEvalComposite(new GDTEval(annotD.Tolerance, meas, transforms, null, null),
                        worstUpper.meas, worstLower.meas, annotD.Tolerance, annotD.ToleranceLowerTier);
                    eval = FinalizeEvalResults(evalStatus, eval);

                    // The pattern mapping is identical to composite surface profile: tier
                    // tolerances as zone sizes and nominal distances as amounts out.
                    var tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoUpperResult = tupleOfFeaturesAndMeasuredToleranceAndExoUpper.Select(u => ((u.name, u.meas, annotD.Tolerance, u.dist))).ToList();
                    var tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoLowerResult = tupleOfFeaturesAndMeasuredToleranceAndExoLower.Select(u => ((u.name, u.meas, annotD.ToleranceLowerTier, u.dist))).ToList();
                    var patternEvaluations = GetCompositePatternEvaluations(
                                              tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoUpperResult,
                                              tupleOfFeaturesAndMeasuredToleranceAndTzeAndExoLowerResult);
                    if (patternEvaluations.Count > 1)
                    {
                        eval = new GDTEvalPattern(eval, patternEvaluations);
                    }
                    return eval;
                };

                annot = annotD;
            }
            else
            {
                // An unsupported check gets the localized resource message and neither an
                // annotation nor a callback, so callers must test the return value before using
                // either.
                errorMessage = Strings.unable_to_create_annotation_object_due_to_unsupported_check_type;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Any status other than Pass, including Untested, takes the failure path below. Pass
        /// returns the evaluation unchanged.
        /// </summary>
        private static GDTEvalAttempt FinalizeEvalResults(GdtEvalStatus evalStatus, GDTEvalAttempt eval)
        {
            if (evalStatus == GARSALIA.GDT.GDTResults_old.Status.Pass)
            {
                // Nothing to do.
                return eval;
            }

            double measuredDev;
            double modifiedAllowed;
            // An evaluation that cannot report both a measured deviation and an allowed tolerance
            // is returned unchanged, even on Fail.
            if (!eval.HasMeasuredDeviation(out measuredDev) ||
                !eval.HasAllowedTolerance(out modifiedAllowed))
            {
                return eval;
            }

            // The amount out is measured minus allowed: 0.12 measured against 0.10 allowed gives
            // 0.02. A negative result is kept as it is, not clamped.
            double amountOut = measuredDev - modifiedAllowed;

            CompositeValues compositeValues = default;
            if (eval.IsComposite(out compositeValues))
            {
                // A composite evaluation also gets per-tier amounts. Example: upper 0.08 against
                // 0.10 gives -0.02, and lower 0.06 against 0.05 gives 0.01, alongside the overall
                // amount.
                double amountOut_lower_tier = compositeValues.MeasuredDeviationLower - compositeValues.AllowedToleranceLower;
                double amountOut_upper_tier = compositeValues.MeasuredDeviationUpper - compositeValues.AllowedToleranceUpper;
                return new GDTEvalFailedComposite(eval, amountOut, amountOut_upper_tier, amountOut_lower_tier);
            }
            return new GDTEvalFailed(eval, amountOut);
        }

        /// <summary>
        /// Builds one named dimension evaluation per feature. A positive amount out wraps the entry
        /// as failed with that exact amount; zero or a negative amount leaves it plain.
        /// </summary>
        private static List<GDTEvalAttempt> GetDimensionPatternEvaluations(List<(string name, double meas, double amountOut)> results)
        {
            return results.Select((x) =>
                     {
                         GDTEvalAttempt ea = new GDTEvalDimension(x.meas, null, x.name);
                         if (x.amountOut > 0)
                         {
                             return new GDTEvalFailed(ea, x.amountOut);
                         }
                         else
                         {
                             return ea;
                         }
                     }).ToList();
        }

        /// <summary>
        /// Builds one evaluation per feature using that feature's own zone size. A positive
        /// distance out sends the entry through FinalizeEvalResults, which recomputes the failure
        /// amount as measured minus tolerance; the tuple's value only decides whether the entry
        /// fails.
        /// </summary>
        private static List<GDTEvalAttempt> GetPatternEvaluations(List<(string name, double meas, double tol, double amountOut)> results)
        {
            return results.Select((x) =>
            {
                var ea = new GDTEval(x.tol, x.meas, null, null, x.name);
                if (x.amountOut > 0)
                {
                    return FinalizeEvalResults(GdtEvalStatus.Fail, ea);
                }
                else
                {
                    return ea;
                }
            }).ToList();
        }

        /// <summary>
        /// Pairs upper and lower results strictly by position, so both lists must list features in
        /// the same order. The name and primary GDTEval of each entry come from the upper tier.
        /// </summary>
        private static List<GDTEvalAttempt> GetCompositePatternEvaluations(
            List<(string name, double meas, double tol, double amountOut)> upperResults,
            List<(string name, double meas, double tol, double amountOut)> lowerResults)
        {
            var evaluations = new List<GDTEvalAttempt>();
            // A count mismatch produces an empty list; the callers treat this the same as a single
            // result and skip the pattern wrapper.
            if (upperResults.Count == lowerResults.Count)
            {
                for (int i = 0; i < upperResults.Count; i++)
                {
                    var up = upperResults[i];
                    var low = lowerResults[i];
                    var ea = new GDTEvalComposite(new GDTEval(up.tol, up.meas, null, null, up.name),
                                                up.meas, low.meas, up.tol, low.tol);
                    // A paired entry fails when either tier has a positive amount out; both
                    // per-tier amounts are then computed by FinalizeEvalResults.
                    if (up.amountOut > 0 || low.amountOut > 0)
                    {
                        evaluations.Add(FinalizeEvalResults(GdtEvalStatus.Fail, ea));
                    }
                    else
                    {
                        evaluations.Add(ea);
                    }
                }
            }
            return evaluations;
        }

        /// <summary>
        /// Returns the zone size, measurement and distance out of the entry with the greatest
        /// distance out, or zeros for an empty list. The first entry is always taken, so
        /// all-negative input still yields the least negative one, and ties keep the earliest.
        /// Example: -0.02, -0.01, -0.01 returns the second entry.
        /// </summary>
        private static (double worstTol, double worstMeas, double worstExo) MaxTuple(List<(string name, double meas, double tol, double exo)> prizResSet)
        {
            if (prizResSet.Count == 0)
            {
                return (0d, 0d, 0d);
            }
            double worstExo = 0,
                    worstMeas = 0,
                    worstTol = 0; // Just to make the compiler happy with unassigned references, we assign them default values.
            for (var i = 0; i < prizResSet.Count; i++)
            {
                var tolEvalMeasureTze = prizResSet[i];
                if (i == 0
                    || tolEvalMeasureTze.exo > worstExo)
                {
                    worstExo = tolEvalMeasureTze.exo;
                    worstTol = tolEvalMeasureTze.tol;
                    worstMeas = tolEvalMeasureTze.meas;
                }
            }
            return (worstTol, worstMeas, worstExo);
        }
        #endregion

        #region Prize Metrik GdtAnnotation element converters
        /// <summary>
        /// Only a Planar host zone stays planar; every other host zone type, whatever it is, maps
        /// to cylindrical.
        /// </summary>
        public static GdtOrientation.GdtOrientationZoneType GetZoneType(this GDTCheckOrientation check)
        {
            if (check.GDTZoneType == GARSALIA.GDT.GDTZoneType.Planar)
            {
                return GdtOrientation.GdtOrientationZoneType.Planar;
            }
            else
            {
                return GdtOrientation.GdtOrientationZoneType.Cylindrical;
            }
        }

        /// <summary>
        /// Planar and Cylindrical both map to Spread, SpreadCylindrical keeps its own value, and
        /// any other value falls back to Spread.
        /// </summary>
        public static GdtStraightness.GdtStraightnessZoneType GetZoneType(this GDTCheckStraightness check)
        {
            switch (check.GDTZoneType)
            {
                case GARSALIA.GDT.GDTZoneType.Planar:
                    return GdtStraightness.GdtStraightnessZoneType.Spread;
                case GARSALIA.GDT.GDTZoneType.Cylindrical:
                    return GdtStraightness.GdtStraightnessZoneType.Spread;
                case GARSALIA.GDT.GDTZoneType.SpreadCylindrical:
                    return GdtStraightness.GdtStraightnessZoneType.SpreadCylindrical;
                default:
                    return GdtStraightness.GdtStraightnessZoneType.Spread;
            }
        }

        /// <summary>
        /// Cylindrical becomes Diameter and Spherical becomes SphericalDiameter; every other zone,
        /// including Planar, becomes Planar.
        /// </summary>
        public static GdtPosition.GdtPositionZoneType GetZoneType(this GDTCheckTruePosition check)
        {
            switch (check.GDTZoneType)
            {
                case GARSALIA.GDT.GDTZoneType.Cylindrical:
                    return GdtPosition.GdtPositionZoneType.Diameter;
                case GARSALIA.GDT.GDTZoneType.Spherical:
                    return GdtPosition.GdtPositionZoneType.SphericalDiameter;
                default:
                    return GdtPosition.GdtPositionZoneType.Planar;
            }
        }

        /// <summary>
        /// Same mapping as the single-tier position overload, kept separate because the composite
        /// check is a distinct parameter type.
        /// </summary>
        public static GdtPosition.GdtPositionZoneType GetZoneType(this GDTCheckCompositeTruePosition check)
        {
            switch (check.GDTZoneType)
            {
                case GARSALIA.GDT.GDTZoneType.Cylindrical:
                    return GdtPosition.GdtPositionZoneType.Diameter;
                case GARSALIA.GDT.GDTZoneType.Spherical:
                    return GdtPosition.GdtPositionZoneType.SphericalDiameter;
                default:
                    return GdtPosition.GdtPositionZoneType.Planar;
            }
        }

        /// <summary>
        /// Sets the type first and then only the fields that type uses. Example: a plus/minus
        /// tolerance with nominal 10, plus 0.1 and minus 0.05 sets Nominal, PlusTolerance and
        /// MinusTolerance but leaves the limits unset.
        /// </summary>
        public static void SetDimensionTolerance(this GdtDimensionTolerance tolPriz, GDTDimensionTol tol)
        {
            // Type patterns are tested in order, so a tolerance matching more than one pattern
            // takes the first one that matches.
            if (tol is GDTDimensionTolLimit tolLimit)
            {
                tolPriz.Type = GdtDimensionTolerance.GdtDimensionType.Limit;
                tolPriz.LowerLimit = tolLimit.Low;
                tolPriz.UpperLimit = tolLimit.High;
            }
            else if (tol is GDTDimensionTolPlusMinus tolPlusMinus)
            {
                tolPriz.Type = GdtDimensionTolerance.GdtDimensionType.NominalWithTol;
                tolPriz.Nominal = tolPlusMinus.Nominal;
                tolPriz.PlusTolerance = tolPlusMinus.Plus;
                tolPriz.MinusTolerance = tolPlusMinus.Minus;
            }
            else if (tol is GDTDimensionTolPlusMinusNoNominal tolPlusMinusNoNominal)
            {
                // The tolerance-only form copies only the plus and minus values; the nominal keeps
                // its library default.
                tolPriz.Type = GdtDimensionTolerance.GdtDimensionType.TolOnly;
                tolPriz.PlusTolerance = tolPlusMinusNoNominal.Plus;
                tolPriz.MinusTolerance = tolPlusMinusNoNominal.Minus;
            }

            // else unsupported type. Nothing set, so defaults apply.
        }
        #endregion

        #region Get Prize Metrik data from regular GDT objects
        /// <summary>
        /// A non-empty existing name is returned unchanged and uses no counter value. Otherwise the
        /// name is the resource prefix plus the counter, formatted with at least two digits: 7
        /// gives 07 and 123 gives 123.
        /// </summary>
        static string GetNextFeatureName(GDTFeature feat)
        {
            if (feat?.Name?.HasElements() ?? false)
            {
                return feat.Name;
            }

            string retVal = Strings.Feature;
            // The increment happens inside the lock, so each caller receives a distinct suffix
            // even under concurrent use.
            lock (_nextFeatIdxLock)
            {
                retVal += (_nextFeatIdx++).ToString("D2");
            }

            return retVal;
        }

        /// <summary>
        /// Gets the appropriate non-composite Prize Metrik dummy GdtFeature object
        /// based on the type of the the specified Check. A Prize Metrik dummy feature
        /// object is a CLASS (e.g., Plane, Circle, etc.) that can perform a FIT.
        /// </summary>
        /// <param name="gdtCheck"></param>
        /// <param name="prizLog"></param>
        /// <returns></returns>
        public static bool GetDummyFeature(this GDTCheck gdtCheck, PrizMetrikLog prizLog, out global::PrizMetrik.GdtAnalysis.GdtFeature dummyFeature, out string errorMessage)
        {
            errorMessage = null;
            dummyFeature = null;

            // Only flatness, circularity and cylindricity get a dummy feature; every other check
            // leaves it null and fails the IMeasurePoints test below.
            if (gdtCheck is GDTCheckFlatness)
            {
                dummyFeature = new GdtPlane();
            }
            else if (gdtCheck is GDTCheckCircularity)
            {
                dummyFeature = new GdtCircle();
            }
            else if (gdtCheck is GDTCheckCylindricity)
            {
                dummyFeature = new GdtCylinder();
            }

            // This one test covers both an unsupported check, where the feature is null, and a
            // created feature that cannot take probe points.
            var dummyMeasureFeat = dummyFeature as IMeasurePoints;
            if (dummyMeasureFeat == null)
            {
                errorMessage = Strings.unable_to_create_dummy_nominal_feature_due_to_unexpected_check_type;
                return false;
            }
            // Passing null always generates a new counter-based name, even when the check's own
            // features are named.
            var name = GetNextFeatureName(null);
            dummyFeature.Name = name;

            // No nominal geometry is given, so projected values come only from the measurements'
            // stored projections and otherwise stay at their defaults.
            var prizProbePtCol = gdtCheck.Measurements.GetProbePointCollection(null, prizLog, name);
            dummyMeasureFeat.SetProbePoints(prizProbePtCol);

            return true;
        }

        /// <summary>
        /// Fits a geometry of the same type as the template geometry
        /// to the specified measurements.
        /// </summary>
        /// <param name="meas"></param>
        /// <param name="templateGeom"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        public static GARSALIA.Geometry.GeometryBase GetGeomOfTypeFromMeasurements(
            this List<GDTMeasurement> meas,
            GARSALIA.Geometry.GeometryBase templateGeom,
            out string errMsg)
        {
            errMsg = "";
            // Probe points are built without nominal geometry, log or name, so only the
            // measurements' own data reaches the fit.
            var prizProbePtCol = meas.GetProbePointCollection(null, null, null);
            if (prizProbePtCol == null)
            {
                return null;
            }

            GARSALIA.Geometry.GeometryBase fittedFeat = null;
            var msgs = new CommandErrorMessageCollection();

            // The template geometry only selects which fit to run; none of its values reach the
            // fit or the result.
            if (templateGeom is GARSALIA.Geometry.Circle)
            {
                var featD = new GdtCircle();
                featD.SetProbePoints(prizProbePtCol);
                // A failed fit adds its messages to msgs and leaves fittedFeat null; a successful
                // fit with no actual geometry also leaves it null.
                if (featD.EvaluateWithMsgs(msgs))
                {
                    var geo = featD.GetActCircle();
                    if (geo != null)
                    {
                        // The frame is built from the fitted centre and the normalized axis, and
                        // the fitted radius is copied across.
                        fittedFeat = new GARSALIA.Geometry.Circle()
                        {
                            Frame = new GARSALIA.Core.NTransform(new NVector3(geo.X, geo.Y, geo.Z), new NVector3(geo.I, geo.J, geo.K).Normalize()),
                            Radius = geo.R
                        };
                    }
                }
            }
            else if (templateGeom is GARSALIA.Geometry.Cone)
            {
                var featD = new GdtCone();
                featD.SetProbePoints(prizProbePtCol);
                if (featD.EvaluateWithMsgs(msgs))
                {
                    var geo = featD.GetActCone();
                    if (geo != null)
                    {
                        // The cone keeps the fitted full angle as its included angle; no radius or
                        // length is set.
                        fittedFeat = new GARSALIA.Geometry.Cone()
                        {
                            Frame = new GARSALIA.Core.NTransform(new NVector3(geo.X, geo.Y, geo.Z), new NVector3(geo.I, geo.J, geo.K).Normalize()),
                            IncludedAngle = geo.FullAngle
                        };
                    }
                }
            }
            else if (templateGeom is GARSALIA.Geometry.Cylinder)
            {
                var featD = new GdtCylinder();
                featD.SetProbePoints(prizProbePtCol);
                if (featD.EvaluateWithMsgs(msgs))
                {
                    var geo = featD.GetActCylinder();
                    if (geo != null)
                    {
                        // The cylinder length is the largest distance between measured points, or
                        // 1 when FindMaxDistanceBetweenPoints returns null.
                        fittedFeat = new GARSALIA.Geometry.Cylinder()
                        {
                            Frame = new GARSALIA.Core.NTransform(new NVector3(geo.X, geo.Y, geo.Z), new NVector3(geo.I, geo.J, geo.K).Normalize()),
                            Radius = geo.R,
                            Length = meas.Select(m => m.Point).ToList().FindMaxDistanceBetweenPoints().GetValueOrDefault(1)
                        };
                    }
                }
            }
            else if (templateGeom is GARSALIA.Geometry.Ellipse)
            {
                var featD = new GdtEllipse();
                featD.SetProbePoints(prizProbePtCol);
                if (featD.EvaluateWithMsgs(msgs))
                {
                    var geo = featD.GetActEllipse();
                    if (geo != null)
                    {
                        // The ellipse frame axes are the longitude direction as X, the normal
                        // crossed with the longitude as Y, and the normal as Z, all normalized.
                        var longVec = new NVector3(geo.LongitudeI, geo.LongitudeJ, geo.LongitudeK).Normalize();
                        var norm = new NVector3(geo.I, geo.J, geo.K).Normalize();
                        var perpVec = norm.Cross(ref longVec).Normalize();
                        // Semi-axes are half the fitted length and width. Example: length 10 and
                        // width 6 give a major axis of 5 and a minor axis of 3.
                        fittedFeat = new GARSALIA.Geometry.Ellipse()
                        {
                            Frame = new GARSALIA.Core.NTransform(new NVector3(geo.X, geo.Y, geo.Z)),
                            MajorAxis = geo.Length / 2,
                            MinorAxis = geo.Width / 2
                        };
                        // The axes are applied after construction because the frame was created
                        // from the origin alone.
                        fittedFeat.Frame.SetAxes(longVec, perpVec, norm);
                    }
                }
            }
            else if (templateGeom is GARSALIA.Geometry.Line)
            {
                var featD = new GdtAxis();
                featD.SetProbePoints(prizProbePtCol);
                if (featD.EvaluateWithMsgs(msgs))
                {
                    var geo = featD.GetActLine();
                    if (geo != null)
                    {
                        // A fitted line takes its length from the measured-point spread, in the
                        // same way as the cylinder.
                        fittedFeat = new GARSALIA.Geometry.Line()
                        {
                            Frame = new GARSALIA.Core.NTransform(new NVector3(geo.X, geo.Y, geo.Z), new NVector3(geo.I, geo.J, geo.K).Normalize()),
                            Length = meas.Select(m => m.Point).ToList().FindMaxDistanceBetweenPoints().GetValueOrDefault(1)
                        };
                    }
                }
            }
            else if (templateGeom is GARSALIA.Geometry.Plane)
            {
                var featD = new GdtPlane();
                featD.SetProbePoints(prizProbePtCol);
                if (featD.EvaluateWithMsgs(msgs))
                {
                    var geo = featD.GetActPlane();
                    if (geo != null)
                    {
                        fittedFeat = new GARSALIA.Geometry.Plane()
                        {
                            Frame = new GARSALIA.Core.NTransform(new NVector3(geo.X, geo.Y, geo.Z), new NVector3(geo.I, geo.J, geo.K).Normalize())
                        };
                    }
                }
            }
            else if (templateGeom is GARSALIA.Geometry.Sphere)
            {
                var featD = new GdtSphere();
                featD.SetProbePoints(prizProbePtCol);
                if (featD.EvaluateWithMsgs(msgs))
                {
                    var geo = featD.GetActSphere();
                    if (geo != null)
                    {
                        // A sphere frame has only an origin; the radius is copied from the fit.
                        fittedFeat = new GARSALIA.Geometry.Sphere()
                        {
                            Frame = new GARSALIA.Core.NTransform(new NVector3(geo.X, geo.Y, geo.Z)),
                            Radius = geo.R
                        };
                    }
                }
            }

            // Messages are reported only when no geometry resulted. An unmatched template type
            // yields null with an empty message.
            if (fittedFeat == null)
            {
                if (msgs.Count > 0)
                {
                    foreach (ErrorMessage m in msgs)
                    {
                        // Each message is formatted as text, then number and severity in
                        // parentheses, and messages are joined with a comma and a space.
                        string msg = $"{m.ErrorString} ({m.ErrorNumber}:{m.ErrorSeverity})";
                        if (errMsg.Length > 0)
                        {
                            errMsg += ", ";
                        }
                        errMsg += msg;
                    }
                }
            }

            return fittedFeat;
        }

        public static GdtFeature GetCompoundWidthFeatureIfAppropriate(this List<GDTFeature> feats, PrizMetrikGDTReuseMgr reuseMgr, PrizMetrikLog prizLog, out GdtFeature result, out string errorMessage)
        {
            result = null;
            errorMessage = null;

            // Only exactly two features can form a compound width; any other count, including a
            // null list, returns null with no error.
            if ((feats?.Count ?? 0) != 2)
            {
                return result;
            }

            // Check if this is a width of two parallel planes.
            {
                // The plane case requires both nominals to be bounded planes.
                var plane1 = feats[0]?.Nominal as GARSALIA.Geometry.BoundedPlane;
                if (plane1 != null)
                {
                    var plane2 = feats[1]?.Nominal as GARSALIA.Geometry.BoundedPlane;
                    if (plane2 != null)
                    {
                        double angleTol = 180.0;

                        // Check if the normals are (nearly) opposite.
                        NVector3 n1 = plane1.GetAxis();
                        NVector3 n2 = plane2.GetAxis();
                        // The axes must be nearly opposite: 180 minus the angle must be at most
                        // 0.02. Example: 179.99 gives 0.01 and passes; 179.9 gives 0.1 and fails.
                        if ((angleTol - Math.Abs(n1.AngleBetween(ref n2))) <= 0.02)
                        {
                            // Check the bounding shapes overlap enough that you can make a width measurement
                            if ((plane1.BoundingXYSetsInPlaneFrame?.Any() ?? false) &&
                                (plane2.BoundingXYSetsInPlaneFrame?.Any() ?? false))
                            {
                                // Both planes need bounding data. Overlap holds when any bounding
                                // point of either plane projects within the other's bounds; the
                                // two directions are checked in turn, and the second only when the
                                // first finds none.
                                bool onesAreInTheOthers = false;
                                foreach (var p1BoundingPoint in plane1.GetBoundingPointsInWorld())
                                {
                                    if (plane2.ProjectPointBounded(p1BoundingPoint) != null)
                                    {
                                        onesAreInTheOthers = true;
                                        break;
                                    }
                                }
                                if (!onesAreInTheOthers)
                                {
                                    foreach (var p2BoundingPoint in plane2.GetBoundingPointsInWorld())
                                    {
                                        if (plane1.ProjectPointBounded(p2BoundingPoint) != null)
                                        {
                                            onesAreInTheOthers = true;
                                            break;
                                        }
                                    }
                                }

                                if (onesAreInTheOthers)
                                {
                                    // Each plane is set up through the per-feature GetFeature with
                                    // removePattern false, sharing the reuse manager with the rest
                                    // of the setup.
                                    var compWidth = new GdtCompoundWidth();

                                    // GET FIRST FEATURE / SETUP
                                    bool ret1 = feats[0].GetFeature(reuseMgr, prizLog, out var feat1, out var feat1err, removePattern: false);

                                    // GET SECOND FEATURE / SETUP
                                    bool ret2 = feats[1].GetFeature(reuseMgr, prizLog, out var feat2, out var feat2err, removePattern: false);

                                    // On failure the two error texts are joined with no separator
                                    // and null is returned; the list GetFeature then takes its
                                    // per-feature path, which reassigns errorMessage.
                                    if (!ret1 || !ret2)
                                    {
                                        string errMsg = feat1err ?? "";
                                        errMsg += (feat2err ?? "");
                                        errorMessage = errMsg;
                                        return result;
                                    }

                                    compWidth.SetPlaneFeature1(feat1);
                                    compWidth.SetPlaneFeature2(feat2);
                                    // The nominal width is always computed; the actual width is
                                    // computed only when both features carry an actual override.
                                    compWidth.Compute(GdtActualNominal.Nominal);
                                    if (feats[0].ActualOverride != null &&
                                        feats[1].ActualOverride != null)
                                    {
                                        compWidth.Compute(GdtActualNominal.Actual);
                                    }

                                    result = compWidth;
                                }
                            }
                        }
                    }
                }
            }

            // Check if this is a width of parallel lines.
            {
                // The line block runs after the plane block whatever the plane block found, and
                // needs both nominals to be lines.
                var line1 = feats[0]?.Nominal as GARSALIA.Geometry.Line;
                if (line1 != null)
                {
                    var line2 = feats[1]?.Nominal as GARSALIA.Geometry.Line;
                    if (line2 != null)
                    {
                        // Check if the directions are (nearly) parallel already.
                        NVector3 n1 = line1.GetDirection();
                        NVector3 n2 = line2.GetDirection();
                        // The line directions must be within 0.02 of parallel, with sign ignored,
                        // so opposite directions also pass.
                        if (Math.Abs(n1.AngleBetweenIgnoreSign(ref n2)) <= 0.02)
                        {
                            // Don't check bounding since line doesn't have bounding concepts.
                            // Just make sure the xpt data has been set.
                            n1 = feats[0].NominalSecondaryDirection;
                            // Both features must have valid secondary directions before those
                            // directions are compared.
                            if (n1.IsValid())
                            {
                                n1 = feats[1].NominalSecondaryDirection;
                                if (n1.IsValid())
                                {
                                    double angleTol = 180.0;

                                    // Check the xpt dirs are (nearly) opposite
                                    n1 = feats[0].NominalSecondaryDirection;
                                    n2 = feats[1].NominalSecondaryDirection;
                                    // The secondary directions must be nearly opposite, using the
                                    // same 180-minus-angle test as the plane normals.
                                    if ((angleTol - Math.Abs(n1.AngleBetween(ref n2))) <= 0.02)
                                    {
                                        var compWidth = new GdtCompoundWidth();

                                        // GET FIRST FEATURE / SETUP
                                        bool ret1 = feats[0].GetFeature(reuseMgr, prizLog, out var feat1, out var feat1err, removePattern: true);

                                        // GET SECOND FEATURE / SETUP
                                        bool ret2 = feats[1].GetFeature(reuseMgr, prizLog, out var feat2, out var feat2err, removePattern: true);

                                        // Line features are set up with removePattern true. Error
                                        // handling and the nominal/actual computation match the
                                        // plane case.
                                        if (!ret1 || !ret2)
                                        {
                                            string errMsg = feat1err ?? "";
                                            errMsg += (feat2err ?? "");
                                            errorMessage = errMsg;
                                            return result;
                                        }
                                        compWidth.SetPlaneFeature1(feat1);
                                        compWidth.SetPlaneFeature2(feat2);
                                        compWidth.Compute(GdtActualNominal.Nominal);
                                        if (feats[0].ActualOverride != null &&
                                            feats[1].ActualOverride != null)
                                        {
                                            compWidth.Compute(GdtActualNominal.Actual);
                                        }

                                        result = compWidth;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        public static bool GetFeature(this List<GDTFeature> feats, PrizMetrikGDTReuseMgr reuseMgr, PrizMetrikLog prizLog, out GdtFeature featPriz, out string errorMessage)
        {
            featPriz = null;
            errorMessage = null;

            // A non-null compound width ends the call with success. A null return, whether from a
            // mismatch or a setup failure, falls through to per-feature setup.
            if (feats.GetCompoundWidthFeatureIfAppropriate(reuseMgr, prizLog, out featPriz, out errorMessage) != null)
            {
                return true;
            }

            var prizFeats = new GdtAppliedFeatureCollection();

            // Setup stops at the first feature that fails and returns its error, leaving featPriz
            // as set by that failed call.
            for (var i = 0; i < feats.Count; i++)
            {
                bool ret = feats[i].GetFeature(reuseMgr, prizLog, out featPriz, out errorMessage, removePattern: false);
                if (!ret)
                {
                    return false;
                }

                // Every feature is added with the Actual source; the compound width path is the
                // only one that computes Nominal as well.
                prizFeats.Add(new GdtAppliedFeature(featPriz, GdtActualNominal.Actual));
            }

            // A single feature is returned as itself with no pattern wrapper. An empty list skips
            // the loop and returns true with featPriz null, which GetDatums treats as a failure.
            if (prizFeats.Count > 1)
            {
                // Create a pattern of features object.
                var pattern = new GdtPattern();
                pattern.SetSubFeatures(prizFeats);
                featPriz = pattern;
            }

            return true;
        }

        public static bool GetDatums(this List<GDTDatumUse> datUseList, GARSALIA.GDT.GDTDatumOrder datumOrder, PrizMetrikGDTReuseMgr reuseMgr, GdtPart prizPart, PrizMetrikLog prizLog, out GdtAppliedDatumCollection result, out string errorMessage)
        {
            // Only uses whose order matches datumOrder and whose datum is non-null are added; null
            // entries are skipped without error.
            result = new GdtAppliedDatumCollection();
            errorMessage = null;
            foreach (var datUse in datUseList)
            {
                if (datUse != null &&
                    datUse.DatumOrder == datumOrder &&
                    datUse.Datum != null)
                {
                    // See if we already set it up.
                    var prizDatum = reuseMgr.GetDatum(datUse.Datum);

                    // If we haven't set it up yet, then set it up now.
                    if (prizDatum == null)
                    {
                        // A datum not yet in the reuse manager is built once, given its name (or
                        // an empty name), and registered, so later checks that use it share the
                        // same library datum and feature.
                        prizDatum = new GdtDatum();
                        prizDatum.Name = datUse?.Datum?.Name ?? "";

                        // GET FEATURE / SETUP
                        List<GARSALIA.GDT.GDTFeature> feats = datUse?.Datum?.Features;
                        // The first datum whose features cannot be set up ends the call with
                        // false; any datums already added stay in result.
                        if (feats == null || !feats.GetFeature(reuseMgr, prizLog, out var feat, out errorMessage))
                        {
                            return false;
                        }
                        prizDatum.Feature = feat;

                        // This catches an empty feature list, for which GetFeature reports success
                        // without producing a feature.
                        if (prizDatum.Feature == null)
                        {
                            errorMessage = Strings.Unable_to_setup_feature_for_datum + " " + prizDatum.Name;
                            return false;
                        }

                        // The datum feature is added to the part only on first setup, so a reused
                        // datum does not add its feature twice.
                        prizPart.Features.Add(prizDatum.Feature);

                        // Registration comes after every setup step succeeds, so a datum that
                        // failed setup is not cached and is tried again on the next call.
                        reuseMgr.RegisterDatum(datUse.Datum, prizDatum);
                    }

                    // Add the (possibly reused) datum to the datum use list.
                    var prizDatumUse = new GdtAppliedDatum(prizDatum, datUse.Mod.GetMatMod());

                    // Each use gets its own applied-datum entry with its own material modifier,
                    // even when the underlying datum is shared.
                    result.Add(prizDatumUse);
                }
            }

            return true;
        }
        #endregion
    }
}
