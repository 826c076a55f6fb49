/*
 * Exported through MEF as the shared "PrizMetrik" GDT analysis, this class turns GDT checks into
 * PrizMetrik parts and annotations and evaluates them. AddMissingNominalsToCheck can first replace
 * template nominals on datum and check features with concrete geometry, then re-orient check
 * nominals against the primary datum. EvaluateGDTPriz runs SetupGDTCheckPriz for the primary check
 * and each related check into one GdtPart, sharing one reuse manager and one log. It then maps the
 * evaluation method to a PrizMetrik standard, checks and evaluates the primary annotation, and
 * converts its status through SetGDTResults. Setup and nominal filling change the caller's checks,
 * features and measurements in place.
 */
using GARSALIA.Core;
using GARSALIA.GDT.PrizMetrik.Properties;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using PrizMetrik.GdtAnalysis;
using PrizMetrik.GdtAnalysisSupport;
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using static GARSALIA.GDT.GDTResults_old;
using static PrizMetrik.GdtAnalysis.GdtObject;
using GdtAnnotation = PrizMetrik.GdtAnalysis.GdtAnnotation;
using GdtPart = PrizMetrik.GdtAnalysisSupport.GdtPart;

namespace  GARSALIA.GDT.PrizMetrik
{
    [Export("PrizMetrik", typeof(IGDTAnalysis))]
    [Shared]
    internal partial class PrizMetrikGDTAnalysis : IGDTAnalysis
    {
        /// <summary>
        /// Static, so one logger serves every instance; in this class only the debug dump below
        /// writes to it.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("PrizMetrikGDTAnalysis");

        private UnitsProfile _prizMetrikUnitsProfile;

        public PrizMetrikGDTAnalysis()
        {
            // Every instance gets a profile fixed to degrees for angles and meters for lengths.
            _prizMetrikUnitsProfile = new UnitsProfile();
            _prizMetrikUnitsProfile.AngleUnits = UnitOfAngle.UnitType.Degrees;
            _prizMetrikUnitsProfile.LengthUnits = UnitOfLength.UnitType.Meters;
        }

        /// <summary>
        /// EvaluateGDTPriz gives the primary annotation this name after setup. It overwrites the
        /// check name or UNNAMED_CHECK that SetupGDTCheckPriz assigned, so the primary annotation
        /// stands apart from related annotations in the same part.
        /// </summary>
        public static string PrimaryCheckName { get; } = "PrimaryCheckForEval";

        /// <summary>
        /// Coarse class of a nominal geometry, compared between a check feature and its primary
        /// datum when perpendicularity and parallelism nominals are re-oriented.
        /// </summary>
        private enum FeatureAxisType
        {
            Invalid,
            Internal,
            External
        }

        /// <summary>
        /// Circle, Ellipse, Plane and Sphere map to External, and Cone, Cylinder and Line map to
        /// Internal. Null and any other geometry give Invalid, which the caller treats as an error.
        /// </summary>
        private FeatureAxisType GetFeatureAxisType(GeometryBase feat)
        {
            FeatureAxisType featureAxisType = FeatureAxisType.Invalid;

            if (feat == null)
            {
                return featureAxisType;
            }

            if (      feat is Circle
                   || feat is Ellipse
                   || feat is Plane
                   || feat is Sphere )
            {
                featureAxisType = FeatureAxisType.External;
            }
            else if ( feat is Cone
                   || feat is Cylinder
                   || feat is Line )
            {
                featureAxisType = FeatureAxisType.Internal;
            }

            return featureAxisType;
        }

        /// <summary>
        /// Walks the datums and then the check features, replacing each GDTGeomTemplate nominal
        /// with concrete geometry. It stops at the first problem by returning false with a
        /// translated errMsg, and any replacements made before that failure stay on the objects. On
        /// true, every datum feature and check feature holds a non-template nominal. With
        /// adjustCheckNominalIfNeeded and a primary datum, each check nominal's frame is also
        /// re-oriented to that datum according to the check type.
        /// </summary>
        private bool AddMissingNominalsToCheck(GDTCheck check, bool adjustCheckNominalIfNeeded, out string errMsg)
        {
            errMsg = "";
            // Only these check types may build a nominal from a template, and angularity qualifies
            // only when its override angle is set (not NaN). For any other type, a template
            // nominal is reported as an error below.
            bool orientEnabled = false; // check for orientation checks
            if (      check is GDTCheckFlatness
                   || ( check is GDTCheckAngularity angCheck && ! double.IsNaN(angCheck.NominalAngleOverrideInDegrees))
                   || check is GDTCheckCircularity
                   || check is GDTCheckCylindricity
                   || check is GDTCheckStraightness
                   || check is GDTCheckPerpendicularity
                   || check is GDTCheckParallelism
                   || check is GDTCheckConcentricity
                   || check is GDTCheckCircularRunout
                   || check is GDTCheckTotalRunout )
            {
                orientEnabled = true;
            }

            // A check that carries bare measurements and no features gets one synthetic feature
            // that owns those measurements and has a matching template: plane, circle or cylinder.
            // Other check types are left unchanged and fail the feature test further down.
            if ( ! check.Features.HasElements() && check.Measurements.HasElements())
            {
                // newFeat stays null for check types other than the three handled here, and the
                // check is then not modified.
                GDTFeature newFeat = null;
                if (check is GDTCheckFlatness)
                {
                    newFeat = new GDTFeature()
                    {
                        Measurements = check.Measurements,
                        Name = "Flatness Plane",
                        Nominal = new GDTGeomTemplate() { TemplateGeom = new Plane() }
                    };
                }
                else if (check is GDTCheckCircularity)
                {
                    newFeat = new GDTFeature()
                    {
                        Measurements = check.Measurements,
                        Name = "Circularity Circle",
                        Nominal = new GDTGeomTemplate() { TemplateGeom = new Circle() }
                    };
                }

                if (check is GDTCheckCylindricity)
                {
                    newFeat = new GDTFeature()
                    {
                        Measurements = check.Measurements,
                        Name = "Cylindricity Cylinder",
                        Nominal = new GDTGeomTemplate() { TemplateGeom = new Cylinder() }
                    };
                }

                if (newFeat != null)
                {
                    // The points now live only on the new feature, so the check no longer has both
                    // measurements and features.
                    check.Measurements = null;
                    check.Features = new List<GDTFeature>() { newFeat };
                }
            }

            // Parallel lists with one entry per usable datum feature. primaryDatum keeps the
            // nominal of the last feature seen under a Primary datum use.
            List<GeometryBase> datumBases = new List<GeometryBase>();
            List<GDTDatumOrder> datumOrders = new List<GDTDatumOrder>();
            GeometryBase primaryDatum = null;
            if (check.Datums.HasElements())
            {
                // First check that all we have nominals for the datums, and collect them
                foreach (GDTDatumUse datumUse in check.Datums)
                {
                    if (datumUse.Datum is null)
                    {
                        // Datum errors start with the translated name of the datum order, followed
                        // by the reason text.
                        errMsg = $"{GdtTranslationHelper.TranslateGDT(GdtTranslationHelper.GetLocalizationKey(datumUse.DatumOrder))} {Strings.datum_use_in_check_without_any_datum}";
                        return false;
                    }
                    GDTDatum datum = datumUse.Datum;
                    // Each referenced datum needs at least one feature; an empty datum aborts the
                    // whole call.
                    if (!datum.Features.HasElements())
                    {
                        errMsg = $"{GdtTranslationHelper.TranslateGDT(GdtTranslationHelper.GetLocalizationKey(datumUse.DatumOrder))} {Strings.datum_has_no_features}";
                        return false;
                    }
                    foreach (GDTFeature feature in datum.Features)
                    {
                        // A concrete nominal is taken as it is; only a template or null goes to
                        // the construction branch.
                        if (feature.Nominal != null && !(feature.Nominal is GDTGeomTemplate))
                        {
                            datumBases.Add(feature.Nominal);
                            datumOrders.Add(datumUse.DatumOrder);
                            if (datumUse.DatumOrder == GDTDatumOrder.Primary)
                            {
                                primaryDatum = feature.Nominal;
                            }
                        }
                        else // See if we can construct a default feature
                        {
                            if (feature.Nominal is null)
                            {
                                errMsg = $"{GdtTranslationHelper.TranslateGDT(GdtTranslationHelper.GetLocalizationKey(datumUse.DatumOrder))} {Strings.datum_missing_nominal_geometry_should_use_template}";
                                return false;
                            }
                            GDTGeomTemplate nominal = feature.Nominal as GDTGeomTemplate;
                            GeometryBase templateGeom = nominal?.TemplateGeom;
                            if (templateGeom is null)
                            {
                                errMsg = $"{GdtTranslationHelper.TranslateGDT(GdtTranslationHelper.GetLocalizationKey(datumUse.DatumOrder))} {Strings.datum_missing_nominal_geometry_with_invalid_template}";
                                return false;
                            }
                            // A datum template is turned into geometry only for the
                            // orientation-type checks flagged at the start.
                            if (!orientEnabled)
                            {
                                errMsg = $"{GdtTranslationHelper.TranslateGDT(GdtTranslationHelper.GetLocalizationKey(datumUse.DatumOrder))} {Strings.datum_missing_nominal_geometry}";
                                return false;
                            }
                            // Construction order is the feature's ActualOverride, then the
                            // template's GeomOverride, then geometry of the template's type fitted
                            // from the feature's measurements. The first one available wins and
                            // replaces the template on the feature itself.
                            if (feature.ActualOverride != null)
                            {
                                feature.Nominal = feature.ActualOverride.MakeCopy<GeometryBase>();
                            }
                            else if (nominal.GeomOverride != null)
                            {
                                feature.Nominal = nominal.GeomOverride.MakeCopy<GeometryBase>();
                            }
                            else
                            {
                                string localErrMsg = "";
                                // With no measurements the marshaller is not called, localErrMsg
                                // stays empty, and only the generic message is returned.
                                feature.Nominal = feature.Measurements is null
                                    ? null
                                    : PrizMetrikGDTMarshaller
                                        .GetGeomOfTypeFromMeasurements(feature.Measurements, templateGeom, out localErrMsg)
                                        ?.MakeCopy<GeometryBase>();
                                if (feature.Nominal is null)
                                {
                                    errMsg = Strings.failed_to_automatically_create_nominal_geom_manual_addition_of_nominal_geom_is_necessary;
                                    if (localErrMsg.Length > 0)
                                    {
                                        errMsg += $", {localErrMsg}"; 
                                    }
                                    return false;
                                }
                            }
                            // Added only after construction succeeds, so datumBases and
                            // datumOrders never hold a template.
                            datumBases.Add(feature.Nominal);
                            datumOrders.Add(datumUse.DatumOrder);
                            if (datumUse.DatumOrder == GDTDatumOrder.Primary)
                            {
                                primaryDatum = feature.Nominal;
                            }
                        }
                    }
                }
                // A datum set without any Primary feature is rejected. A check with no datums
                // skips this test and later skips the adjustment as well.
                if (primaryDatum is null)
                {
                    errMsg = Strings.no_primary_datum_in_datum_set_for_check;
                    return false;
                }
            }
            // Also reached by checks whose bare measurements were not wrapped into a feature
            // above.
            if ( ! check.Features.HasElements())
            {
                errMsg = Strings.check_has_no_features;
                return false;
            }
            foreach (GDTFeature feature in check.Features)
            {
                bool createNominal = false;
                // createNominal is set when the nominal is already concrete, which skips the
                // construction block. The steps below mirror the datum handling but use
                // check-level messages.
                if ( feature.Nominal is not null && ! (feature.Nominal is GDTGeomTemplate) )
                {
                    createNominal = true;
                }
                if (! createNominal) // See if we can construct a default feature
                {
                    if (feature.Nominal is null)
                    {
                        // A null check nominal is rejected; a nominal can only be built through a
                        // template.
                        errMsg = Strings.check_missing_nominal_geometry_should_use_template;
                        return false;
                    }
                    GDTGeomTemplate nominal = feature.Nominal as GDTGeomTemplate;
                    GeometryBase templateGeom = nominal?.TemplateGeom;
                    if (templateGeom is null)
                    {
                        errMsg = Strings.check_missing_nominal_geometry_with_invalid_template;
                        return false;
                    }
                    if (!orientEnabled)
                    {
                        errMsg = Strings.check_missing_nominal_geometry;
                        return false;
                    }
                    if (feature.ActualOverride != null)
                    {
                        feature.Nominal = feature.ActualOverride.MakeCopy<GeometryBase>();
                    }
                    else if (nominal.GeomOverride != null)
                    {
                        feature.Nominal = nominal.GeomOverride.MakeCopy<GeometryBase>();
                    }
                    else
                    {
                        string localErrMsg = "";
                        feature.Nominal = feature.Measurements is null
                            ? null
                            : PrizMetrikGDTMarshaller
                                .GetGeomOfTypeFromMeasurements(feature.Measurements, templateGeom, out localErrMsg)
                                ?.MakeCopy<GeometryBase>();
                        if (feature.Nominal is null)
                        {
                            errMsg = Strings.failed_to_automatically_create_nominal_geom_manual_addition_of_nominal_geom_is_necessary;
                            if (localErrMsg.Length > 0)
                            {
                                errMsg += $", {localErrMsg}"; 
                            }
                            return false;
                        }
                    }
                }

                // Re-orientation happens only when a primary datum was found and the caller asked
                // for it; secondary and tertiary datums play no part. Each branch changes
                // feature.Nominal.Frame in place.
                if (primaryDatum is not null && adjustCheckNominalIfNeeded)
                {
                    GeometryBase adjustNominalBase = primaryDatum;
                    GDTDatumOrder adjustNominalOrder = GDTDatumOrder.Primary;
                    if (      check is GDTCheckPerpendicularity
                           || check is GDTCheckParallelism  )
                    {
                        // Both nominals must classify, and an Invalid check nominal or primary
                        // datum nominal aborts the whole call.
                        FeatureAxisType nominalFeatureAxisType = GetFeatureAxisType(feature.Nominal);
                        FeatureAxisType datumFeatureAxisType = GetFeatureAxisType(adjustNominalBase);
                        if (nominalFeatureAxisType == FeatureAxisType.Invalid)
                        {
                            errMsg = Strings.check_nominal_is_of_unexpected_type;
                            return false;
                        }
                        if (datumFeatureAxisType == FeatureAxisType.Invalid)
                        {
                            errMsg = $"{ GdtTranslationHelper.TranslateGDT(GdtTranslationHelper.GetLocalizationKey(adjustNominalOrder))} {Strings.datum_nominal_is_of_unexpected_type}";
                            return false;
                        }
                        // Adjustment is chosen for perpendicularity when both nominals share a
                        // class, and for parallelism when their classes differ. For example, a
                        // Plane check nominal (External) against a Cylinder datum (Internal) takes
                        // the rotated axis under parallelism. Under perpendicularity the same pair
                        // falls to the else branch and copies the datum Z axis.
                        bool doAdjustNominal = false;
                        if (nominalFeatureAxisType == datumFeatureAxisType)
                        {
                            if (check is GDTCheckPerpendicularity)
                            {
                                doAdjustNominal = true;
                            }
                        }
                        else
                        {
                            if (check is GDTCheckParallelism)
                            {
                                doAdjustNominal = true;
                            }
                        }
                        if (doAdjustNominal)
                        {
                            // Txsq is built from the datum Z axis and the feature Z axis. Its X
                            // axis becomes the feature's new Z, while the feature origin is kept.
                            NTransform Txsq = new NTransform();
                            Txsq.SetRotationZAxisXAxis(adjustNominalBase.Frame.GetZAxis(), feature.Nominal.Frame.GetZAxis());
                            // NOTE:  Since we are in a right-hand system, the rotation about (0, 0, 1) that moved the Z-Axis of 
                            // feature.Nominal to datum.Nominal orientation aligned the X axes to a mirrored orientation BUT since
                            // these are coordinate frames, only the offset (O) and Z are considered, the X and Y axes just have to
                            // be perpendicular.  Since this is defining a feature the X and Y axes are irrelevant as long as they maintain
                            // perpendicularity.
                            feature.Nominal.Frame.SetOriginAndZAxis(feature.Nominal.Frame.GetTranslation(), Txsq.GetXAxis());
                        }
                        else
                        {
                            // Otherwise the feature keeps its origin and takes the datum's Z axis
                            // directly.
                            feature.Nominal.Frame.SetOriginAndZAxis(feature.Nominal.Frame.GetTranslation(), adjustNominalBase.Frame.GetZAxis());
                        }
                    }
                    else
                    if (      check is GDTCheckConcentricity
                           || check is GDTCheckCircularRunout
                           || check is GDTCheckTotalRunout   )
                    {
                        // Concentricity and runout nominals take both origin and Z axis from the
                        // primary datum, so the check feature ends up on the datum's axis.
                        feature.Nominal.Frame.SetOriginAndZAxis(adjustNominalBase.Frame.GetTranslation(), adjustNominalBase.Frame.GetZAxis());  
                    }
                    else if ( check is GDTCheckAngularity angleCheck )
                    {
                        // Angularity without an override angle is left untouched. With an
                        // override, the rotation axis is the cross product of the two nominal
                        // axes. If that product is zero within 1e-14, the axes are parallel or
                        // opposite, no rotation axis exists, and the nominal stays as it is.
                        if ( ! double.IsNaN(angleCheck.NominalAngleOverrideInDegrees))
                        {
                            NVector3 featureNominalAxis = feature.Nominal.GetAxis();
                            NVector3 datumNominalAxis = adjustNominalBase.GetAxis();
                            NVector3 rotAxisToCalcAngNom = featureNominalAxis.Cross(ref datumNominalAxis);
                            if ( ! rotAxisToCalcAngNom.IsZeroWithinTolerance(1e-14))
                            {
                                NVector3 rotAxisToCalcAngNomNorm = rotAxisToCalcAngNom.Normalize();
                                // The datum frame is rotated by plus and minus the override angle
                                // about that axis. The candidate whose Z axis lies closer to the
                                // current feature axis replaces the feature's whole frame, origin
                                // included. For example, if the candidates' Z axes sit 5° and 55°
                                // from the feature axis, the 5° one wins; an exact tie picks the
                                // negative rotation.
                                NTransform xformPositiveAngleNom = new NTransform();
                                xformPositiveAngleNom.SetRotation(rotAxisToCalcAngNomNorm, angleCheck.NominalAngleOverrideInDegrees);
                                NTransform xformNegativeAngleNom = new NTransform();
                                xformNegativeAngleNom.SetRotation(rotAxisToCalcAngNomNorm, -angleCheck.NominalAngleOverrideInDegrees);
                                NTransform xformResultPositiveAngleAxis = xformPositiveAngleNom * adjustNominalBase.Frame;
                                NTransform xformResultNegativeAngleAxis = xformNegativeAngleNom * adjustNominalBase.Frame;
                                NVector3 positiveAngleResultOfNominalAxisAngleToPrimaryAxis = xformResultPositiveAngleAxis.GetZAxis();
                                double positiveAngleResultingFromNominalAxisAngleToPrimaryAxis
                                     = featureNominalAxis.AngleBetween(ref positiveAngleResultOfNominalAxisAngleToPrimaryAxis);
                                NVector3 negativeAngleResultOfNominalAxisAngleToPrimaryAxis = xformResultNegativeAngleAxis.GetZAxis();
                                if (positiveAngleResultingFromNominalAxisAngleToPrimaryAxis
                                      < featureNominalAxis.AngleBetween(ref negativeAngleResultOfNominalAxisAngleToPrimaryAxis))
                                {
                                    feature.Nominal.Frame = xformResultPositiveAngleAxis;
                                }
                                else
                                {
                                    feature.Nominal.Frame = xformResultNegativeAngleAxis;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The Conditional attribute removes calls to this method unless
        /// DUMP_TRANSFORMED_MEASUREMENTS is defined where it is called. It logs the check name,
        /// then the check's own measurements, each check feature's measurements and each datum
        /// feature's measurements, all mapped through evalTransform. Each nesting level adds three
        /// spaces of indentation.
        /// </summary>
        [System.Diagnostics.Conditional("DUMP_TRANSFORMED_MEASUREMENTS")]
        void DumpTransformedMeasurements(NTransform evalTransform, string indent, GDTCheck check)
        {
            logger.Debug($"{indent}Name: {check.Name}");
            string nextIndent = indent + "   ";
            if (check.Measurements.HasElements())
            {
                foreach (GDTMeasurement measurement in check.Measurements)
                {
                    NVector3 point = evalTransform * measurement.Point;
                    logger.Debug(nextIndent + point.ToString());
                }
            }
            if (check.Features.HasElements())
            {
                foreach (GDTFeature feature in check.Features)
                {
                    logger.Debug($"{nextIndent}Feature: {feature.Name}");
                    string nextIndent2 = nextIndent + "   ";
                    if (feature.Measurements.HasElements())
                    {
                        foreach (GDTMeasurement measurement in feature.Measurements)
                        {
                            NVector3 point = evalTransform * measurement.Point;
                            logger.Debug(nextIndent2 + point.ToString());
                        }
                    }
                }
            }
            if (check.Datums.HasElements())
            {
                foreach (GDTDatumUse datumUse in check.Datums)
                {
                    logger.Debug($"{nextIndent}Datum: {datumUse.Datum.Name} ({datumUse.DatumOrder})");
                    string nextIndent2 = nextIndent + "   ";
                    if (datumUse.Datum.Features.HasElements())
                    {
                        foreach (GDTFeature feature in datumUse.Datum.Features)
                        {
                            logger.Debug($"{nextIndent2}Feature: {feature.Name}");
                            string nextIndent3 = nextIndent2 + "   ";
                            if (feature.Measurements.HasElements())
                            {
                                foreach (GDTMeasurement measurement in feature.Measurements)
                                {
                                    NVector3 point = evalTransform * measurement.Point;
                                    logger.Debug(nextIndent3 + point.ToString());
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a fresh part, reuse manager and log per call, so state is shared between the
        /// primary and related checks but never between calls. Any setup failure returns a
        /// GDTEvalUnknown. Otherwise the primary annotation is checked, then evaluated, and its
        /// status decides between SetGDTResults and an unknown result carrying the PrizMetrik
        /// errors. Only the primary check produces the returned result.
        /// </summary>
        private GDTEvalAttempt EvaluateGDTPriz(GDTCheck primaryGDTCheckPriz, List<GDTCheck> relatedGDTChecksPriz, GDTEvaluationMethods evalMethod)
        {
            // Default result, which stays in retVal unless the result-copy step below replaces it.
            GDTEvalAttempt retVal = new GDTEvalUnknown(Strings.Unknown_evaluation_error); // DEFAULT
            PrizMetrikGDTReuseMgr reuseMgr = new ();
            GdtPart prizPart = new GdtPart();
            string testName = "";
            // The log name is built only when the developer flag is set and is otherwise empty.
            // For a GDTCheckFlatness with features Top and Bottom it becomes
            // Top(...)-GDTCheckFlatness; with no features it is just the type name.
            if (DevFlags.Check(DevFlags.Flags.DumpPrizMetrikLogging) )
            {
                if (primaryGDTCheckPriz.Features.HasElements())
                {
                    testName += primaryGDTCheckPriz.Features.First().Name;
                    if (primaryGDTCheckPriz.Features.Count > 1)
                    {
                        testName += "(...)";
                    }
                }
                if (testName.Length > 0)
                {
                    testName += "-";
                }
                testName += primaryGDTCheckPriz.GetType().Name;
            }
            PrizMetrikLog prizLog = new PrizMetrikLog(testName, prizPart);
            GdtAnnotation primaryPrizCheck = null;
            bool evaluatedPerCheck = false;
            bool evaluatedFull = false;
            try
            {
                if ( ! SetupGDTCheckPriz(primaryGDTCheckPriz, reuseMgr, out Func<Status, GDTEvalAttempt> overridePostEvalCreateResults,
                                                                         prizPart, prizLog, out primaryPrizCheck, out string errorMessage))
                {
                    // Falls back to the generic message when setup supplied none.
                    return new GDTEvalUnknown(errorMessage ?? Strings.Unknown_evaluation_error);
                }
                primaryPrizCheck.Name = PrimaryCheckName;
                // Related checks go into the same part through the same reuse manager; their
                // result callbacks and annotations are not kept here.
                foreach (GDTCheck relatedGDTCheckPriz in relatedGDTChecksPriz)
                {
                    if (! SetupGDTCheckPriz(relatedGDTCheckPriz, reuseMgr, out Func<Status, GDTEvalAttempt> notUsedAnyNoOverridePostEvalCreateResults,
                                                                           prizPart, prizLog, out GdtAnnotation relatedPrizCheck, out errorMessage))
                    {
                        return new GDTEvalUnknown(errorMessage);
                    }
                }
                // Evaluate
                global::PrizMetrik.GdtAnalysis.GdtObject.GdtStandard prizEvalMethod = GdtStandard.Custom;
                // All ISO variants map to Custom, and any method not listed keeps the Custom
                // default.
                switch (evalMethod)
                {
                    case GDTEvaluationMethods.ISO1983: case GDTEvaluationMethods.ISO2004: case GDTEvaluationMethods.ISO2012: case GDTEvaluationMethods.ISO2017:
                        prizEvalMethod = GdtStandard.Custom;
                        break;
                    case GDTEvaluationMethods.ASME2018:
                        prizEvalMethod = GdtStandard.Asme_14_5_2018;
                        break;
                    case GDTEvaluationMethods.ASME_M816:
                        prizEvalMethod = GdtStandard.BestFit;
                        break;
                    case GDTEvaluationMethods.Unimeasure:
                        prizEvalMethod = GdtStandard.Uni_Measure_Uncertainty_for_GD_T;
                        break;
                    case GDTEvaluationMethods.UnimeasureOnePlusApprox:
                        prizEvalMethod = GdtStandard.Uni_Measure_One_Plus_Approximation;
                        break;
                    case GDTEvaluationMethods.Unimeasure85:
                        prizEvalMethod = GdtStandard.Uni_Measure_85th_Percentile;
                        break;
                    case GDTEvaluationMethods.Unimeasure97:
                        prizEvalMethod = GdtStandard.Uni_Measure_97_5th_Percentile;
                        break;
                }
                prizLog.SetEvalMethod(prizEvalMethod);
                CommandErrorMessageCollection warningMessages = new CommandErrorMessageCollection();
                // First pass with messages. A false result or any message produces warning text,
                // which is passed along with the final result.
                evaluatedPerCheck = primaryPrizCheck.CheckPerStandardWithMsgs(prizEvalMethod, true, warningMessages);
                string warningMessageStr = "";
                if ( ! evaluatedPerCheck || warningMessages.Count > 0)
                {
                    if (warningMessages.Count > 0)
                    {
                        AppendPrizMessagesToString(warningMessages, ref warningMessageStr);
                    }
                    else
                    {
                        // retVal still holds the default from the start at this point, so this
                        // tests that default's warnings before the generic warning line is added.
                        if (retVal?.WarningMessages?.Length > 0)
                        {
                            warningMessageStr += System.Environment.NewLine;
                        }
                        warningMessageStr += Strings.Check_evaluated_with_warnings;
                    }
                }
                CommandErrorMessageCollection errors = new CommandErrorMessageCollection();
                // Full evaluation. Its error messages are used only when the status shows no
                // evaluation took place.
                evaluatedFull = primaryPrizCheck.EvaluatePerStandardWithMsgs(prizEvalMethod, errors);
                // Copy Results
                if (PrizMetrikGDTMarshaller.WasEvaluated(primaryPrizCheck.Status, out var evalStatus))
                {
                    retVal = SetGDTResults(warningMessageStr, evalStatus, primaryPrizCheck, overridePostEvalCreateResults);
                }
                else
                {
                    // The default result's error text is the base, and the PrizMetrik errors are
                    // appended to it. If that ends up blank the generic message is used, and the
                    // warnings gathered above are kept.
                    string tmpErrMsgs = ((retVal as GDTEvalUnknown)?.ErrorMessages);
                    AppendPrizMessagesToString(errors, ref tmpErrMsgs);
                    if (string.IsNullOrWhiteSpace(tmpErrMsgs))
                    {
                        tmpErrMsgs = Strings.Unknown_evaluation_error;
                    }
                    retVal = new GDTEvalUnknown(tmpErrMsgs, warningMessageStr);
                }
            }
            finally
            {
                // Runs on every exit, including exceptions. Values returned early from inside try
                // never pass through retVal, so the blank-message normalization and the logged
                // result apply to retVal only. primaryPrizCheck is null when setup failed before
                // creating the annotation, and NotOk is logged in that case.
                if (retVal is GDTEvalUnknown evalUnknown && string.IsNullOrWhiteSpace(evalUnknown.ErrorMessages))
                {
                    retVal = new GDTEvalUnknown(Strings.Unknown_evaluation_error);
                }
                prizLog.SetEvalResults(evaluatedPerCheck, evaluatedFull, primaryPrizCheck?.Status ?? GdtAnnotation.GdtEvaluationStatus.NotOk, retVal);
                prizLog.Flush();
                // The part is closed on every path, after the log has been flushed.
                prizPart.Close();
            }
            return retVal;
        }

        /// <summary>
        /// Builds the result through the callback that GetAnnotation supplied for the primary
        /// check, then sets its WarningMessages to the collected text, replacing whatever the
        /// callback put there. A null warning string becomes empty. A failed result on a datum
        /// annotation whose datums do not fit gets the datum warning appended with no separator.
        /// </summary>
        private static GDTEvalAttempt SetGDTResults(string warningMessages, GDTResults_old.Status evalStatus,
                                                    GdtAnnotation primaryPrizCheck, Func<Status, GDTEvalAttempt> postEvalCreateResults)
        {
            if (warningMessages == null)
            {
                warningMessages = string.Empty;
            }
            var retVal = postEvalCreateResults(evalStatus);
            if (primaryPrizCheck is GdtWithDatums gdtWithDatums
             && retVal is GDTEvalFailed
             && gdtWithDatums.DatumsDontFit )
            {
                warningMessages += Strings.Datums_do_not_fit_correctly_;
            }
            retVal.WarningMessages = warningMessages;
            return retVal;
        }

        /// <summary>
        /// Translates one check into a PrizMetrik feature and annotation, adds both to prizPart,
        /// and attaches datums. It returns false with errorMessage on the first failure, and
        /// anything already added to the part stays there when a later step fails.
        /// </summary>
        private bool SetupGDTCheckPriz(GDTCheck gdtCheck, PrizMetrikGDTReuseMgr reuseMgr, out Func<Status, GDTEvalAttempt> postEvalCreateResults,
                                       GdtPart prizPart, PrizMetrikLog prizLog, out GdtAnnotation annotPriz, out string errorMessage)
        {
            postEvalCreateResults = null;
            errorMessage          = null;
            annotPriz             = null;
            // Exactly one of features or measurements must be present. Features only sets
            // measurementsScanned and takes the feature path; measurements only clears it; both or
            // neither yield no_measurements.
            bool measurementsScanned; // If features, but no measurements scan Nominal(s)
            if (    gdtCheck.Features is not null
                && (    gdtCheck.Features.Any()
                    &&  ( gdtCheck.Measurements is null
                       || ! gdtCheck.Measurements.Any() ) ) )
            {
                measurementsScanned = true;  // -> Scan Nominal(s)
            }
            else if (   gdtCheck.Measurements is not null
                     && gdtCheck.Measurements.Any()
                     && (   gdtCheck.Features is null
                         || ! gdtCheck.Features.Any() ) )
            {
                measurementsScanned = false; // -> Needs Measurements
            }
            else
            {
                errorMessage = Strings.no_measurements;
                return false; // Either have suitable measurements or usable features
            }
            // Bare measurements are accepted only for flatness, circularity and cylindricity,
            // where a dummy feature is built from them.
            if (   ! measurementsScanned
                && ! (   gdtCheck is GDTCheckFlatness
                      || gdtCheck is GDTCheckCircularity
                      || gdtCheck is GDTCheckCylindricity ) )
            {
                errorMessage = Strings.no_features;
                return false;
            }
            // For straightness and orientation checks, every measurement on a Line-nominal feature
            // of the check or its datums gets Radius 0. This changes the caller's measurement
            // objects in place.
            bool skipRadiusSizeNotify = false;
            if (    gdtCheck is GDTCheckStraightness
                 || gdtCheck is GDTCheckOrientation )
            {
                skipRadiusSizeNotify = true;
            }
            if ( skipRadiusSizeNotify )
            {
                if (gdtCheck.Features.HasElements())
                {
                    foreach ( GDTFeature feature in gdtCheck.Features )
                    {
                        if (feature.Nominal is Line )
                        {
                            if ( feature.Measurements.HasElements() )
                            {
                                foreach (GDTMeasurement measurement in feature.Measurements)
                                {
                                    measurement.Radius = 0.0;
                                }
                            }
                        }
                    }
                }
                if (gdtCheck.Datums.HasElements())
                {
                    foreach (GDTDatumUse datumUse in gdtCheck.Datums)
                    {
                        if (datumUse.Datum.Features.HasElements())
                        {
                            foreach (GDTFeature feature in datumUse.Datum.Features)
                            {
                                if (   feature.Nominal is Line 
                                    && feature.Measurements.HasElements())
                                {
                                    foreach (var measurement in feature.Measurements)
                                    {
                                        measurement.Radius = 0.0;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Part Feature
            GdtFeature featPriz = null;
            if (measurementsScanned)
            {
                // On the feature path the marshaller builds the feature from the check features,
                // sharing reuseMgr with the other checks in the part.
                if ( ! PrizMetrikGDTMarshaller.GetFeature(gdtCheck.Features, reuseMgr, prizLog, out featPriz, out errorMessage))
                {
                    return false;
                }
            }
            else
            {
                // The result of GetDummyFeature is negated, like GetFeature above.
                if ( ! PrizMetrikGDTMarshaller.GetDummyFeature(gdtCheck, prizLog, out featPriz, out errorMessage))
                {
                    return false;
                }
            }
            // The feature joins the part before the annotation exists, so an annotation failure
            // leaves it there.
            prizPart.Features.Add(featPriz);
            // Annotation
            if ( ! PrizMetrikGDTMarshaller.GetAnnotation(gdtCheck, out postEvalCreateResults, out annotPriz, out errorMessage) )
            {
                return false;
            }
            // When the name test fails, including a null check or null name, the annotation is
            // labelled UNNAMED_CHECK.
            if ( gdtCheck?.Name?.HasElements() ?? false )
            {
                annotPriz.Name = gdtCheck.Name;
            }
            else
            {
                annotPriz.Name = Strings.UNNAMED_CHECK;
            }
            prizPart.Annotations.Add(annotPriz);
            annotPriz.Feature = featPriz; // Needed BEFORE "SetDatumsAndOrder"
            // Only GdtWithDatums annotations take datums. Primary, secondary and tertiary lists
            // are each collected by order from the same datum uses, and any failure stops setup
            // before any of them is assigned.
            if (   annotPriz is GdtWithDatums annotPrizWDatum
                && gdtCheck.Datums is not null && gdtCheck.Datums.Any())
            {
                if (! PrizMetrikGDTMarshaller.GetDatums(gdtCheck.Datums, GDTDatumOrder.Primary,
                                                        reuseMgr, prizPart, prizLog, out var prizPrimaryDatums, out errorMessage))
                {
                    return false;
                }
                if (! PrizMetrikGDTMarshaller.GetDatums(gdtCheck.Datums, GDTDatumOrder.Secondary,
                                                        reuseMgr, prizPart, prizLog, out var prizSecondaryDatums, out errorMessage))
                {
                    return false;
                }
                if (! PrizMetrikGDTMarshaller.GetDatums(gdtCheck.Datums, GDTDatumOrder.Tertiary,
                                                        reuseMgr, prizPart, prizLog, out var prizTertiaryDatums, out errorMessage))
                {
                    return false;
                }
                // Assign Datums
                annotPrizWDatum.SetPrimaryDatums(prizPrimaryDatums);
                annotPrizWDatum.SetSecondaryDatums(prizSecondaryDatums);
                annotPrizWDatum.SetTertiaryDatums(prizTertiaryDatums);
            }
            else if (gdtCheck.Datums != null && gdtCheck.Datums.Any())
            {
                errorMessage = Strings.datums_specified_but_not_supported_for_check_type;
                return false;
            }
            return true;
        }
    }
}
