/*
 * Aligns instruments numerically: residual contributors are read from the alignment's residual
 * bucket, started from the best of several candidate transforms, and driven toward zero residual
 * by a solver. PerformAlignment is the main path. It gathers contributors, weights and
 * nominal/actual toys, verifies the alignment, creates the instrument coupler and fitter, runs
 * Guess and then the solver, and finally grades the constraint situation and sums per-contributor
 * linear and angular errors. The fields _residuals, weightDictionary and instCoupler are set in
 * PerformAlignment and read later by ComputeResiduals and GetWeight, so they hold valid data only
 * after a run has reached those assignments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Fitting;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.Optimization;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Alignment that solves numerically by using Numerical Optimization to drive residuals to zero.
    /// </summary>
    [Blur("AlignmentRelationship", 1)]
    public class AlignmentRelationship : AlignmentBehavior, IResidualComputationTrigger
    {
        public override string DescriptiveName => Strings.Relationship_Alignment;

        /// <summary>
        /// Casts the base Settings. The public constructor assigns an
        /// AlignmentRelationshipSettings; PerformAlignment reads it with a null-conditional and
        /// treats a missing value as not using direct search.
        /// </summary>
        public AlignmentRelationshipSettings TypedSettings => (AlignmentRelationshipSettings)Settings;

        #region save/restore

        /// <summary>
        /// The write order here (summaries, linear, angular, robustness factor, constraint
        /// situation) must match the read order in the deserializing constructor exactly, or every
        /// later value is read from the wrong position.
        /// </summary>
        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.WriteObjects(relationshipResultsThreadSafe);
            s.Write(RelationshipLinearResults);
            s.Write(RelationshipAngularResults);
            s.Write(RelationshipFitRobustnessFactor);
            s.Write(LastConstraintSituation);
        }

        protected AlignmentRelationship(BlurSerializer s) : base(s)
        {
            relationshipResultsThreadSafe = s.ReadGarsaliaThreadSafeObjectList<ResidualContributorSummary>();
            RelationshipLinearResults = (FitResults)s.ReadObject();
            RelationshipAngularResults = (FitResults)s.ReadObject();
            RelationshipFitRobustnessFactor = s.ReadDouble();
            LastConstraintSituation = s.Read<ConstraintSituation>();
            // Streams saved with a schema below 1 carry one double and two ints after the
            // constraint situation. They are read and discarded so that any reads after this
            // constructor stay in step with the stream.
            if (s.GetSavedSchema(typeof(AlignmentRelationship)) < 1)
            {
                s.ReadDouble();
                s.ReadInt();
                s.ReadInt();
            }
        }

        #endregion save/restore

        /// <summary>
        /// A new instance starts with default relationship settings so that TypedSettings has a
        /// value to cast.
        /// </summary>
        public AlignmentRelationship()
        {
            Settings = new AlignmentRelationshipSettings();
        }

        #region Relationship Results

        /// <summary>
        /// Holds one summary per residual/cubby pair. PrepareResults clears it before a run and
        /// AddSummaryIfMissing refills it; the post-solve analysis in PerformAlignment walks it to
        /// build per-contributor and total results.
        /// </summary>
        private GarsaliaThreadSafeList<ResidualContributorSummary> relationshipResultsThreadSafe = new GarsaliaThreadSafeList<ResidualContributorSummary>();
        public GarsaliaThreadSafeList<ResidualContributorSummary> RelationshipResults { get => relationshipResultsThreadSafe; private set => relationshipResultsThreadSafe = value; }

        /// <summary>
        /// Returns the first summary whose pair IsEqual to the given one, or null when the list is
        /// null or nothing matches.
        /// </summary>
        private ResidualContributorSummary FindSummary(CubbyToyPair pair)
        {
            return RelationshipResults?.FirstOrDefault(residualContributorSummary => residualContributorSummary.ResidualCubbyToyPair.IsEqual(pair));
        }

        /// <summary>
        /// Returns true only when a new summary was appended. It returns false when the pair
        /// already has a summary or when its toy does not implement IResiduals. The weight is
        /// looked up through GetWeight, so it must run after the pair's weight toy has been put
        /// into weightDictionary.
        /// </summary>
        private bool AddSummaryIfMissing(CubbyToyPair pair, Alignment align)
        {
            if (FindSummary(pair) == null)
            {
                if (!(pair.toy is IResiduals resid))
                    return false;
                WeightLinearAngularValue weight = GetWeight(align, resid).GetWeightValueOrDefault(align);
                ResidualContributorSummary newSummary = new ResidualContributorSummary(pair) { WeightUsed = weight };
                if (RelationshipResults == null)
                    RelationshipResults = new GarsaliaThreadSafeList<ResidualContributorSummary>();
                RelationshipResults.Add(newSummary); // ThreadSafe
                return true;
            }
            return false;
        }

        /// <summary>
        /// Total fit statistics over every contributor with a nonzero overall and linear weight;
        /// null when no such values exist or after a solver failure.
        /// </summary>
        public FitResults RelationshipLinearResults { get; set; }
        /// <summary>
        /// Same as the linear totals but built from angular values and angular weight.
        /// </summary>
        public FitResults RelationshipAngularResults { get; set; }
        /// <summary>
        /// Set from SystemSolver.RobustnessFactor, forced to 1 for the direct search solver, and
        /// reset to 0 by ClearResults.
        /// </summary>
        public double RelationshipFitRobustnessFactor { get; set; }

        /// <summary>
        /// Within this class only Unknown, UnderConstrained, ExactlyConstrained, OverConstrained,
        /// RedundancyDetected and SolverFailed are assigned. Underconstrained and Overconstrained
        /// are aliases that share the values of UnderConstrained and OverConstrained.
        /// </summary>
        public enum ConstraintSituation { Unknown, UnderConstrained, ExactlyConstrained, OverConstrained, RedundancyDetected, SolverFailed,
 Constrained,
 MarginallyUnderconstrained,
 Underconstrained_LooksLikeOverThere,
 WeaklyConstrained,
 FailedToSolve,
 NoConstraint,
 Redundancy,
 Underconstrained = UnderConstrained,
 Overconstrained = OverConstrained
        }
        public ConstraintSituation LastConstraintSituation { get; set; }

        #endregion Relationship Results

        /// <summary>
        /// A robustness factor below this value, on a system that is not under-constrained, is
        /// reported as RedundancyDetected.
        /// </summary>
        private const double robustnessFactorTolerance = 1e-10;

        #region Do solve

        /// <summary>
        /// Gets or adds the residual bucket that GetResidualsWithCubbies reads from, and makes the
        /// output bucket.
        /// </summary>
        public override void MakeInputContainers(Alignment align)
        {
            align.GetPrescribedChildsToyOrAdd(PrescribedChild.BucketOfResidualsWithCubbies);
            align.MakePrescribedChild(PrescribedChild.OutputToyBucket);
        }

        /// <summary>
        /// Resets per-run results before PerformAlignment. The summaries are rebuilt during the run
        /// by AddSummaryIfMissing.
        /// </summary>
        public override void PrepareResults()
        {
            RelationshipResults.Clear();
            LastConstraintSituation = ConstraintSituation.Unknown;
        }

        /// <summary>
        /// The contributors of the current run, kept so that ComputeResiduals and the final
        /// transform step can move each of them.
        /// </summary>
        private List<IResiduals> _residuals;
        /// <summary>
        /// Weight toys per contributor, read by GetWeight. It is replaced on every run, so weights
        /// from earlier runs are not reused.
        /// </summary>
        private Dictionary<IResiduals, WeightToyLinearAngular> weightDictionary;

        /// <summary>
        /// Created in PerformAlignment after verification; ComputeResiduals reads its delta, so it
        /// can only be called once this is set.
        /// </summary>
        InstrumentVariableCoupler instCoupler;

        /// <summary>
        /// Returns (transform, dictionary, message). The dictionary slot is null on every path.
        /// With no contributors or a failed verification the result is (null, null, message). With
        /// a solver failure it is (identity, null, message). Otherwise the message is null and the
        /// transform is the solved delta, or null when the system was too small to solve.
        /// </summary>
        public override (NScalingTransform, Dictionary<Instrument, NTransform>, string) PerformAlignment
            (
            ComputeInformation computeInfo,
            Alignment align
            )
        {
            MetrologyBuilding building = (MetrologyBuilding)computeInfo.Building;
            System.Threading.CancellationToken cancelSource = computeInfo.CancellationToken;

            HashSet<Instrument> instruments = align.GetInstruments();
            HashSet<CubbyToyPair> residualsAndCubbiesPairs = GetResidualsWithCubbies(align);

            _residuals = residualsAndCubbiesPairs
                .Select(residualsWithCubby => (IResiduals)residualsWithCubby.toy)
                .ToList();

            // Two parallel maps: weightDict carries evaluated weight values to the fitter, and
            // weightDictionary keeps the weight toys for GetWeight. Dictionary.Add throws if the
            // same contributor appears in two pairs that both have weights.
            Dictionary<IResiduals, IResidualsWeights> weightDict = new Dictionary<IResiduals, IResidualsWeights>();
            weightDictionary = new Dictionary<IResiduals, WeightToyLinearAngular>();

            // Collected only for VerifyIntegrityAndInitializeSnapshots; the solver does not read
            // these lists.
            List<PhysicalToy> nominals = new List<PhysicalToy>();
            List<PhysicalToy> actuals = new List<PhysicalToy>();
            foreach (CubbyToyPair residualsWithCubby in residualsAndCubbiesPairs)
            {
                Toy resid = residualsWithCubby.toy;
                // A construction contributes its nominal (or computed nominal) and its actual
                // physical toy; a null on either side is skipped.
                if (resid is Construction construction)
                {
                    PhysicalToy nominal = construction.GetNominalOrComputedNominal();
                    PhysicalToy actual = construction.GetActualPhysicalToy();
                    if (nominal != null)
                        nominals.Add(nominal);
                    if (actual != null)
                        actuals.Add(actual);
                }
                else if (resid is ComparisonToy comparison)
                {
                    // A comparison contributes its reference projection targets as nominals. Its
                    // input clouds, points and point features become actuals, and the non-null
                    // nominals of those point features are added as nominals.
                    var childToys = comparison.GetReferenceBucket().GetChildToysOfTypeAndDrillContainers<IProjectionTarget>().OfType<PhysicalToy>();
                    nominals.AddRange(childToys);
                    InputBucket inBucket = comparison.GetInputBucket();
                    var clouds = inBucket.GetSpecificChildToysAndDrillContainersOrdered<Cloud>();
                    actuals.AddRange(clouds);

                    var childToys2 = inBucket.GetChildToysAndDrillContainersOrdered();
                    var pts = DataExtractionHelpers.ExtractPointsOrReduciblePointsOrdered(childToys2);
                    actuals.AddRange(pts);
                    var pointEntries = DataExtractionHelpers.ExtractPointFeatures(childToys2);
                    actuals.AddRange(pointEntries.Keys);
                    nominals.AddRange(pointEntries.Select(entry => entry.Value.GetNominalOrComputedNominal()).Where((nom) => nom != null));
                }

                var pairedCubby = residualsWithCubby.cubby;
                WeightToyLinearAngular weight = pairedCubby.GetSpecificSingleChild<WeightToyLinearAngular>();
                if (weight != null)
                {
                    weightDictionary.Add((IResiduals)residualsWithCubby.toy, weight);
                    WeightLinearAngularValue weightValue = weight.GetWeightValueOrDefault(align);
                    weightDict.Add((IResiduals)residualsWithCubby.toy, weightValue);
                }
                
                // Runs after the weight entry is added above, so the summary records this pair's
                // own weight, or the default of 1, 1, 1 when the cubby has none.
                AddSummaryIfMissing(residualsWithCubby, align);
            }

            // No residual contributors means nothing to fit, so no alignment is attempted.
            if (_residuals.Count < 1)
            {
                return (null, null, Strings.Insufficient_Data); // we can't align
            }

            // Verification also prepares snapshots; on failure the run stops before the coupler or
            // fitter is created.
            align.VerifyIntegrityAndInitializeSnapshots(building, nominals, actuals, out bool failedToVerify, out Dictionary<Instrument, NTransform> instTransForToys);
            
            if (failedToVerify) 
            {
                return (null, null, Strings.Failed_to_compute_alignment);
            }

            instCoupler = new InstrumentVariableCoupler(instruments);

            // The fitter receives this object as its residual computation trigger, together with
            // the single coupler as its variable source and the weight values.
            var fitter = new FitVariablesToResiduals(new List<IVariables>() { instCoupler }, _residuals, this);
            fitter.WeightDictionary = weightDict;

            // set initial guess
            double[] xVars = instCoupler.GetXVariables(new NScalingTransform());
            // Converting an identity transform to variables and writing them back puts the coupler
            // at zero delta before the first evaluation.
            instCoupler.SetFromXVariables(xVars);

            fitter.GetSystemSize(out int numVars, out int numRes);

            NScalingTransform inverseTranslation = null;

            // Solving needs at least one variable and one residual. Otherwise the solve block is
            // skipped, the summaries are still analysed, the situation ends as Unknown, and the
            // returned transform is null.
            bool doSolve = numVars >= 1 && numRes >= 1;

            if (doSolve)
            {
                // The residual RMS at zero delta is the baseline that any candidate in Guess must
                // beat.
                double[] residualsActual = new double[numRes];
                fitter.EvaluateSystem(residualsActual, false, cancelSource);
                double originalResidualRMS = residualsActual.RMS();

                if (fitter.ResidualContributorReturnedNullInLastEvaluation())
                {
                    // Report that fit is approximate because there is at least one nullable residual
                    align.State = AlignmentState.Approximate;
                }

                // consider different initial guesses for instrument transform (between RMS quality and identity).
                Guess(instCoupler, _residuals, fitter, originalResidualRMS);

                // Direct search (Hooke–Jeeves) is used only when the settings ask for it; a
                // missing settings object falls back to SystemSolver.
                SystemSolverBase solver;
                if (TypedSettings?.UseDirectSearch ?? false)
                {
                    solver = new SystemSolverHookeJeeves(fitter);
                }
                else
                {
                    solver = new SystemSolver(fitter);
                }
                bool success = solver.Solve(cancelSource);

                if (!success)
                {
                    // On failure every summary is marked invalid and the totals are dropped. An
                    // out-of-memory exception caught by the solver gets its own message, and the
                    // identity transform is returned.
                    ClearResults();
                    string message = solver.CaughtException is OutOfMemoryException ? Strings.Solver_failed_out_of_memory : Strings.Failed_to_compute_alignment;

                    LastConstraintSituation = ConstraintSituation.SolverFailed;
                    return (new NScalingTransform(), null, message);
                }

                int actualSystemSize = fitter.GetActualSystemSize();

                // Grades by the fitter's actual system size: 9 gives OverConstrained, 6 gives
                // ExactlyConstrained, and 4 gives UnderConstrained.
                LastConstraintSituation = actualSystemSize > 6 ? ConstraintSituation.OverConstrained 
                    : actualSystemSize == 6 ? ConstraintSituation.ExactlyConstrained 
                    : ConstraintSituation.UnderConstrained;

                // Only SystemSolver exposes a robustness factor. A value below
                // robustnessFactorTolerance turns an exactly or over-constrained result into
                // RedundancyDetected.
                if (solver is SystemSolver c)
                {
                    RelationshipFitRobustnessFactor = c.RobustnessFactor;
                    if (LastConstraintSituation != ConstraintSituation.UnderConstrained && c.RobustnessFactor < robustnessFactorTolerance)
                        LastConstraintSituation = ConstraintSituation.RedundancyDetected;
                }
                else
                {
                    RelationshipFitRobustnessFactor = 1;
                }
                // Copies the coupler's solved delta so that later changes to the coupler do not
                // alter the returned transform.
                inverseTranslation = instCoupler.DeltaTrans.MakeCopy();
            }

            List<double> totalLinearResults = new List<double>(), totalAngularResults = new List<double>();

            // Analysis of solved results performed here
            foreach (ResidualContributorSummary summary in RelationshipResults)
            {
                // Each summary starts valid and is marked invalid below only when it produced no
                // linear or angular values.
                summary.IsValid = true;
                IResiduals resid = (IResiduals)summary.ResidualCubbyToyPair.toy;

                double[] linearVals;
                double[] angularVals = null;
                double angvalue = double.NaN;

                // Contributors that can split their errors give linear values, angular values and
                // a scalar angular value. Other contributors give weighted linear residuals only.
                if ((resid as IResidualsLinearAndAngular)?.GetLinearAndAngularErrors() is Tuple<double[], double[], double> splitResults)
                {
                    linearVals = splitResults.Item1;
                    angularVals = splitResults.Item2;
                    angvalue = splitResults.Item3;
                }
                else
                    linearVals = resid?.GetEResiduals(summary.WeightUsed);

                // When a split was available, the angular array is replaced by a one-element array
                // holding the scalar. For example, a split of ([…], [0.2, 0.4], 0.3) records
                // angular results of [0.3].
                if (angularVals != null)
                    angularVals = new double[] { angvalue };

                if (linearVals != null)
                {
                    summary.SummaryResultsLinear = new FitResults(linearVals);
                    // The per-contributor result is always stored, but its values enter the total
                    // only when both the overall and the linear weight are nonzero.
                    if (summary.WeightUsed.OverallWeight != 0 && summary.WeightUsed.LinearWeight != 0)
                        totalLinearResults.AddRange(linearVals);
                }
                
                if( angularVals != null )
                {
                    summary.SummaryResultsAngular = new FitResults( angularVals );
                    // Same rule as the linear total, using the angular weight.
                    if (summary.WeightUsed.OverallWeight != 0 && summary.WeightUsed.AngularWeight != 0)
                        totalAngularResults.AddRange(angularVals);
                }

                // Example: null linear values and no split leave a total count of 0, so the
                // summary is marked invalid.
                if ((linearVals?.Length ?? 0) + (angularVals?.Length ?? 0) < 1)
                {
                    summary.IsValid = false;
                }
            }

            // An empty total yields null rather than a FitResults built from no values.
            RelationshipLinearResults = totalLinearResults.Count < 1 ? null : new FitResults(totalLinearResults);
            RelationshipAngularResults = totalAngularResults.Count < 1 ? null : new FitResults(totalAngularResults);

            // Clears the Unknown set by PrepareResults again for runs that did not solve, since a
            // run that did not solve produces no constraint grade.
            if (!doSolve)
            {
                LastConstraintSituation = ConstraintSituation.Unknown;
            }

            // After solving, each contributor is moved by the transform that the ! operator gives
            // for the solved delta, applied once per contributor in _residuals.
            if (inverseTranslation != null)
            {
                var netInverseTrans = !inverseTranslation;

                foreach (IResiduals resid in _residuals)
                {
                    resid.TransformResidualContributor(netInverseTrans);
                }
            }

            return (inverseTranslation, null, null);
        }
        
        /// <summary>
        /// Marks every summary invalid and drops the totals and the robustness factor. The caller
        /// sets LastConstraintSituation separately.
        /// </summary>
        private void ClearResults()
        {
            if (RelationshipResults != null)
            {
                foreach (ResidualContributorSummary result in RelationshipResults)
                {
                    result.IsValid = false;
                }
            }
            RelationshipLinearResults = null;
            RelationshipAngularResults = null;
            RelationshipFitRobustnessFactor = 0;
        }        
        
        /// <summary>
        /// Reads cubby/toy pairs from the bucket made in MakeInputContainers; the caller then casts
        /// each toy to IResiduals.
        /// </summary>
        private HashSet<CubbyToyPair> GetResidualsWithCubbies(Alignment align)
        {
            var childToy = align.GetPrescribedChildsToy(PrescribedChild.BucketOfResidualsWithCubbies);
            return childToy.GetSpecificChildToysAndDrillContainersForCubbyToyPairs<IResiduals>();
        }

        /// <summary>
        /// Moves every contributor by the instrument delta the coupler reports since its last
        /// position. Because each call applies only that increment, the contributors follow the
        /// coupler's current variables.
        /// </summary>
        public void ComputeResiduals(bool finalEvaluation = false, System.Threading.CancellationToken cancelSource = default)
        {
            NScalingTransform addToResult = instCoupler.GetInstrumentDeltaTransInWorldFromLastPosition();
            foreach (var resid in _residuals)
            {
                resid.TransformResidualContributor(addToResult);
            }
        }

        /// <summary>
        /// Tries candidate start transforms and leaves the coupler at the one with the lowest
        /// residual RMS, or at identity if none beats the baseline. Direction-and-origin candidates
        /// are tried before point-fit candidates. breakOut records whether the last candidate
        /// evaluated was the best so far. For example, with a baseline of 3 and candidates scoring
        /// 5, 2 and 4, the coupler ends at the third candidate, so the 2 candidate is evaluated
        /// again. With no candidates, the coupler is not touched.
        /// </summary>
        private bool Guess(InstrumentVariableCoupler instrumentsCoupler, IList<IResiduals> features, FitVariablesToResiduals Fitter, double rms)
        {
            List<FeatureGuessSet> contents = InventoryGuessableFeatureComponents(features);

            var guessesDirIncluded = GuessUsingDirectionsAndOrigin(contents);

            List<NTransform> allAttempts = new List<NTransform>(guessesDirIncluded);
            allAttempts.AddRange(GuessUsingOrigins(contents));

            if (allAttempts.Count < 1)
                return false;

            Tuple<NTransform, double> guess = new Tuple<NTransform, double>(new NTransform(), rms);
            bool breakOut = true;
            foreach (NTransform tempTrans in allAttempts)
            {
                double attemptResult = EvaluateGuess(tempTrans, instrumentsCoupler, Fitter);
                if (attemptResult < guess.Item2)
                {
                    guess = new Tuple<NTransform, double>(tempTrans, attemptResult);
                    breakOut = true;
                }
                else
                    breakOut = false;
            }

            if (!breakOut)
                EvaluateGuess(guess.Item1, instrumentsCoupler, Fitter);

            return !guess.Item1.IsIdentity();
        }

        /// <summary>
        /// Has a side effect: the coupler is left set to the evaluated transform, which Guess
        /// relies on to keep the winning candidate.
        /// </summary>
        static double EvaluateGuess(NTransform guessDelta, InstrumentVariableCoupler instrumentsCoupler, FitVariablesToResiduals Fitter)
        {
            double[] initVars = instrumentsCoupler.GetXVariables(guessDelta.ToScalingTransform());
            instrumentsCoupler.SetFromXVariables(initVars);

            Fitter.GetSystemSize(out int numVariables, out int numResiduals);

            double[] initialResiduals = new double[numResiduals];
            Fitter.EvaluateSystem(initialResiduals, false, default);

            return initialResiduals.RMS();
        }

        /// <summary>
        /// Builds a frame from the two best nominal directions placed at the nominal origin, and a
        /// matching frame from the actual directions at the actual origin. Each candidate is
        /// transNom * (!transAct). Only nominal directions are reversed in the loops: two signed
        /// directions give 1 candidate, and two unsigned ones give 4.
        /// </summary>
        private List<NTransform> GuessUsingDirectionsAndOrigin(IList<FeatureGuessSet> sets)
        {
            List<NTransform> retList = new List<NTransform> ();

            var bestDirsTuple = Find2DirectionsWithBestApex(sets);

            if (bestDirsTuple == null)
                return retList;

            var originTuple = FindBestOrigin(sets);

            if (originTuple == null)
                return retList;

            for (int backwards1 = 0; backwards1 < 2; backwards1++)
            {
                NVector3 direction1 = bestDirsTuple.Item1.nominal.direction;
                NVector3 direction2 = bestDirsTuple.Item1.actual.direction;
                if (backwards1 == 1)
                    direction1 = direction1.Reverse();
                for (int backwards2 = 0; backwards2 < 2; backwards2++)
                {
                    NVector3 secondaryNom = bestDirsTuple.Item2.nominal.direction;
                    NVector3 secondaryAct = bestDirsTuple.Item2.actual.direction;
                    if (backwards2 == 1)
                        secondaryNom = secondaryNom.Reverse();
                    NTransform transNom = new NTransform(), transAct;
                    transNom.SetRotationXAxisYAxis(direction1, secondaryNom);
                    NVector3 addTrans = originTuple.Item1;
                    transNom.SetTranslation(ref addTrans);
                    transAct = new NTransform();
                    transAct.SetRotationXAxisYAxis(direction2, secondaryAct);
                    addTrans = originTuple.Item2;
                    transAct.SetTranslation(ref addTrans);

                    var combTrans = transNom * (!transAct);
                    retList.Add(combTrans);

                    // A direction that is signed on both sides (planes) is not tried reversed, so
                    // the inner loop stops after its first pass.
                    if (bestDirsTuple.Item2.nominal.HasSignedDirection() && bestDirsTuple.Item2.actual.HasSignedDirection())
                        break;
                }
                if (bestDirsTuple.Item1.nominal.HasSignedDirection() && bestDirsTuple.Item1.actual.HasSignedDirection())
                    break;
            }

            return retList;
        }

        /// <summary>
        /// Produces up to two candidates from point-to-point fits with scale held fixed: first from
        /// reducible points, then from positions. Each needs at least 3 matched pairs, and a
        /// candidate is added only when RunFit succeeds.
        /// </summary>
        private List<NTransform> GuessUsingOrigins (IList<FeatureGuessSet> sets)
        {
            List<NTransform> retList = new List<NTransform>();

            // should use points from origin connectible objects first

            BestFitPointsToPoints fitPoint = new BestFitPointsToPoints();
            fitPoint.varyScale = false;
            foreach (FeatureGuessSet originFitSet in sets)
            {
                if (originFitSet.nominal.HasReduciblePoint() && originFitSet.actual.HasReduciblePoint())
                {
                    BestFitPoint next = new BestFitPoint(originFitSet.nominal.reduciblePoint, originFitSet.actual.reduciblePoint);
                    fitPoint.points.Add(next);
                }
            }

            if (fitPoint.points.Count >= 3)
            {
                fitPoint.Guess();
                if (fitPoint.RunFit())
                    retList.Add(fitPoint.trans.ToNonScalingTransform());
            }

            // then should use points from all objects
            BestFitPointsToPoints fitPoints = new BestFitPointsToPoints();
            fitPoints.varyScale = false;
            foreach (FeatureGuessSet originFitSet in sets)
            {
                if (originFitSet.nominal.HasPosition() && originFitSet.actual.HasPosition())
                {
                    BestFitPoint next = new BestFitPoint(originFitSet.nominal.position, originFitSet.actual.position);
                    fitPoints.points.Add(next);
                }
            }

            if (fitPoints.points.Count >= 3)
            {
                fitPoints.Guess();
                if (fitPoints.RunFit())
                    retList.Add(fitPoints.trans.ToNonScalingTransform());
            }

            return retList;
        }

        /// <summary>
        /// Stores what one toy can offer for guessing. Each value stays Invalid until Set finds the
        /// matching interface, and the Has methods test that validity.
        /// </summary>
        public class FeatureGuessDerivatives
        {
            public bool directionHasMeaningfulSign = false;

            public NVector3 reduciblePoint = NVector3.Invalid;
            public NVector3 direction = NVector3.Invalid;
            public NVector3 position = NVector3.Invalid;
            public Ray ray = default;
            public PhysicalToy createdFrom = default;

            /// <summary>
            /// Lines and planes get no position. Only planes get a direction whose sign counts.
            /// </summary>
            public void Set(PhysicalToy obj)
            {
                if (obj is IPointReducible pr)
                {
                    reduciblePoint = pr.GetReduciblePoint();
                }
                if (obj is IDirection dir)
                {
                    direction = dir.GetDirection();
                }
                if(obj is IRay ray_)
                {
                    ray = ray_.GetRay();
                }
                if (obj is LineToy || obj is PlaneToy)
                {
                    position = NVector3.Invalid;
                }
                else
                {
                    position = obj.GetPosition();
                }
                if (obj is PlaneToy)
                {
                    directionHasMeaningfulSign = true;
                }
                else
                {
                    directionHasMeaningfulSign = false;
                }
                createdFrom = obj;
            }

            public bool HasDirection()
            {
                return direction.IsValid();
            }

            public bool HasSignedDirection()
            {
                return directionHasMeaningfulSign && HasDirection();
            }

            public bool HasReduciblePoint()
            {
                return reduciblePoint.IsValid();
            }

            public bool HasPosition()
            {
                return position.IsValid();
            }
        }
        
        public class FeatureGuessSet
        {
            public FeatureGuessDerivatives nominal = new FeatureGuessDerivatives(), actual = new FeatureGuessDerivatives();
        }

        /// <summary>
        /// Over all pairs i&lt;j whose nominal and actual directions are valid, picks the pair
        /// whose nominal directions are closest to perpendicular. The start value of 360 lets any
        /// valid pair win, and the strict &lt; keeps the first of equal pairs. For example, nominal
        /// angles of 80° and 90° give defects of 10 and 0, so the second pair is chosen. Returns
        /// null with fewer than two usable sets.
        /// </summary>
        private Tuple<FeatureGuessSet, FeatureGuessSet, double> Find2DirectionsWithBestApex(IList<FeatureGuessSet> sets)
        {
            Tuple<FeatureGuessSet, FeatureGuessSet, double> bestWeight = new Tuple<FeatureGuessSet, FeatureGuessSet, double>(null, null, 360);
            for (int i = 0; i < sets.Count - 1; i++)
            {
                var side1 = sets[i];
                if (side1.nominal.direction.IsValid() && side1.actual.direction.IsValid())
                    for (int j = i + 1; j < sets.Count; j++)
                    {
                        var side2 = sets[j];
                        if (side2.nominal.direction.IsValid() && side2.actual.direction.IsValid())
                        {
                            double defectFromOrtho = AngleBeyondOrthonormality(side1.nominal.direction, side2.nominal.direction);

                            if (defectFromOrtho < bestWeight.Item3)
                            {
                                bestWeight = new Tuple<FeatureGuessSet, FeatureGuessSet, double>(side1, side2, defectFromOrtho);
                            }
                        }
                    }
            }
            if (bestWeight.Item1 != null && bestWeight.Item2 != null)
                return bestWeight;
            return null;
        }

        /// <summary>
        /// Preference order: the first set with reducible points on both sides, then the
        /// intersection of the first three plane sets, then the average of all matched positions.
        /// Returns null when none applies. The non-short-circuit &amp; runs both plane
        /// intersections before testing the result, and both must succeed.
        /// </summary>
        private Tuple<NVector3, NVector3> FindBestOrigin(IList<FeatureGuessSet> sets)
        {
            foreach (FeatureGuessSet set in sets)
                if (set.nominal.HasReduciblePoint() && set.actual.HasReduciblePoint())
                {
                    return new Tuple<NVector3, NVector3>(set.nominal.reduciblePoint, set.actual.reduciblePoint);
                }
            var planes = sets.Where(fgs => fgs.nominal.createdFrom is PlaneToy && fgs.actual.createdFrom is PlaneToy).ToList();
            if (planes.Count >= 3)
            {
                if (PointFactory.TryToMakePoint(((PlaneToy)planes[0].nominal.createdFrom).BoundedPlaneGeom,
                    ((PlaneToy)planes[1].nominal.createdFrom).BoundedPlaneGeom,
                    ((PlaneToy)planes[2].nominal.createdFrom).BoundedPlaneGeom,
                    out NVector3 p0Nom, out string mess)
                    &
                    PointFactory.TryToMakePoint(((PlaneToy)planes[0].actual.createdFrom).BoundedPlaneGeom,
                    ((PlaneToy)planes[1].actual.createdFrom).BoundedPlaneGeom,
                    ((PlaneToy)planes[2].actual.createdFrom).BoundedPlaneGeom,
                    out NVector3 p0Act, out mess))
                    return new Tuple<NVector3, NVector3>(p0Nom, p0Act);
            }

            List<NVector3> nomPositions = new List<NVector3>();
            List<NVector3> actPositions = new List<NVector3>();
            foreach (FeatureGuessSet set in sets)
                if (set.nominal.HasPosition() && set.actual.HasPosition())
                {
                    nomPositions.Add(set.nominal.position);
                    actPositions.Add(set.actual.position);
                }

            if (nomPositions.Count < 1)
                return null;

            NVector3 avgPos = nomPositions.Avg();
            NVector3 avgAct = actPositions.Avg();
            return new Tuple<NVector3, NVector3>(avgPos, avgAct);
        }

        /// <summary>
        /// An unsigned angle of 60 gives 30, and 90 gives 0.
        /// </summary>
        private static double AngleBeyondOrthonormality (NVector3 v1, NVector3 v2)
        {
            return Math.Abs(v1.AngleBetweenIgnoreSign(ref v2) - 90);
        }

        /// <summary>
        /// Only constructions whose nominal and actual toys are both non-null and Valid give guess
        /// sets; comparison toys contribute nothing to Guess.
        /// </summary>
        static private List<FeatureGuessSet> InventoryGuessableFeatureComponents(IList<IResiduals> features)
        {
            List<FeatureGuessSet> returnList = new List<FeatureGuessSet>();
            foreach (IResiduals resid in features)
            {
                FeatureGuessSet contents = new FeatureGuessSet();
                if (resid is Construction construction)
                {
                    PhysicalToy nomcomp = construction.GetNominalOrComputedNominal();
                    PhysicalToy actual = construction.GetActualPhysicalToy();

                    if (nomcomp != null && actual != null && nomcomp.Valid && actual.Valid)
                    {
                        contents.nominal.Set(nomcomp);
                        contents.actual.Set(actual);
                        returnList.Add(contents);
                    }
                }

            }
            return returnList;
        }

        /// <summary>
        /// Works before weightDictionary exists and for contributors without a weight toy; in both
        /// cases it falls back to a new weight of 1, 1, 1.
        /// </summary>
        private WeightToyLinearAngular GetWeight(Alignment align, IResiduals resid)
        {
            WeightToyLinearAngular weightGeneric = null;
            weightDictionary?.TryGetValue(resid, out weightGeneric);
            return weightGeneric ?? new WeightToyLinearAngular(align, 1, 1, 1);
        }

        #endregion Do solve
    }
}
