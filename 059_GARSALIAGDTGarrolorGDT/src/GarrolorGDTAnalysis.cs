/*
 * Runs a geometric tolerance check through an external ASME Y14.5 or ISO GPS evaluator and
 * converts the answer back into the caller's units. EvaluateGDT converts the primary and related
 * checks to millimetres and degrees. EvaluateGDTGarrolorUnits then validates them, builds one
 * evaluator feature per distinct GDT feature in a GarrolorGDTReuseMgr, and dispatches on the
 * evaluation method. The standard-specific path turns each check into a size or geometric
 * tolerance keyed by IDs from that same reuse manager, fills a data provider with measured points
 * per feature ID, calls the evaluator, and reduces the primary check's results to the feature with
 * the smallest margin. A LogMgr traces every step and is disposed however the call ends, and the
 * remaining members map enums and print resource entries for evaluator error codes.
 */
using Garrolor.FeatureCommunication;
using Garrolor.GDT;
using Garrolor.GDT.ASMEY14P5;
using Garrolor.GDT.ISOGPS;
using Garrolor.MetrologyBuildingBlocks;
using GARSALIA.Core;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;


using Plane2 = GARSALIA.Geometry.Plane;
using GeometryTolerance = Garrolor.GDT.ASMEY14P5.GeometricTolerance;
using GeometricTolerance2 = Garrolor.GDT.ISOGPS.GeometricTolerance;
using Plane = Garrolor.FeatureCommunication.Plane;
using ErrorCode = Garrolor.GDT.ASMEY14P5.ErrorCode;
using ErrorCode2 = Garrolor.GDT.ISOGPS.ErrorCode;

namespace GARSALIA.GDT.GarrolorGDT
{

    /// <summary>
    /// Exported through System.Composition as an IGDTAnalysis under the contract name
    /// "GarrolorGDT", and [Shared] makes the container hand out one instance. The only fields are
    /// static readonly, so all working state lives in locals and in the reuse managers created per
    /// call.
    /// </summary>
    [Export("GarrolorGDT", typeof(IGDTAnalysis))]
    [Shared]
    class GarrolorGDTAnalysis : IGDTAnalysis
    {
        /// <summary>
        /// Reports problems as results rather than throwing: null arguments, failed checks and any
        /// exception raised inside the try all end as a GDTEvalUnknown. owningFeatureName is used
        /// only to label the log.
        /// </summary>
        public GDTEvalAttempt EvaluateGDT(GDTCheck primaryGDTCheck, List<GDTCheck> relatedGDTChecks, UnitsProfile units, GDTEvaluationMethods evalMethod, string owningFeatureName = null)
        {

            

            // Default result; the try block replaces it after evaluation and the catch block
            // replaces it on an exception.
            GDTEvalAttempt res = new GDTEvalUnknown(Strings.hexgdt_unknown_evaluation_error);

            // A null or empty name is replaced so the log manager always receives a non-empty
            // label.
            if (string.IsNullOrEmpty(owningFeatureName))
            {
                owningFeatureName = "UnknownFeature";
            }

            //log manager - MUST BE DISPOSED
            LogMgr logMgr = new LogMgr(primaryGDTCheck, evalMethod, owningFeatureName);

            // Logs a check and then, for each feature, its index, whether any measurement has a
            // valid compensated point, and the nominal's runtime type. The spacer pads
            // continuation lines to the width of the prefix so they line up under the check text;
            // with the 18-character prefix "primaryGDTCheck = " the feature lines are indented by
            // 18 spaces.
            Action<GDTCheck, string> LogCheck = (check, prefix) =>
            {
                string spacer = new string(' ', prefix.Length);
                string multiSpacer = "   ";
                logMgr.Log($"{prefix}{check}");
                if (check.Features.HasElements())
                {
                    for (int i = 0; i < check.Features.Count; i++)
                    {
                        GDTFeature feat = check.Features[i];
                        logMgr.Log($"{spacer}Features[{i}] = {feat}");
                        // True as soon as one measurement has a valid compensated point, which
                        // matches the preference GetMeasurements gives compensated points over raw
                        // ones.
                        bool compensated = feat.Measurements.HasElements() && feat.Measurements.Any(m => m.CompensatedPoint.IsValid());
                        logMgr.Log($"{spacer}{multiSpacer}compensated measurements: {compensated}");
                        if (feat.Nominal != null)
                        {
                            logMgr.Log($"{spacer}{multiSpacer}Nominal = {feat.Nominal.GetType().Name}, {feat.Nominal}");
                        }
                        //for performance, we don't log measurements
                    }
                }
            };

            // Every exit from the try, including the early return for bad arguments, passes
            // through the finally block, so the log manager is disposed on every path.
            try
            {
                logMgr.Log("START EVAL");

                // Only the primary check and the units are mandatory; relatedGDTChecks may be
                // empty or absent.
                if (primaryGDTCheck == null || units == null)
                {
                    logMgr.Log("ERROR: primaryGDTCheck or units args are null");
                    return new GDTEvalUnknown(Strings.invalid_args);
                }

                logMgr.LogHeader("INPUTS (in input units)");
                logMgr.Log($"input units = {units}");
                LogCheck(primaryGDTCheck, "primaryGDTCheck = ");
                if (relatedGDTChecks.HasElements())
                {
                    for (int i = 0; i < relatedGDTChecks.Count; i++)
                    {
                        LogCheck(relatedGDTChecks[i], $"relatedGDTChecks[{i}] = ");
                    }
                }
                logMgr.Log($"evalMethod = {evalMethod}");
                logMgr.Log("owningFeatureName = " + (owningFeatureName ?? "null"));

                logMgr.LogHeader("INPUTS (in GarrolorGDT units)");
                logMgr.Log($"GarrolorGDT units = {_unitsProfileForGarrolorGDT}");

                // One reuse manager is passed to every Convert call in this evaluation, so the
                // primary and related conversions share it.
                var scaleReuseMgr = new GDTReuseMgr();

                // Converts from the caller's units into the fixed millimetre and degree profile
                // the evaluator is fed. The input checks themselves are logged before this step
                // and the converted ones after it.
                var primaryGDTCheckScaledForHex = primaryGDTCheck.Convert(units, _unitsProfileForGarrolorGDT, scaleReuseMgr) as GDTCheck;
                LogCheck(primaryGDTCheckScaledForHex, "primaryGDTCheck = ");


                // Stays null when there are no related checks; later code tests it with
                // HasElements before use.
                List<GDTCheck> relGDTChecksScaledForHex = null;
                if (relatedGDTChecks.HasElements())
                {
                    relGDTChecksScaledForHex = new List<GDTCheck>();
                    foreach(var relCheck in relatedGDTChecks)
                    {
                        relGDTChecksScaledForHex.Add(relCheck.Convert(units, _unitsProfileForGarrolorGDT, scaleReuseMgr) as GDTCheck);
                    }
                }


                if (relGDTChecksScaledForHex.HasElements())
                {
                    for (int i = 0; i < relGDTChecksScaledForHex.Count; i++)
                    {
                        LogCheck(relGDTChecksScaledForHex[i], $"relatedGDTChecks[{i}] = ");
                    }
                }


                logMgr.LogHeader("EVAL");
                // The whole evaluation runs in evaluator units, and only the returned attempt is
                // scaled back afterwards.
                res = EvaluateGDTGarrolorUnits(
                    primaryGDTCheckScaledForHex,
                    relGDTChecksScaledForHex,
                    evalMethod, 
                    logMgr);

                logMgr.LogHeader("RESULT (in GarrolorGDT units)");
                logMgr.Log("res = " + (res != null ? res.ToString() : "null"));

                // Scales the result in place from millimetres and degrees back to the caller's
                // profile, so the two RESULT log sections show the same result before and after
                // scaling.
                res.Scale(_unitsProfileForGarrolorGDT, units);

                logMgr.LogHeader("RESULT (in input units)");
                logMgr.Log("res = " + (res != null ? res.ToString() : "null"));
            }
            catch (Exception e)
            {
                // Exceptions from conversion, feature building or the evaluator call are logged
                // with their stack trace and turned into an unknown result that points the user to
                // the log.
                logMgr.LogHeader($"UNHANDLED EXCEPTION: {e.GetType().Name}, {e.Message}");
                logMgr.Log(e.StackTrace);
                res = new GDTEvalUnknown(Strings.internal_error_see_log);
            }
            finally
            {
                if (logMgr != null) { logMgr.Dispose(); }
            }

            
            return res;
        }



        /// <summary>
        /// Rejects inputs the evaluator path cannot represent and returns false with a user-facing
        /// message for the first rule that fails. The rules run in this order: a dimension as the
        /// primary check; any check carrying its own measurements; a dimension other than diameter
        /// or radius; a check without features; a feature without measurements; a feature without a
        /// nominal. Later steps rely on every one of them.
        /// </summary>
        private bool PreEvalSanityChecks(
            GDTCheck primaryGDTCheck,
            IEnumerable<GDTCheck> allGDTChecks, 
            IEnumerable<GDTFeature> allGDTFeatures, 
            out string errorMessage)
        {
            errorMessage = null;


            if (primaryGDTCheck is GDTCheckDimension) //don't restrict type to GDTCheckDimensionLengthUnits for now (this could be GDTCheckDimensionAngle)
            {
                errorMessage = Strings.dimension_as_primary_check + ", " + primaryGDTCheck.GetType().Name;
                return false;
            }

            // Measurements must belong to features rather than to the check itself, because only
            // feature measurements are sent to the evaluator.
            if (allGDTChecks.Any(c => c.Measurements.HasElements()))
            {
                errorMessage = Strings.featureless_checks;
                return false;
            }

            // Diameter and radius checks pass this rule and later become size tolerances; any
            // other dimension kind stops the evaluation.
            GDTCheck invalid = allGDTChecks.FirstOrDefault(c => c is GDTCheckDimension && !(c is GDTCheckDiameter) && !(c is GDTCheckRadius));
            if (invalid != null)
            {
                errorMessage = Strings.unsupported_check_type + ", " + invalid.GetType().Name;
                return false;
            }

            // Every check must name at least one feature, because size tolerance creation reads
            // Features[0].
            if (!allGDTChecks.All(c => c.Features.HasElements()))
            {
                errorMessage = Strings.one_or_more_checks_missing_features;
                return false;
            }


            // Every feature needs measurements and a nominal. GetMeasurements and
            // CreateGarrolorFeature depend on both.
            if (allGDTFeatures.Any(f => !f.Measurements.HasElements()))
            {
                errorMessage = Strings.features_without_measurements;
                return false;
            }

            // Feature creation reads the nominal of every feature, so a missing nominal has to be
            // caught before it runs.
            if (allGDTFeatures.Any(f => f.Nominal == null))
            {
                errorMessage = Strings.features_without_nominals;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs one evaluation in evaluator units: sanity checks, then an evaluator feature for
        /// every feature of every check, then dispatch by standard. A fresh GarrolorGDTReuseMgr is
        /// created for each call and holds the mapping from GDT features and checks to evaluator
        /// IDs for the rest of the evaluation.
        /// </summary>
        private GDTEvalAttempt EvaluateGDTGarrolorUnits(
            GDTCheck primaryGDTCheck,
            List<GDTCheck> relatedGDTChecks,
            GDTEvaluationMethods evalMethod,
            LogMgr logMgr)
        {
            GarrolorGDTReuseMgr reuseMgr = new GarrolorGDTReuseMgr();


            //START - do some sanity checks:
            var allGDTChecks = relatedGDTChecks.HasElements() ? primaryGDTCheck.Yield().Concat(relatedGDTChecks) : primaryGDTCheck.Yield();
            // Lazy query in which a feature shared by several checks appears once per check. Those
            // duplicates do no harm in the sanity checks, and the reuse manager collapses them
            // during feature creation.
            var allGDTFeatures = allGDTChecks.SelectMany(c => c.Features);


            string errorMessage;
            if (!PreEvalSanityChecks(primaryGDTCheck, allGDTChecks, allGDTFeatures, out errorMessage))
            {
                logMgr.Log("ERROR: pre-eval checks failed, " + errorMessage);
                return new GDTEvalUnknown(errorMessage);
            }
            //END - some sanity checks

            if (!CreateGarrolorFeatures(allGDTChecks, reuseMgr, logMgr, out errorMessage))
            {
                // Feature creation keeps going after a failure, so this message can hold several
                // failures, one per line.
                logMgr.Log("ERROR: feature creation failed, " + errorMessage);
                return new GDTEvalUnknown(errorMessage);
            }

            // The ASME editions share one ASME evaluation and the ISO editions one ISO GPS evaluation.
            switch (evalMethod)
            {
                case GDTEvaluationMethods.ASME1994: case GDTEvaluationMethods.ASME2009: case GDTEvaluationMethods.ASME2018:
                    return EvaluateGDTGarrolorASME(primaryGDTCheck, relatedGDTChecks, reuseMgr, logMgr);
                case GDTEvaluationMethods.ISO1983: case GDTEvaluationMethods.ISO2004: case GDTEvaluationMethods.ISO2012: case GDTEvaluationMethods.ISO2017:
                    return EvaluateGDTGarrolorISO(primaryGDTCheck, relatedGDTChecks, reuseMgr, logMgr);
                // Any method outside the listed ASME and ISO editions is reported as unexpected,
                // together with its value.
                default:
                    logMgr.Log("ERROR: invalid eval Method");
                    return new GDTEvalUnknown(Strings.unexpected_eval_method + ", " + evalMethod);
            }
        }

        /// <summary>
        /// Builds an ASME Y14.5 tolerance request from the checks, runs it, and reduces the primary
        /// check's result to one GDTEval. The order of steps matters: tolerances are created only
        /// after the features exist, because they look up feature IDs. The tolerance ID registered
        /// for the primary check during creation is later used to pick its result out of the
        /// evaluator's response.
        /// </summary>
        private GDTEvalAttempt EvaluateGDTGarrolorASME(
           GDTCheck primaryGDTCheck, List<GDTCheck> relatedGDTChecks, GarrolorGDTReuseMgr reuseMgr, LogMgr logMgr)
        {
            //fill out GarrolorGDT tols
            List<GeometryTolerance> gmeomTols = new List<GeometryTolerance>();
            List<Garrolor.GDT.ASMEY14P5.SizeTolerance> sizeTols = new List<Garrolor.GDT.ASMEY14P5.SizeTolerance>();
            Garrolor.GDT.ASMEY14P5.ToleranceRequest tolReq;
            SimpleDataProvider dataProvider;


            // Same ordering as in EvaluateGDTGarrolorUnits, so tolerance IDs are handed out to the
            // primary check first and then to the related checks in list order.
            var allGDTChecks = relatedGDTChecks.HasElements() ? primaryGDTCheck.Yield().Concat(relatedGDTChecks) : primaryGDTCheck.Yield();


            foreach (var gdtCheck in allGDTChecks)
            {
                // Checks that cast to GDTCheckDimensionLengthUnits become size tolerances; every
                // other check becomes a geometric tolerance.
                GDTCheckDimensionLengthUnits dimCheck = gdtCheck as GDTCheckDimensionLengthUnits; //we've already determined that dimCheck is either diamter or radius
                if (dimCheck != null)
                {
                    string errorMessage;
                    Garrolor.GDT.ASMEY14P5.SizeTolerance sizeTol = CreateGarrolorSizeToleranceASME(dimCheck, reuseMgr, logMgr, out errorMessage);
                    // The first failure aborts the whole evaluation, and any tolerances already
                    // built are discarded.
                    if (sizeTol == null)
                    {
                        logMgr.Log("ERROR: failed to create size tolerance, " + errorMessage);
                        return new GDTEvalUnknown(errorMessage);
                    }
                    sizeTols.Add(sizeTol);
                }
                else
                {
                    string errorMessage;
                    GeometryTolerance geomTol = CreateGarrolorGeometricToleranceASME(gdtCheck, reuseMgr, logMgr, out errorMessage);
                    if (geomTol == null)
                    {
                        logMgr.Log("ERROR: failed to create geometric tolerance, " + errorMessage);
                        return new GDTEvalUnknown(errorMessage);
                    }
                    gmeomTols.Add(geomTol);
                }
            }


            tolReq = new Garrolor.GDT.ASMEY14P5.ToleranceRequest();
            // The log manager receives the request object before it is filled, so whatever it
            // records later reflects the request's final contents.
            logMgr.ToleranceRequest = tolReq;


            // Features come from the reuse manager, so each distinct GDT feature is sent once even
            // when several tolerances name it.
            if (reuseMgr.GetNumFeatures() > 0)
            {
                tolReq.Features.AddRange(reuseMgr.GetGarrolorFeatures());
            }
            if (gmeomTols.Count > 0)
            {
                tolReq.GeometricTolerances.AddRange(gmeomTols);
            }
            if (sizeTols.Count > 0)
            {
                tolReq.SizeTolerances.AddRange(sizeTols);
            }



            //fill out data provider
            dataProvider = new SimpleDataProvider();
            logMgr.DataProvider = dataProvider;

            // Point data is keyed by the evaluator feature ID, which is what ties each measurement
            // array to the feature and to every tolerance that references it.
            foreach (var gdtFeat in reuseMgr.GetGDTFeatures())
            {
                double[,] meas = GetMeasurements(gdtFeat.Measurements);

                ulong featID = reuseMgr.GetGarrolorFeature(gdtFeat).FeatureId;

                dataProvider.data[featID] = meas;
            }



            // Called after the request, the data provider and the feature list have been handed to
            // the log manager, and before the evaluator runs.
            logMgr.WriteLogFiles();

            //DO THE EVAL
            var hexRes = Garrolor.GDT.Evaluate.evaluate_ASMEY14p5(tolReq, dataProvider, GARSALIA.GDT.GarrolorGDT.LicenseValidator.ValidateLicense);
            // Item1 of the evaluator's answer carries the error code, the per-tolerance results
            // and the logs; Item2 holds statistics.
            logMgr.Log("eval result = " + hexRes.Item1.ErrorCode);


            //PROCESS eval results
            var toleranceResult = hexRes.Item1;
            var statistics = hexRes.Item2;
            logMgr.ToleranceResult = toleranceResult;

            // Any evaluator error becomes an unknown result, and no partial results are read.
            if (toleranceResult.ErrorCode != ErrorCode.NoError)
            {
                string errorMessage = null;
                // InternalErrorSeeErrorString has no useful text, so the user is pointed to the log instead of a
                // mapped string.
                if(toleranceResult.ErrorCode == ErrorCode.InternalErrorSeeErrorString)
                {
                    errorMessage = Strings.internal_error_see_log;
                }
                else
                {
                    // The message is looked up by enum name. Resource keys are of the form
                    // GarrolorGDTError_<name>, as produced by DumpProviderErrorStringsAsResx.
                    errorMessage = Strings.GetGarrolorGDTErrorString(toleranceResult.ErrorCode.ToString());
                }

                logMgr.Log("ERROR: eval error, " + errorMessage);

                return new GDTEvalUnknown(errorMessage);
            }

            // The primary check got a geometric tolerance ID, since the sanity checks forbid a
            // dimension as primary, so its result is searched among the geometric results only.
            ulong primaryCheckTolID = reuseMgr.GetTolID(primaryGDTCheck);

            var primaryGeomResult = toleranceResult.GeometricToleranceResults.FirstOrDefault(gr => gr.ToleranceId == primaryCheckTolID);

            // If the evaluator returned nothing for the primary tolerance, the user is pointed to
            // the log.
            if (primaryGeomResult == null)
            {
                return new GDTEvalUnknown(Strings.internal_error_see_log);
            }

            // Each evaluator log entry is logged and its code appended to one warning string, one
            // code per line; codes A then B give "A", a newline, then "B".
            StringBuilder warnings = new StringBuilder();
            if (toleranceResult.Logs.HasElements())
            {
                foreach (var log in toleranceResult.Logs)
                {
                    if (warnings.Length > 0) { warnings.AppendLine(); }
                    logMgr.Log($"WARNING: {log.Code}");
                    warnings.Append(log.Code.ToString());
                }
            }


            // Picks the feature result with the smallest margin, EffectiveTolerance minus Value.
            // The i == 0 test seeds the minimum, because comparisons against the initial NaN are
            // false. Margins 0.1−0.04=0.06 and 0.1−0.09=0.01 select index 1.
            int argMinResIndex = -1;
            double minResImp = double.NaN;
            for(int i = 0; i < primaryGeomResult.FeatureResults.Count; i++)
            {
                var curRes = primaryGeomResult.FeatureResults[i];
                double curResImp = curRes.EffectiveTolerance - curRes.Value;
                if (i == 0 || curResImp < minResImp)
                {
                    argMinResIndex = i;
                    minResImp = curResImp;
                }
            }

            var hexFeatRes = primaryGeomResult.FeatureResults[argMinResIndex];
            double resEffectiveTol = hexFeatRes.EffectiveTolerance;
            double resLowestSigned = hexFeatRes.Value;
            GDTEval res = new GDTEval(resEffectiveTol, resLowestSigned, null, warnings.ToString()); ;
            if (primaryGeomResult.IsInTolerance) //sic
            {
                // The failed result wraps the same values plus the absolute gap between the value
                // and the effective tolerance; a value of 0.12 against 0.1 gives 0.02.
                double tolDiff = Math.Abs(resLowestSigned - resEffectiveTol);
                return new GDTEvalFailed(res, tolDiff);
            }

            return res;
        }

        /// <summary>
        /// Builds an ASME size tolerance for a diameter or radius check. It allocates and registers
        /// a size-tolerance ID, lists the evaluator IDs of the check's features, sets the
        /// boundaries and picks the mating envelope math. It returns null with errorMessage set
        /// when the boundaries cannot be derived; by then the ID is already registered, but a null
        /// return aborts the evaluation anyway.
        /// </summary>
        private Garrolor.GDT.ASMEY14P5.SizeTolerance CreateGarrolorSizeToleranceASME(GDTCheckDimensionLengthUnits gdtDimensionCheck, GarrolorGDTReuseMgr reuseMgr, LogMgr logMgr, out string errorMessage)
        {
            errorMessage = null;
            Garrolor.GDT.ASMEY14P5.SizeTolerance sizeTol = new Garrolor.GDT.ASMEY14P5.SizeTolerance();
            sizeTol.ToleranceId = reuseMgr.GetAndIncrementNextGarrolorSizeTolID();
            reuseMgr.RegisterTolID(gdtDimensionCheck, sizeTol.ToleranceId);

            // This query runs lazily inside AddRange. It relies on CreateGarrolorFeatures having
            // already registered every feature, otherwise GetGarrolorFeature would return null.
            var hexFeatIDs = gdtDimensionCheck.Features.Select(gdtFeature => reuseMgr.GetGarrolorFeature(gdtFeature).FeatureId);
            sizeTol.FeatureIds.AddRange(hexFeatIDs);

            double sizeTolLowerBoundary, sizeTolUpperBoundary;
            if (!GetSizeTolBoundaryValuesFromCheck(gdtDimensionCheck, out sizeTolLowerBoundary, out sizeTolUpperBoundary, out errorMessage))
            {
                return null;
            }


            sizeTol.LowerBoundary = sizeTolLowerBoundary;
            sizeTol.UpperBoundary = sizeTolUpperBoundary;

            // The first feature's fit type decides for the whole tolerance: an intrinsic feature
            // of size gets a tangent mating envelope, every other fit type least squares.
            if (gdtDimensionCheck.Features[0].FitType == FitType.IntrinsicFeatureOfSize)
            {
                sizeTol.MatingEnvelopeMathType = Garrolor.GDT.ASMEY14P5.MathType.Tangent;
            }
            else
            {
                sizeTol.MatingEnvelopeMathType = Garrolor.GDT.ASMEY14P5.MathType.LeastSquares;
            }


            return sizeTol;
        }

        /// <summary>
        /// Maps one flatness, cylindricity, circularity or straightness check to an ASME geometric
        /// tolerance with a fresh geometric-tolerance ID, setting exactly one member of the
        /// returned object. Any other check type returns null with an unsupported-type message.
        /// </summary>
        private GeometryTolerance CreateGarrolorGeometricToleranceASME(GDTCheck gdtCheck, GarrolorGDTReuseMgr reuseMgr, LogMgr logMgr, out string errorMessage)
        {
            errorMessage = null;
            GeometryTolerance geomeTol = new GeometryTolerance();
            ulong tolID = reuseMgr.GetAndIncrementNextGarrolorGeomTolID();
            reuseMgr.RegisterTolID(gdtCheck, tolID);

            //common stuff
            Garrolor.GDT.ASMEY14P5.MathType tolMathType = Garrolor.GDT.ASMEY14P5.MathType.AdvancedFeatureBased;
            // Deferred like the size-tolerance query: the AddRange call in the chosen branch
            // enumerates it, and it needs every feature to be registered already. The advanced
            // feature-based math type above goes onto the plain zones, while the per-unit variants
            // get none.
            var hexFeatIDs = gdtCheck.Features.Select(gdtFeature => reuseMgr.GetGarrolorFeature(gdtFeature).FeatureId);


            //type-specific
            if (gdtCheck is GDTCheckFlatness flatness)
            {
                // A PerUnitAreaType of None means a plain flatness zone; Rectangular or Circular
                // selects the per-unit form.
                if (flatness.PerUnitAreaType == GDTFlatnessPerUnitAreaType.None)
                {
                    Garrolor.GDT.ASMEY14P5.Flatness hexFlatness = new Garrolor.GDT.ASMEY14P5.Flatness();
                    hexFlatness.FeatureIds.AddRange(hexFeatIDs);
                    hexFlatness.ToleranceId = tolID;
                    hexFlatness.Tolerance = flatness.Tolerance;
                    hexFlatness.ToleranceZoneMathType = tolMathType;
                    geomeTol.Flatness = hexFlatness;
                }
                else
                {
                    
                    Garrolor.GDT.ASMEY14P5.FlatnessPerUnit hexFlatness = new Garrolor.GDT.ASMEY14P5.FlatnessPerUnit();
                    hexFlatness.FeatureIds.AddRange(hexFeatIDs);
                    hexFlatness.ToleranceId = tolID;
                    hexFlatness.Tolerance = flatness.Tolerance;
                    // The direction is optional; when it is valid it is normalized and sent as the
                    // first rectangular direction, otherwise it is left unset.
                    if (flatness.Direction.IsValid()) { hexFlatness.RectangularDirection1 = GetVector(flatness.Direction.Normalize()); }
                    if (flatness.PerUnitAreaType == GDTFlatnessPerUnitAreaType.Rectangular)
                    {
                        hexFlatness.PerUnitShapeSymbol = Garrolor.GDT.ASMEY14P5.FlatnessPerUnitShapeSymbol.Rectangular;
                        // A missing extent falls back to 0 through GetValueOrDefault.
                        hexFlatness.PerUnitExtent1 = flatness.PerUnitAreaLength.GetValueOrDefault();
                        hexFlatness.PerUnitExtent2 = flatness.PerUnitAreaWidth.GetValueOrDefault();
                    }
                    else if (flatness.PerUnitAreaType == GDTFlatnessPerUnitAreaType.Circular)
                    {
                        hexFlatness.PerUnitShapeSymbol = Garrolor.GDT.ASMEY14P5.FlatnessPerUnitShapeSymbol.Circular;
                        // A circular unit area has only a diameter, so it fills both extents; a
                        // diameter of 25 gives 25 and 25.
                        hexFlatness.PerUnitExtent1 = hexFlatness.PerUnitExtent2 = flatness.PerUnitAreaDiameter.GetValueOrDefault();
                    }

                    geomeTol.FlatnessPerUnit = hexFlatness;
                }
            }
            else if (gdtCheck is GDTCheckCylindricity cylindricity)
            {
                Garrolor.GDT.ASMEY14P5.Cylindricity hexCylind = new Garrolor.GDT.ASMEY14P5.Cylindricity();
                hexCylind.FeatureIds.AddRange(hexFeatIDs);
                hexCylind.ToleranceId = tolID;
                hexCylind.Tolerance = cylindricity.Tolerance;
                hexCylind.ToleranceZoneMathType = tolMathType;
                geomeTol.Cylindricity = hexCylind;
            }
            else if (gdtCheck is GDTCheckCircularity circularity)
            {
                Garrolor.GDT.ASMEY14P5.Circularity hexCirc = new Garrolor.GDT.ASMEY14P5.Circularity();
                hexCirc.FeatureIds.AddRange(hexFeatIDs);
                hexCirc.ToleranceId = tolID;
                hexCirc.Tolerance = circularity.Tolerance;
                hexCirc.ToleranceZoneMathType = tolMathType;
                geomeTol.Circularity = hexCirc;
            }
            else if (gdtCheck is GDTCheckStraightness straightness)
            {
                // A view surface normal is sent only when every feature is planar; with any other
                // nominal it stays invalid and is left off the tolerance.
                NVector3 viewSurfaceNormal = NVector3.Invalid;
                if (gdtCheck.Features.All(f => f.Nominal is Plane2))
                {
                    viewSurfaceNormal = straightness.Direction;
                }

                // A null PerUnitLength selects plain straightness, which carries a zone shape and
                // a material modifier. A value selects per-unit straightness, where a modifier is
                // rejected.
                if (straightness.PerUnitLength == null)
                {
                    
                    Garrolor.GDT.ASMEY14P5.Straightness hexStraight = new Garrolor.GDT.ASMEY14P5.Straightness();
                    hexStraight.FeatureIds.AddRange(hexFeatIDs);
                    hexStraight.ToleranceId = tolID;
                    hexStraight.Tolerance = straightness.Tolerance;
                    hexStraight.ToleranceZoneMathType = tolMathType;
                    hexStraight.ToleranceZoneShapeSymbol = GetASMEZoneType(straightness.GDTZoneType);
                    hexStraight.MaterialConditionModifier = GetASMEMatMod(straightness.Mod);
                    if (viewSurfaceNormal.IsValid()) { hexStraight.ViewSurfaceNormal = GetVector(viewSurfaceNormal.Normalize()); }

                    geomeTol.Straightness = hexStraight;
                }
                else
                {
                    
                    Garrolor.GDT.ASMEY14P5.StraightnessPerUnit hexStraight = new Garrolor.GDT.ASMEY14P5.StraightnessPerUnit();
                    hexStraight.FeatureIds.AddRange(hexFeatIDs);
                    hexStraight.ToleranceId = tolID;
                    hexStraight.Tolerance = straightness.Tolerance;
                    hexStraight.ToleranceZoneShapeSymbol = GetASMEZoneType(straightness.GDTZoneType);

                    // This check runs after the object is partly built; the null return discards
                    // that object, and the whole evaluation stops with it.
                    if (straightness.Mod != GDTMatMod.None)
                    {
                        errorMessage = Strings.material_modifiers_not_supported_for_per_unit_straightness;
                        return null;
                    }

                    hexStraight.PerUnitExtent = straightness.PerUnitLength.GetValueOrDefault();

                    if (viewSurfaceNormal.IsValid()) { hexStraight.ViewSurfaceNormal = GetVector(viewSurfaceNormal.Normalize()); }

                    geomeTol.StraightnessPerUnit = hexStraight;
                }

            }
            else
            {
                errorMessage = Strings.unsupported_check_type + ", " + gdtCheck.GetType().Name;
                return null;
            }

            return geomeTol;
        }

        /// <summary>
        /// Cylindrical and spherical zones keep their symbol; two parallel planes and any other
        /// value map to None.
        /// </summary>
        private Garrolor.GDT.ASMEY14P5.SizeShapeSymbol GetASMEZoneType(GDTZoneType gdtZoneType)
        {
            switch (gdtZoneType)
            {
                case GDTZoneType.Cylindrical:
                    return Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.Cylindrical;
                case GDTZoneType.Spherical:
                    return Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.Spherical;
                case GDTZoneType.TwoParallelPlanes:
                default:
                    return Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None;
            }
        }

        /// <summary>
        /// MMC and LMC map to their ASME counterparts; None and any other value map to None.
        /// </summary>
        private Garrolor.GDT.ASMEY14P5.MaterialModifier GetASMEMatMod(GDTMatMod gdtMatMod)
        {
            switch (gdtMatMod)
            {
                case GDTMatMod.MMC:
                    return Garrolor.GDT.ASMEY14P5.MaterialModifier.Mmc;
                case GDTMatMod.LMC:
                    return Garrolor.GDT.ASMEY14P5.MaterialModifier.Lmc;
                case GDTMatMod.None:
                default:
                    return Garrolor.GDT.ASMEY14P5.MaterialModifier.None;
            }

        }

        /// <summary>
        /// Creates evaluator features for every feature of every check and carries on past
        /// failures, so each failing feature gets its own log line. The result is false if any
        /// feature failed, and the finished feature list is handed to the log manager either way.
        /// </summary>
        private bool CreateGarrolorFeatures(IEnumerable<GDTCheck> allGDTChecks, GarrolorGDTReuseMgr reuseMgr, LogMgr logMgr, out string errorMessage)
        {
            errorMessage = null;
            bool res = true;
            foreach (var gdtCheck in allGDTChecks)
            {
                foreach (var gdtFeat in gdtCheck.Features)
                {
                    string retErrorMessage;
                    if (!CreateGarrolorFeature(gdtCheck, gdtFeat, reuseMgr, out retErrorMessage))
                    {
                        logMgr.Log($"ERROR: failed to get feature, {retErrorMessage}, {gdtCheck.ToString()}, {gdtFeat.ToString()}");
                        // The first failure starts the message and later ones follow on new lines,
                        // so two failures give "msgA", a newline, then "msgB".
                        if (errorMessage.HasElements())
                        {
                            errorMessage += Environment.NewLine;
                        }
                        else
                        {
                            errorMessage = "";
                        }
                        errorMessage += retErrorMessage;
                        res = false;
                    }
                }
            }

            logMgr.HexFeats = reuseMgr.GetGarrolorFeatures();

            return res;
        }

        /// <summary>
        /// Converts one GDT feature's nominal into an evaluator Feature with a new feature ID and
        /// registers it in the reuse manager. Plane, cylinder, circle, cone and line nominals are
        /// supported, and anything else fails. Measurements are not attached here; GetMeasurements
        /// supplies them later by feature ID.
        /// </summary>
        private bool CreateGarrolorFeature(GDTCheck gdtCheck, GDTFeature gdtFeat, GarrolorGDTReuseMgr reuseMgr, out string errorMessage)
        {
            errorMessage = "";
            // Features shared by several checks are created only once. Later checks reuse the
            // first Garrolor feature and its ID, so the same measurements feed every tolerance that
            // names that feature.
            if (reuseMgr.GetGarrolorFeature(gdtFeat) != null)
            {
                return true;
            }


            Feature feat = new Feature();
            feat.FeatureId = reuseMgr.GetAndIncrementNextGarrolorFeatureID();
            feat.NominalShape = new Shape(); //NOT OPTIONAL, otherwise eval fails with unknown error code

            var nominal = gdtFeat.Nominal;
            if (nominal is Plane2 pln)
            {
                Garrolor.FeatureCommunication.Plane hexPlane = new Garrolor.FeatureCommunication.Plane();
                hexPlane.Center = GetVector(pln.GetOrigin());
                hexPlane.SurfaceNormal = GetVector(pln.GetDirection().Normalize());
                // The plane's surface normal is its direction, and its reference direction is the
                // normalized X axis of its frame.
                hexPlane.ZHat = GetVector(pln.Frame.GetXAxis().Normalize());
                feat.NominalShape.Plane = hexPlane;
            }
            else if (nominal is GARSALIA.Geometry.Cylinder cylind)
            {
                var hexCyl = new Garrolor.FeatureCommunication.Cylinder();
                hexCyl.Center = GetVector(cylind.GetMidPoint());
                hexCyl.Axis = GetVector(cylind.GetDirection().Normalize());
                // The radius is doubled because the evaluator's size is a diameter; a radius of 5
                // gives a size of 10.
                hexCyl.Size = cylind.Radius * 2.0;
                hexCyl.Length = cylind.Length;
                hexCyl.OuterType = GetFeatureOuterType(cylind.InwardPositiveNormals);
                feat.NominalShape.Cylinder = hexCyl;
            }
            else if (nominal is GARSALIA.Geometry.Circle circle)
            {
                // A circle is sent as a cylinder of length zero with UseWorkplane set, and its
                // size is again the diameter.
                var hexCyl = new Garrolor.FeatureCommunication.Cylinder();
                hexCyl.Center = GetVector(circle.GetOrigin());
                hexCyl.Axis = GetVector(circle.GetDirection().Normalize());
                hexCyl.Size = circle.Radius * 2.0;
                hexCyl.Length = 0.0;
                hexCyl.OuterType = GetFeatureOuterType(circle.InwardPositiveNormals);
                feat.NominalShape.Cylinder = hexCyl;
                feat.UseWorkplane = true;
            }
            else if (nominal is GARSALIA.Geometry.Cone cone)
            {
                var hexCone = new Garrolor.FeatureCommunication.Cone();
                // The centre lies on the frame's Z axis, midway between the start offset s and the
                // length L, at z = (L − s)/2 + s. With L = 30 and s = 10 that is z = 20, and the
                // length sent is L − s = 20.
                hexCone.Center = GetVector(cone.Frame * new NVector3(0, 0, ((cone.Length - cone.StartOffsetFromOrigin) / 2) + cone.StartOffsetFromOrigin));
                // Halving the included angle gives the angle from axis to surface, in degrees as
                // the evaluator units profile specifies.
                hexCone.AngleFromAxisToSurface = cone.IncludedAngle / 2;
                hexCone.Length = cone.Length - cone.StartOffsetFromOrigin;
                // The size at the centre is twice the centre's axial distance times the tangent of
                // the half angle, converted from degrees to radians. An included angle of 90 with
                // the centre at z = 20 gives 20 × tan 45° × 2 = 40.
                hexCone.SizeAtCenter = ((cone.Length - cone.StartOffsetFromOrigin) / 2 + cone.StartOffsetFromOrigin) * Math.Tan(cone.IncludedAngle / 2 * Math.PI / 180.0) * 2;
                hexCone.OuterType = GetFeatureOuterType(cone.InwardPositiveNormals);
                hexCone.Axis = GetVector(cone.GetDirection().Normalize());
                feat.NominalShape.Cone = hexCone;
            }
            else if (nominal is GARSALIA.Geometry.Line line)
            {
                // A line nominal needs both a working plane normal and at least one measurement
                // with a probing direction; if either is missing, the feature fails with its own
                // message.
                if (!gdtFeat.WorkingPlaneNormal.IsValid())
                {
                    errorMessage = Strings.line_feature_requires_projection_plane;
                    return false;
                }
                NVector3 wpNormal = gdtFeat.WorkingPlaneNormal.Normalize();

                //note that we have validated that the feature has >0 measurements at least once in this class
                if (!gdtFeat.Measurements.Any(m => m.ProbingDirection.IsValid()))
                {
                    errorMessage = Strings.line_feature_requires_measurements_with_probing_directions;
                    return false;
                }
                // The first measurement with a valid probing direction supplies the view
                // direction.
                NVector3 view = gdtFeat.Measurements.First(m => m.ProbingDirection.IsValid()).ProbingDirection.Normalize();

                NVector3 wpDir = line.GetDirection().Normalize();
                // The working plane normal crossed with the line direction gives the in-plane
                // normal perpendicular to the line, which is then flipped to point against the
                // probe. Normal (0,0,1) and direction (1,0,0) give (0,1,0); a probe along (0,1,0)
                // has a positive dot product, so the normal becomes (0,−1,0).
                NVector3 wpNormalComputed = wpNormal.Cross(ref wpDir).Normalize();
                if (wpNormalComputed.Dot(ref view) > 0)
                {
                    wpNormalComputed = wpNormalComputed.Reverse();
                }

                // A line is sent as a plane through its midpoint with the computed normal,
                // evaluated in the working plane whose normal goes into ZHat.
                feat.UseWorkplane = true;

                Garrolor.FeatureCommunication.Plane wpPlane = new Garrolor.FeatureCommunication.Plane();
                wpPlane.Center = GetVector(line.GetMidPoint());
                wpPlane.SurfaceNormal = GetVector(wpNormalComputed);
                wpPlane.ZHat = GetVector(wpNormal);
                feat.NominalShape.Plane = wpPlane;
            }
            else 
            {
                // The nominal is known to be non-null here, because the sanity checks reject
                // features without one.
                errorMessage = Strings.unexpected_feature_type + ", (" + gdtFeat.Nominal.GetType().Name + ")"; 
                return false;
            }



            // Only successful features are registered. A failing feature has already drawn an ID
            // from the counter, so feature IDs can have gaps.
            reuseMgr.RegisterFeature(gdtFeat, feat);
            return true;
        }

        /// <summary>
        /// Inward-positive normals mark the feature as Inner; otherwise it is Outer.
        /// </summary>
        private Garrolor.FeatureCommunication.SizeShape.Types.OuterType GetFeatureOuterType(bool inwardPositiveNormals)
        {
            if (inwardPositiveNormals)
            {
                return Garrolor.FeatureCommunication.SizeShape.Types.OuterType.Inner;
            }

            return Garrolor.FeatureCommunication.SizeShape.Types.OuterType.Outer;
        }

        /// <summary>
        /// An invalid vector maps to null, so a caller that assigns the result leaves the evaluator
        /// field null.
        /// </summary>
        private Garrolor.FeatureCommunication.Vector3 GetVector(NVector3 gdtVec)
        {
            if (!gdtVec.IsValid()) { return null; }

            return new Garrolor.FeatureCommunication.Vector3 { X = gdtVec.x, Y = gdtVec.y, Z = gdtVec.z };
        }

        /// <summary>
        /// Builds one row per measurement, using the compensated point where it is valid and the
        /// raw point otherwise, row by row. No measurements give null, which the sanity checks rule
        /// out.
        /// </summary>
        private double[,] GetMeasurements(List<GDTMeasurement> gdtMeas)
        {
            if (!gdtMeas.HasElements()) { return null; }
            //SimpleDataProvider evals against M x 3 double arrays with precompensated points, whereas CompensationDataProvider evals against M x 6 double arrays
            //CompensationDataProvider may be a better option, but it needs a valid calibration available
            double[,] hexMeas = new double[gdtMeas.Count, 3];
            // Each iteration writes only its own row, so the parallel loop needs no locking.
            Parallel.For(0, gdtMeas.Count, i =>
            {
                GDTMeasurement gdtMeasCur = gdtMeas[i];
                if (gdtMeasCur.CompensatedPoint.IsValid())
                {
                    hexMeas[i, 0] = gdtMeasCur.CompensatedPoint.x;
                    hexMeas[i, 1] = gdtMeasCur.CompensatedPoint.y;
                    hexMeas[i, 2] = gdtMeasCur.CompensatedPoint.z;
                }
                else
                {
                    hexMeas[i, 0] = gdtMeasCur.Point.x;
                    hexMeas[i, 1] = gdtMeasCur.Point.y;
                    hexMeas[i, 2] = gdtMeasCur.Point.z;
                }
            });

            return hexMeas;
        }

        /// <summary>
        /// Derives the lower and upper size limits, always as diameters. A limit tolerance passes
        /// Low and High through. A plus-minus tolerance adds the signed Minus and Plus to its
        /// nominal, so a nominal of 10 with Minus −0.1 and Plus 0.2 gives 9.9 and 10.2. Any other
        /// tolerance type leaves both limits at 0 and still returns true.
        /// </summary>
        private bool GetSizeTolBoundaryValuesFromCheck(GDTCheckDimensionLengthUnits gdtDimensionCheck, out double lowerBoundary, out double upperBoundary, out string errorMessage)
        {
            lowerBoundary = upperBoundary = 0;
            errorMessage = null;

            if (gdtDimensionCheck.Tolerance is GDTDimensionTolLimit dimTolLimit)
            {
                lowerBoundary = dimTolLimit.Low;
                upperBoundary = dimTolLimit.High;
            }
            else if (gdtDimensionCheck.Tolerance is GDTDimensionTolPlusMinus dimTolPlusMinus)
            {
                lowerBoundary = dimTolPlusMinus.Nominal + dimTolPlusMinus.Minus;
                upperBoundary = dimTolPlusMinus.Nominal + dimTolPlusMinus.Plus;
            }
            else if (gdtDimensionCheck.Tolerance is GDTDimensionTolPlusMinusNoNominal dimTolPlusMinusNoNominal) //plusminus with no nominal
            {
                var features = gdtDimensionCheck.Features.Select(f => f.Nominal);
                double? nominalSize = null;

                // Every nominal must be an IRadius, and the set collapses equal radii, so several
                // features with the same radius count as one. Two different radii, or any nominal
                // that is not an IRadius, leave the size unknown and the call fails.
                if (features.All(n => n is IRadius))
                {
                    HashSet<double> radii = new HashSet<double>(features.Select(n => ((IRadius)n).Radius));
                    if (radii.Count == 1)
                    {
                        nominalSize = radii.First();
                    }
                }

                if (!nominalSize.HasValue)
                {
                    errorMessage = Strings.failed_to_get_nominal_size_for_size_tolerance;
                    return false;
                }

                if (gdtDimensionCheck is GDTCheckDiameter)
                {
                    // On a diameter check, a radius of 5 with Plus 0.1 and Minus −0.1 gives 9.9
                    // and 10.1.
                    nominalSize *= 2.0; //convert radius to diameter
                }
                    
                
                lowerBoundary = nominalSize.GetValueOrDefault() + dimTolPlusMinusNoNominal.Minus;
                upperBoundary = nominalSize.GetValueOrDefault() + dimTolPlusMinusNoNominal.Plus;
            }

            // Runs after all three branches. A radius check with radius 5 ±0.1 reaches this point
            // as 4.9 and 5.1 and leaves it as 9.8 and 10.2.
            if (gdtDimensionCheck is GDTCheckRadius)
            {
                lowerBoundary *= 2;
                upperBoundary *= 2; //Garrolor expects diameter boundaries even for radius tolerances
            }

            return true;
        }

        /// <summary>
        /// Follows the ASME path step for step, but with the ISO GPS request, tolerance types and
        /// error codes. It uses the same reuse-manager IDs and the same smallest-margin selection
        /// of the primary check's feature result.
        /// </summary>
        private GDTEvalAttempt EvaluateGDTGarrolorISO(
           GDTCheck primaryGDTCheck, List<GDTCheck> relatedGDTChecks, GarrolorGDTReuseMgr reuseMgr, LogMgr logMgr)
        {
            //fill out GarrolorGDT tols
            System.Collections.Generic.List<GeometricTolerance2> gmeomTols = new System.Collections.Generic.List<GeometricTolerance2>();
            System.Collections.Generic.List<Garrolor.GDT.ISOGPS.SizeTolerance> sizeTols = new System.Collections.Generic.List<Garrolor.GDT.ISOGPS.SizeTolerance>();
            Garrolor.GDT.ISOGPS.ToleranceRequest tolReq;
            SimpleDataProvider dataProvider;


            var allGDTChecks = relatedGDTChecks.HasElements() ? primaryGDTCheck.Yield().Concat(relatedGDTChecks) : primaryGDTCheck.Yield();


            foreach (var gdtCheck in allGDTChecks)
            {
                GDTCheckDimensionLengthUnits dimCheck = gdtCheck as GDTCheckDimensionLengthUnits; //we've already determined that dimCheck is either diamter or radius
                if (dimCheck != null)
                {
                    string errorMessage;
                    Garrolor.GDT.ISOGPS.SizeTolerance sizeTol = CreateGarrolorSizeToleranceISO(dimCheck, reuseMgr, logMgr, out errorMessage);
                    if (sizeTol == null)
                    {
                        logMgr.Log("ERROR: failed to create size tolerance, " + errorMessage);
                        return new GDTEvalUnknown(errorMessage);
                    }
                    sizeTols.Add(sizeTol);
                }
                else
                {
                    string errorMessage;
                    GeometricTolerance2 geomTol = CreateGarrolorGeometricToleranceISO(gdtCheck, reuseMgr, logMgr, out errorMessage);
                    if (geomTol == null)
                    {
                        logMgr.Log("ERROR: failed to create geometric tolerance, " + errorMessage);
                        return new GDTEvalUnknown(errorMessage);
                    }
                    gmeomTols.Add(geomTol);
                }
            }


            tolReq = new Garrolor.GDT.ISOGPS.ToleranceRequest();
            logMgr.ToleranceRequest = tolReq;


            if (reuseMgr.GetNumFeatures() > 0)
            {
                tolReq.Features.AddRange(reuseMgr.GetGarrolorFeatures());
            }
            if (gmeomTols.Count > 0)
            {
                tolReq.GeometricTolerances.AddRange(gmeomTols);
            }
            if (sizeTols.Count > 0)
            {
                tolReq.SizeTolerances.AddRange(sizeTols);
            }



            //fill out data provider
            dataProvider = new SimpleDataProvider();
            logMgr.DataProvider = dataProvider;

            foreach (var gdtFeat in reuseMgr.GetGDTFeatures())
            {
                
                double[,] meas = GetMeasurements(gdtFeat.Measurements);
                
                ulong featID = reuseMgr.GetGarrolorFeature(gdtFeat).FeatureId;

                dataProvider.data[featID] = meas;
            }



            logMgr.WriteLogFiles();

            //DO THE EVAL
            var hexRes = Garrolor.GDT.Evaluate.evaluate_ISOGPS(tolReq, dataProvider, GARSALIA.GDT.GarrolorGDT.LicenseValidator.ValidateLicense);
            logMgr.Log("eval result = " + hexRes.Item1.ErrorCode);


            //PROCESS eval results
            var toleranceResult = hexRes.Item1;
            var statistics = hexRes.Item2;
            logMgr.ToleranceResult = toleranceResult;

            if (toleranceResult.ErrorCode != ErrorCode2.NoError)
            {
                string errorMessage = "";
                if(toleranceResult.ErrorCode == ErrorCode2.InternalErrorSeeErrorString)
                {
                    errorMessage = Strings.internal_error_see_log;
                }
                else
                {
                    errorMessage = Strings.GetGarrolorGDTErrorString(toleranceResult.ErrorCode.ToString());
                }

                logMgr.Log("ERROR: eval error, " + errorMessage);

                return new GDTEvalUnknown(errorMessage);
            }

            ulong primaryCheckTolID = reuseMgr.GetTolID(primaryGDTCheck);

            var primaryGeomResult = toleranceResult.GeometricToleranceResults.FirstOrDefault(gr => gr.ToleranceId == primaryCheckTolID);

            StringBuilder warnings = new StringBuilder();
            if (toleranceResult.Logs.HasElements())
            {
                foreach (var log in toleranceResult.Logs)
                {
                    if (warnings.Length > 0) { warnings.AppendLine(); }
                    logMgr.Log($"WARNING: {log.Code}");
                    warnings.Append(log.Code.ToString());
                }
            }

            int argMinResIndex = -1;
            double minResImp = double.NaN;
            for(int i = 0; i < primaryGeomResult.FeatureResults.Count; i++)
            {
                var curRes = primaryGeomResult.FeatureResults[i];
                double curResImp = curRes.EffectiveTolerance - curRes.Value;
                if (i == 0 || curResImp < minResImp)
                {
                    argMinResIndex = i;
                    minResImp = curResImp;
                }
            }

            var hexFeatRes = primaryGeomResult.FeatureResults[argMinResIndex];
            double resEffectiveTol = hexFeatRes.EffectiveTolerance;
            double resLowestSigned = hexFeatRes.Value;
            GDTEval res = new GDTEval(resEffectiveTol, resLowestSigned, null, warnings.ToString()); ;
            if (primaryGeomResult.IsInTolerance) //sic
            {
                double tolDiff = Math.Abs(resLowestSigned - resEffectiveTol);
                return new GDTEvalFailed(res, tolDiff);
            }

            return res;
        }

        /// <summary>
        /// Uses the same boundary helper and ID handling as the ASME version. Instead of a mating
        /// envelope math type, it adds a size definition symbol to LowerSizeDefinition.
        /// </summary>
        private Garrolor.GDT.ISOGPS.SizeTolerance CreateGarrolorSizeToleranceISO(GDTCheckDimensionLengthUnits gdtDimensionCheck, GarrolorGDTReuseMgr reuseMgr, LogMgr logMgr, out string errorMessage)
        {
            errorMessage = null;
            Garrolor.GDT.ISOGPS.SizeTolerance sizeTol = new Garrolor.GDT.ISOGPS.SizeTolerance();
            sizeTol.ToleranceId = reuseMgr.GetAndIncrementNextGarrolorSizeTolID();
            reuseMgr.RegisterTolID(gdtDimensionCheck, sizeTol.ToleranceId);

            var hexFeatIDs = gdtDimensionCheck.Features.Select(gdtFeature => reuseMgr.GetGarrolorFeature(gdtFeature).FeatureId);
            sizeTol.FeatureIds.AddRange(hexFeatIDs);

            double sizeTolLowerBoundary, sizeTolUpperBoundary;
            if (!GetSizeTolBoundaryValuesFromCheck(gdtDimensionCheck, out sizeTolLowerBoundary, out sizeTolUpperBoundary, out errorMessage))
            {
                return null;
            }


            sizeTol.LowerBoundary = sizeTolLowerBoundary;
            sizeTol.UpperBoundary = sizeTolUpperBoundary;

            // The first feature's fit type picks the symbol: MolrmsUpper for an intrinsic feature
            // of size, otherwise Unspecified.
            if (gdtDimensionCheck.Features[0].FitType == FitType.IntrinsicFeatureOfSize)
            {
                Garrolor.GDT.ISOGPS.SizeModifier upperSizeDef = new Garrolor.GDT.ISOGPS.SizeModifier();
                upperSizeDef.Symbol = Garrolor.GDT.ISOGPS.SizeModifier.Types.SizeSymbol.MolrmsUpper;
                sizeTol.LowerSizeDefinition.Add(upperSizeDef);
            }
            else
            {
                Garrolor.GDT.ISOGPS.SizeModifier upperSizeDef = new Garrolor.GDT.ISOGPS.SizeModifier();
                upperSizeDef.Symbol = Garrolor.GDT.ISOGPS.SizeModifier.Types.SizeSymbol.Unspecified;
                sizeTol.LowerSizeDefinition.Add(upperSizeDef);
            }


            return sizeTol;
        }

        /// <summary>
        /// ISO counterpart of the ASME geometric tolerance builder, with the same branches and ID
        /// handling. In place of a math type, the plain flatness, cylindricity, circularity and
        /// straightness zones carry the ref_to_clause7 string as their reference association
        /// modifier; the per-unit variants do not get it.
        /// </summary>
        private GeometricTolerance2 CreateGarrolorGeometricToleranceISO(GDTCheck gdtCheck, GarrolorGDTReuseMgr reuseMgr, LogMgr logMgr, out string errorMessage)
        {
            errorMessage = null;
            GeometricTolerance2 geomeTol = new GeometricTolerance2();
            ulong tolID = reuseMgr.GetAndIncrementNextGarrolorGeomTolID();
            reuseMgr.RegisterTolID(gdtCheck, tolID);

            //common stuff
            string ref_to_clause7 = "C"; //ref to clause 7 from page 40 of https://www.tu-chemnitz.de/mb/MaschElemente/lehre/MTOI/Downloads/ISO-GPS_Programming-Manual.pdf
            var hexFeatIDs = gdtCheck.Features.Select(gdtFeature => reuseMgr.GetGarrolorFeature(gdtFeature).FeatureId);


            //type-specific
            if (gdtCheck is GDTCheckFlatness flatness)
            {
                if (flatness.PerUnitAreaType == GDTFlatnessPerUnitAreaType.None)
                {
                    Garrolor.GDT.ISOGPS.Flatness hexFlatness = new Garrolor.GDT.ISOGPS.Flatness();
                    hexFlatness.FeatureIds.AddRange(hexFeatIDs);
                    hexFlatness.ToleranceId = tolID;
                    hexFlatness.Tolerance = flatness.Tolerance;
                    hexFlatness.ReferenceAssociationModifiers = ref_to_clause7;
                    geomeTol.Flatness = hexFlatness;
                }
                else
                {
                    
                    Garrolor.GDT.ISOGPS.FlatnessPerUnit hexFlatness = new Garrolor.GDT.ISOGPS.FlatnessPerUnit();
                    hexFlatness.FeatureIds.AddRange(hexFeatIDs);
                    hexFlatness.ToleranceId = tolID;
                    hexFlatness.Tolerance = flatness.Tolerance;
                    if (flatness.Direction.IsValid()) { hexFlatness.RectangularDirection1 = GetVector(flatness.Direction.Normalize()); }
                    if (flatness.PerUnitAreaType == GDTFlatnessPerUnitAreaType.Rectangular)
                    {
                        // The ISO rectangular unit area uses the RectangularPrime symbol, and the
                        // circular area again puts its diameter into both extents.
                        hexFlatness.PerUnitShapeSymbol = Garrolor.GDT.ISOGPS.FlatnessPerUnitShapeSymbol.RectangularPrime;
                        hexFlatness.PerUnitExtent1 = flatness.PerUnitAreaLength.GetValueOrDefault();
                        hexFlatness.PerUnitExtent2 = flatness.PerUnitAreaWidth.GetValueOrDefault();
                    }
                    else if (flatness.PerUnitAreaType == GDTFlatnessPerUnitAreaType.Circular)
                    {
                        hexFlatness.PerUnitShapeSymbol = Garrolor.GDT.ISOGPS.FlatnessPerUnitShapeSymbol.Circular;
                        hexFlatness.PerUnitExtent1 = hexFlatness.PerUnitExtent2 = flatness.PerUnitAreaDiameter.GetValueOrDefault();
                    }

                    geomeTol.FlatnessPerUnit = hexFlatness;
                }
            }
            else if (gdtCheck is GDTCheckCylindricity cylindricity)
            {
                Garrolor.GDT.ISOGPS.Cylindricity hexCylind = new Garrolor.GDT.ISOGPS.Cylindricity();
                hexCylind.FeatureIds.AddRange(hexFeatIDs);
                hexCylind.ToleranceId = tolID;
                hexCylind.Tolerance = cylindricity.Tolerance;
                hexCylind.ReferenceAssociationModifiers = ref_to_clause7;
                geomeTol.Cylindricity = hexCylind;
            }
            else if (gdtCheck is GDTCheckCircularity circularity)
            {
                Garrolor.GDT.ISOGPS.Circularity hexCirc = new Garrolor.GDT.ISOGPS.Circularity();
                hexCirc.FeatureIds.AddRange(hexFeatIDs);
                hexCirc.ToleranceId = tolID;
                hexCirc.Tolerance = circularity.Tolerance;
                hexCirc.ReferenceAssociationModifiers = ref_to_clause7;
                geomeTol.Circularity = hexCirc;
            }
            else if (gdtCheck is GDTCheckStraightness straightness)
            {
                NVector3 viewSurfaceNormal = NVector3.Invalid;
                if (gdtCheck.Features.All(f => f.Nominal is Plane2))
                {
                    viewSurfaceNormal = straightness.Direction;
                }

                if (straightness.PerUnitLength == null)
                {
                    
                    Garrolor.GDT.ISOGPS.Straightness hexStraight = new Garrolor.GDT.ISOGPS.Straightness();
                    hexStraight.FeatureIds.AddRange(hexFeatIDs);
                    hexStraight.ToleranceId = tolID;
                    hexStraight.Tolerance = straightness.Tolerance;
                    hexStraight.ReferenceAssociationModifiers = ref_to_clause7;
                    hexStraight.ToleranceZoneShapeSymbol = GetISOZoneType(straightness.GDTZoneType);
                    hexStraight.MaterialConditionModifier = GetISOMatMod(straightness.Mod);
                    if (viewSurfaceNormal.IsValid()) { hexStraight.ViewSurfaceNormal = GetVector(viewSurfaceNormal.Normalize()); }

                    geomeTol.Straightness = hexStraight;
                }
                else //i.e. per unit
                {
                    
                    Garrolor.GDT.ISOGPS.StraightnessPerUnit hexStraight = new Garrolor.GDT.ISOGPS.StraightnessPerUnit();
                    hexStraight.FeatureIds.AddRange(hexFeatIDs);
                    hexStraight.ToleranceId = tolID;
                    hexStraight.Tolerance = straightness.Tolerance;
                    hexStraight.ToleranceZoneShapeSymbol = GetISOZoneType(straightness.GDTZoneType);

                    if (straightness.Mod != GDTMatMod.None)
                    {
                        errorMessage = Strings.material_modifiers_not_supported_for_per_unit_straightness;
                        return null;
                    }

                    hexStraight.PerUnitExtent = straightness.PerUnitLength.GetValueOrDefault();

                    if (viewSurfaceNormal.IsValid()) { hexStraight.ViewSurfaceNormal = GetVector(viewSurfaceNormal.Normalize()); }

                    geomeTol.StraightnessPerUnit = hexStraight;
                }

            }
            else
            {
                errorMessage = Strings.unsupported_check_type + ", " + gdtCheck.GetType().Name;
                return null;
            }

            return geomeTol;
        }

        /// <summary>
        /// Mirrors GetASMEZoneType for the ISO enum: two parallel planes and any other value map to
        /// None.
        /// </summary>
        private Garrolor.GDT.ISOGPS.SizeShapeSymbol GetISOZoneType(GDTZoneType gdtZoneType)
        {
            switch (gdtZoneType)
            {
                case GDTZoneType.Cylindrical:
                    return Garrolor.GDT.ISOGPS.SizeShapeSymbol.Cylindrical;
                case GDTZoneType.Spherical:
                    return Garrolor.GDT.ISOGPS.SizeShapeSymbol.Spherical;
                case GDTZoneType.TwoParallelPlanes:
                default:
                    return Garrolor.GDT.ISOGPS.SizeShapeSymbol.None;
            }
        }

        /// <summary>
        /// MMC maps to Mmr and LMC to Lmr in the ISO enum; anything else maps to None.
        /// </summary>
        private Garrolor.GDT.ISOGPS.MaterialModifier GetISOMatMod(GDTMatMod gdtMatMod)
        {
            switch (gdtMatMod)
            {
                case GDTMatMod.MMC:
                    return Garrolor.GDT.ISOGPS.MaterialModifier.Mmr;
                case GDTMatMod.LMC:
                    return Garrolor.GDT.ISOGPS.MaterialModifier.Lmr;
                case GDTMatMod.None:
                default:
                    return Garrolor.GDT.ISOGPS.MaterialModifier.None;
            }

        }

        /// <summary>
        /// Both translators are static, so the setting applies to every reader of those holders in
        /// the process, not only to this instance.
        /// </summary>
        public void SetTranslationProvider(ITranslate translate)
        {
            TranslationInstanceHolder.Translator = translate;
            GDTStrings.Translator = translate;
        }

        /// <summary>
        /// Turns an enum name into spaced words. Underscores are dropped, and a space goes before
        /// each uppercase letter or digit that is not the first character. Listed acronyms are
        /// copied whole behind one space, and the case of every character is kept. "Bad_IDValue"
        /// becomes "Bad ID Value".
        /// </summary>
        private string GetErrorCodeAsDisplayableString(object errCode)
        {
            //This can be used to quickly populate Strings.
            //Assumptions:
            //Enum values have an underscore-free display name (e.g. "GdAndT_Y14p5_SplitKeyNotFoundException" -> "GdAndT Y14p5 SplitKeyNotFoundException")
            string enumStr = errCode.ToString();

            if (!enumStr.HasElements()) { return ""; }

            StringBuilder sb = new StringBuilder(enumStr.Length * 2);

            for (int i = 0; i < enumStr.Length; i++)
            {
                char curChar = enumStr[i];

                if(curChar == '_')
                {
                    continue;
                }

                bool foundAcronymStartinAtCurIndex = false;
                // Acronyms are tested at each index before the per-character rule, so "MMC" stays
                // together instead of becoming "M M C".
                foreach (var acronym in _acronymsToKeepTogether)
                {
                    if (enumStr.Substring(i).StartsWith(acronym))
                    {
                        if (i > 0) { sb.Append(' '); }
                        sb.Append(acronym);
                        // Jumps to the acronym's last character, and the loop's own increment then
                        // moves past it.
                        i += acronym.Length - 1;
                        foundAcronymStartinAtCurIndex = true;
                        break;
                    }
                }

                if (foundAcronymStartinAtCurIndex)
                {
                    continue;
                }

                if (i > 0)
                {
                    //I don't want to manipulate the case, which is why character class funcs are used here
                    if (char.IsUpper(curChar) || char.IsNumber(curChar))
                    {
                        sb.Append(' ');
                    }
                }
                sb.Append(curChar);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Collects the protobuf OriginalNameAttribute names of the enum constants of T, in
        /// reflection field order. The IsLiteral test leaves out the instance value__ field that
        /// every enum type has, and constants without the attribute are skipped. The dump pairs
        /// this list with the enum names by index, so it relies on every constant carrying the
        /// attribute.
        /// </summary>
        private List<string> GetEnumValuesUsingProtobufOriginalNames<T>()
        {
            //https://stackoverflow.com/a/18361500
            FieldInfo[] enumFields = typeof(T).GetFields();
            List<string> originalNames = new List<string>(enumFields.Length);
            foreach (FieldInfo val in enumFields)
            {
                if (val.IsLiteral && val.IsPublic)
                {
                    var customAttrs = val.GetCustomAttributes(typeof(Google.Protobuf.Reflection.OriginalNameAttribute), true);
                    if (customAttrs.Length > 0)
                    {
                        var attr = (Google.Protobuf.Reflection.OriginalNameAttribute)customAttrs[0];
                        originalNames.Add(attr.Name);
                    }
                }
            }
            return originalNames;
        }

        /// <summary>
        /// Prints one resx data element per error name and pairs names with display strings by
        /// index, so both lists must have the same length and order. addedErrs skips names already
        /// printed, so a code that exists in both standards is printed once.
        /// </summary>
        private void DumpProviderErrorStringsAsResxForStandard(List<string> errValuesAsStrings, List<string> errValuesAsStringFromOriginalNameAttr, HashSet<string> addedErrs)
        {
            var errDisplayableStrings = errValuesAsStringFromOriginalNameAttr.Select(GetErrorCodeAsDisplayableString).ToList();
            for (int iErr = 0; iErr < errValuesAsStrings.Count; iErr++)
            {
                var errName = errValuesAsStrings[iErr];
                var errDisp = errDisplayableStrings[iErr];
                if (addedErrs.Add(errName))
                {
                    // The key uses the enum's ToString name, while the display value is built from
                    // its protobuf original name.
                    Console.WriteLine("    <data name=\"GarrolorGDTError_" + errName + "\" xml:space=\"preserve\">");
                    Console.WriteLine("        <value>" + errDisp + "</value>");
                    Console.WriteLine("        <comment>Garrolor GDT error</comment>");
                    Console.WriteLine("    </data>");
                }
            }
        }

        /// <summary>
        /// Prints resx entries to the console, ASME codes first and ISO codes second. Because one
        /// set of added names is shared, a code found in both standards keeps its ASME display
        /// text.
        /// </summary>
        public void DumpProviderErrorStringsAsResx()
        {
            var addedErrs = new HashSet<string>();

            var asmeErrValues = EnumExtensionMethods.GetEnumValues<ErrorCode>().Select(e => e.ToString()).ToList();
            //https://github.com/protocolbuffers/protobuf-csharp-port/blob/master/src/Google.Protobuf/Reflection/Parser.cs#L962
            var asmeErrValuesFromOriginalNameAttr = GetEnumValuesUsingProtobufOriginalNames<Garrolor.GDT.ASMEY14P5.ErrorCode>();
            DumpProviderErrorStringsAsResxForStandard(asmeErrValues, asmeErrValuesFromOriginalNameAttr, addedErrs);

            var isoErrValues = EnumExtensionMethods.GetEnumValues<ErrorCode2>().Select(e => e.ToString()).ToList();
            var isoErrValuesFromOriginalNameAttr = GetEnumValuesUsingProtobufOriginalNames<Garrolor.GDT.ISOGPS.ErrorCode>();
            DumpProviderErrorStringsAsResxForStandard(isoErrValues, isoErrValuesFromOriginalNameAttr, addedErrs);
        }

        /// <summary>
        /// Fixed evaluator units of millimetres and degrees. EvaluateGDT converts into this profile
        /// and scales results back from it, and it is why cone angles in CreateGarrolorFeature are
        /// read as degrees.
        /// </summary>
        private static readonly UnitsProfile _unitsProfileForGarrolorGDT = new UnitsProfile
        {
            LengthUnits = GARSALIA.Core.UnitOfLength.UnitType.Millimeters,
            AngleUnits = GARSALIA.Core.UnitOfAngle.UnitType.Degrees
        };


        /// <summary>
        /// Tokens that GetErrorCodeAsDisplayableString copies as a unit. Matching is case-sensitive
        /// at each index, and the first match found in set enumeration order wins.
        /// </summary>
        private static readonly HashSet<string> _acronymsToKeepTogether = new HashSet<string>()
        {
            "ID", "MMC", "LMC", "RFS", "MMB", "LMB", "RMB", "DRF", "ISO", "SR", "2D", "3D", "CZ", "L2", "XHat", "YHat", "ZHat"
        };
    }
}
