/*
 * Abstract base for least-squares fits of a geometry to a list of FitPoint records. Subclasses
 * supply the equation system through the ISolveable members and convert between solver parameters
 * and a GeometryBase. RunFit hands this object to a SystemSolver. After a successful solve it can
 * flip the inside/outside assumption, using the points' probing and approach directions, and solve
 * again. It then validates the geometry and builds ErrorStatistics from each point's error field.
 * Outlier removal drops points whose absolute error is above a multiple of the error standard
 * deviation and runs the fit again. The public points list is the state that every helper reads.
 */
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using GARSALIA.Optimization;

namespace GARSALIA.Fitting.Geometry;

public abstract class GeometryFit : ISolveable
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("GeometryFit");
    #region ISolveable  --  Required by base-class

    /// <summary>
    /// Given the set of X variables, evaluate the system
    /// </summary>
    /// <param name="rhsResult"></param>
    public abstract void EvaluateSystem(double[] rhsResult, bool finalEvaluation = false, CancellationToken cancelToken = default);
    public abstract void GetPerturbationValues(double[] dx);

    /// <summary>
    /// GetRequiredPointCount also uses variablesX as the minimum number of points needed before a
    /// fit is attempted.
    /// </summary>
    public abstract void GetSystemSize(out int variablesX, out int numberOfEquations);
    public abstract void GetXFromObject(double[] x);
    public abstract void SetObjectFromX(double[] x);

    #endregion
    #region Probe direction

    /// <summary>
    /// Only points with a valid probing direction contribute; points without one are skipped, not
    /// counted as zero vectors.
    /// </summary>
    private List<NVector3> GetProbingDirections() => points.Where(fitPoint => fitPoint.probingDir.IsValid())
                                                           .Select(fitPoint => fitPoint.probingDir)
                                                           .ToList();

    protected NVector3 GetAverageProbingDirection()
    {
        var dirs = GetProbingDirections();
        // The result is the direction of the summed vectors. For example, (0,0,1) and (0,1,0)
        // average to (0,0.5,0.5), which normalises to about (0,0.707,0.707).
        if (dirs.Count >= 1)
            return dirs.Avg().Normalize();

        return NVector3.Invalid;
    }

    private List<NVector3> GetInstrumentDirections() => points.Where(fitPoint => fitPoint.instrumentDir.IsValid())
                                                              .Select(fitPoint => fitPoint.instrumentDir)
                                                              .ToList();

    protected NVector3 GetAverageInstrumentDirection()
    {
        var dirs = GetInstrumentDirections();
        if (dirs.Count >= 1)
            return dirs.Avg().Normalize();

        return NVector3.Invalid;
    }

    protected NVector3 GetFirstApproachDirection()
    {
        // Uses only the first point's approach direction; an empty list yields NVector3.Invalid.
        return points.FirstOrDefault()?.approachDir ?? NVector3.Invalid;
    }

    /// <summary>
    /// Prefers the averaged probing direction and falls back to the first point's approach
    /// direction only when no point has a valid probing direction.
    /// </summary>
    public NVector3 GetAverageProbingDirectionOrApproachDirection()
    {
        var probeDir = GetAverageProbingDirection();
        if (probeDir.IsValid())
            return probeDir;

        return GetFirstApproachDirection();
    }
    #endregion // Probe direction
    #region Offset

    /// <summary>
    /// If all the cloud points have the same offset, it's
    /// returned, else null
    /// </summary>
    public (double? offset, double? offsetRadial) GetUniqueOffsets()
    {
        // An empty list gives no offsets, and a single point trivially agrees with itself.
        if (points.Count < 1)
            return (null, null);

        if (points.Count == 1)
            return (points[0].offset, points[0].offsetRadial);

        // Each offset is tracked on its own, and once a mismatch nulls one it stays null. For
        // example, offsets 1,1,2 end as null while radial offsets 0,0,0 end as 0. The comparison
        // is exact double equality.
        double? offset = points[0].offset;
        double? offsetRadial = points[0].offsetRadial;

        for (int i = 1; i < points.Count; i++)
        {
            var fp = points[i];
            if (offset.HasValue && offset.Value != fp.offset)
                offset = null;

            if (offsetRadial.HasValue && offsetRadial.Value != fp.offsetRadial)
                offsetRadial = null;

            // Stops early once both offsets have disagreed, since neither can recover.
            if (!offset.HasValue && !offsetRadial.HasValue)
                break;
        }
        return (offset, offsetRadial);
    }
    #endregion // Offset
    #region Probe comp

    public bool IgnoreOffset { get; set; }

    #endregion // Probe comp
    #region Outliers

    /// <summary>
    /// Returns true without refitting when nothing was removed, including when sigmaLevel is 0.
    /// Otherwise it records the removed count and returns the RunFit result; ComputeStatistics
    /// carries that count into the rebuilt statistics.
    /// </summary>
    public bool RemoveOutliersFromFitAndUpdateStatistics(double sigmaLevel)
    {
        int removedCount = RemoveOutliers(sigmaLevel);
        if (removedCount > 0)
        {
            ErrorStatistics.SetOutlierCount(removedCount);
            logger.Debug($"{GetType().Name} - rejected {removedCount}");
            return RunFit();
        }
        return true;
    }

    /// <summary>
    /// Sort of brute force, easy to implement
    /// </summary>
    /// <param name="sigmaLevel"></param>
    private int RemoveOutliers(double sigmaLevel)
    {
        // A zero sigma level disables outlier removal.
        if (sigmaLevel == 0)
            return 0;

        // The errors are copied before any removal, so errors[i] refers to the points as they
        // stood when the loop began.
        var errors = points.Select(pt => pt.error)
                           .ToArray();
        // The threshold is the standard deviation of the signed errors times sigmaLevel, and it is
        // compared with the absolute error, not the distance from the mean. For example, SD 0.02
        // and sigma 3 give 0.06, so a point with error -0.07 is removed.
        double threshold = errors.StandardDeviation() * sigmaLevel;

        int outliers = 0;
        // Modified one-pass loop to remove punches with errors above the threshold
        for (var i = points.Count - 1; i >= 0; i--)
        {
            if (Math.Abs(errors[i]) > threshold)
            {
                points.FastRemove(i, points.Count - 1);
                outliers++;
            }
        }
        return outliers;
    }
    #endregion // Outliers
    #region Statistics

    protected void ComputeStatistics()
    {
        // Captures the outlier count before the statistics object is replaced so it survives the
        // recomputation; it is null when no statistics exist yet.
        int? outliersRemovedCount = ErrorStatistics?.Outliers;

        var errors = points.Select(pt => pt.error).ToList();
        ErrorStatistics = new ErrorStatistics(errors);

        // preserve for return
        if (outliersRemovedCount is {} olc && olc > 0)
            ErrorStatistics.SetOutlierCount(outliersRemovedCount.Value);

        // GetFitResults returns statistics only when this flag and FitSuccessful are both true.
        StatisticsValid = true;
    }
    #endregion // Statistics
    #region Fitting

    protected double PerturbLength { get; private set; }
    protected double PerturbAngle { get; private set; }
    public ErrorStatistics ErrorStatistics { get; private set; }

    public bool FitSuccessful { get; protected set; }

    public bool StatisticsValid { get; set; }

    public bool SetMeasuredOutsideAutomatically { get; set; }
    public bool MeasuredOutside { get; set; }

    public bool? InwardPositiveNormalOverride { get; set; }

    /// <summary>
    /// Returns true when the override equals MeasuredOutside, for example when both are true. A
    /// null override never equals a bool, so no override gives false.
    /// </summary>
    protected bool ProbeCompDirectionDiffersFromInwardPositiveOverride()
    {
        bool? normalOverride = InwardPositiveNormalOverride;
        bool powerUserWantsOutward = MeasuredOutside; // This has already been set by DetermineIfMO
        bool flipInsideOutsideAssumption = normalOverride == powerUserWantsOutward; // swap value

        return flipInsideOutsideAssumption;
    }

    protected bool EnableDebugTraces { get; set; }

    /// <summary>
    /// The solver settings on this and the next lines are copied into each new SystemSolver by
    /// SetSolverParameters. RobustnessFactor is overwritten from the solver after the first
    /// successful solve in RunFit.
    /// </summary>
    private double RobustnessFactor { get; set; } = 1.0;
    private double SolverTolerance { get; set; } = 1e-07;
    private int SolverMaxIterations { get; set; } = 5000;
    private double SolverSingularValueRatioTolerance { get; set; } = 1e-06;
    private double SolverVariableStagnationMultiplier { get; set; } = 1e-3;

    /// <summary>
    /// Stays invalid until ComputeDataCentroidIfNeeded sets it to the mean point. Nothing in this
    /// class recomputes it afterwards, so later changes to points do not move it.
    /// </summary>
    protected NVector3 DataCentroid = NVector3.Invalid;

    /// <summary>
    /// Public so callers can fill the fit directly; every fit, statistic and direction helper reads
    /// this list.
    /// </summary>
    public List<FitPoint> points = new();

    /// <summary>
    /// By default the fit assumes measurement from outside and may revise that automatically after
    /// solving.
    /// </summary>
    protected GeometryFit()
    {
        PerturbLength = 0.0001;
        PerturbAngle = 0.0001;
        FitSuccessful = false;
        MeasuredOutside = true;
        IgnoreOffset = false;
        StatisticsValid = false;
        SetMeasuredOutsideAutomatically = true;
    }
    /// <summary>
    /// ToList makes a new list but shares the same FitPoint objects, so writing a point's error or
    /// other fields affects both fits.
    /// </summary>
    protected virtual void MatchOtherFit(GeometryFit other)
    {
        points = other.points.ToList();

        PerturbLength = other.PerturbLength;
        PerturbAngle = other.PerturbAngle;
        // Stays null if the other fit has no statistics yet.
        ErrorStatistics = other.ErrorStatistics.MakeCopy();
        FitSuccessful = other.FitSuccessful;
        StatisticsValid = other.StatisticsValid;
        RobustnessFactor = other.RobustnessFactor;
        SetMeasuredOutsideAutomatically = other.SetMeasuredOutsideAutomatically;
        MeasuredOutside = other.MeasuredOutside;
        IgnoreOffset = other.IgnoreOffset;
        InwardPositiveNormalOverride = other.InwardPositiveNormalOverride;
        SolverTolerance = other.SolverTolerance;
        SolverMaxIterations = other.SolverMaxIterations;
        SolverSingularValueRatioTolerance = other.SolverSingularValueRatioTolerance;
        SolverVariableStagnationMultiplier = other.SolverVariableStagnationMultiplier;
        EnableDebugTraces = other.EnableDebugTraces;
        DataCentroid = other.DataCentroid;
    }
    /// <summary>
    /// Returns null unless the fit succeeded and statistics have been computed.
    /// </summary>
    public ErrorStatistics GetFitResults()
    {
        if (!FitSuccessful || !StatisticsValid)
            return null;

        return ErrorStatistics;
    }

    public virtual double? GetCoverageFactor()
    {
        return null;
    }
    public IEnumerable<double> GetErrors() => points.Select(fitPoint => fitPoint.error);

    public IEnumerable<NVector3> GetPoints() => points.Select(fitPoint => fitPoint.pt);

    /// <summary>
    /// Picks the fit class matching the runtime geometry type and returns null for any other type.
    /// The first matching case wins, so the order matters if any of these types derive from one
    /// another.
    /// </summary>
    public static GeometryFit MakeProperFitType(GeometryBase geom)
    {
        return geom switch
        {
            Circle     => new CircleFit(),
            Plane      => new PlaneFit(),
            Line       => new LineFit(),
            Sphere     => new SphereFit(),
            Cylinder   => new CylinderFit(),
            Slot       => new SlotFit(),
            Ellipse    => new EllipseFit(),
            Cone       => new ConeFit(),
            Torus      => new TorusFit(),
            Paraboloid => new ParaboloidFit(),
            _          => null
        };
    }

    private void SetSolverParameters(SystemSolver solver)
    {
        solver.Tolerance = SolverTolerance;
        solver.SingularValueRatioTolerance = SolverSingularValueRatioTolerance;
        solver.MaxIterations = SolverMaxIterations;
        solver.VariableStagnationMultiplier = SolverVariableStagnationMultiplier;
    }

    protected void ComputeDataCentroidIfNeeded()
    {
        // Runs only when the centroid is unset and points exist; an empty list leaves it invalid.
        if (!DataCentroid.IsValid() && points.Any())
            DataCentroid = GetPoints().ToList().Avg();
    }

    /// <summary>
    /// FitSuccessful is reset first, so returning early for too few points leaves the fit marked
    /// unsuccessful.
    /// </summary>
    public virtual bool RunFit(CancellationToken cancelTokenIn = default)
    {
        ComputeDataCentroidIfNeeded();

        FitSuccessful = false;

        // For example, if GetSystemSize reports 4 variables, a list of 3 points fails here without
        // solving.
        if (points.Count < GetRequiredPointCount())
            return false;

        var solver = new SystemSolver(this)
        {
            EnableDebugTraces = EnableDebugTraces
        };
        SetSolverParameters(solver);

        // The solver drives this object through the ISolveable members: GetXFromObject,
        // EvaluateSystem, SetObjectFromX and the others.
        FitSuccessful = solver.Solve(cancelTokenIn);

        if (!FitSuccessful)
            return FitSuccessful;

        RobustnessFactor = solver.RobustnessFactor;
        if (SetMeasuredOutsideAutomatically)
        {
            // Only a definite detected state that differs from the current one triggers a flip.
            // The subclass adjusts its parameters in FlipMeasuredOutside before the system is
            // solved again. An undecided (null) result leaves the state unchanged.
            if (DetermineIfMeasuredOutside() is { } mos && mos != MeasuredOutside)
            {
                FlipMeasuredOutside(MeasuredOutside, mos);
                MeasuredOutside = mos;
                FitSuccessful = solver.Solve(cancelTokenIn);
            }
            // If the geometry is still invalid, the state is flipped once more and solved again,
            // whatever the previous solve returned. RobustnessFactor is not refreshed after these
            // extra solves.
            if (!ValidateGeometry())
            {
                logger.Warn("Trying a circle flip inside outside flip because we have invalid geometry");
                FlipMeasuredOutside(MeasuredOutside, !MeasuredOutside);
                MeasuredOutside = !MeasuredOutside;
                FitSuccessful = solver.Solve(cancelTokenIn);
            }
        }
        // Statistics are built only when the last solve succeeded and the geometry passes
        // validation.
        if (FitSuccessful)
        {
            // Validation failure returns false and marks the fit unsuccessful.
            if (!ValidateGeometry())
                return FitSuccessful = false;

            ComputeStatistics();
        }
        return FitSuccessful;
    }

    /// <summary>
    /// Runs the same synchronous RunFit on a thread-pool thread against this same object and its
    /// points list.
    /// </summary>
    public Task<bool> RunFitAsync(CancellationToken cancelTokenIn = default) => Task.Run(() => RunFit(cancelTokenIn));

    /// <summary>
    /// Split out for multi-threaded implementations so that the
    /// GUI isn't occluded/blocked for minutes at a time
    /// </summary>
    /// <param name="cancelToken"></param>
    /// <returns></returns>
    public bool EvaluateWithoutSolving(CancellationToken cancelToken)
    {
        // Only the equation count is needed, to size the residual buffer passed to EvaluateSystem.
        GetSystemSize(out _, out int ySize);
        var y = new double[ySize];

        try
        {
            // Cancellation returns false and leaves the statistics untouched; any other exception
            // propagates to the caller.
            EvaluateSystem(y, false, cancelToken);
        }
        catch (OperationCanceledException)
        {
            return false;
        }
        // Statistics are rebuilt from whatever errors the evaluation left and marked valid.
        // GetFitResults still returns null unless FitSuccessful is also true.
        ComputeStatistics();
        return true;
    }

    public GeometryBase GetGeometryFromParams()
    {
        GetGeometryFromParams(out GeometryBase res);
        return res;
    }

    /// <summary>
    /// The base Guess returns false, so this fails unless a subclass overrides Guess.
    /// </summary>
    public virtual bool GuessAndRunFit(CancellationToken cancelTokenIn = default)
    {
        if (!Guess(cancelTokenIn))
            return false;

        if (!RunFit(cancelTokenIn))
            return false;

        return true;
    }

    public virtual bool Guess(CancellationToken cancelTokenIn = default) => false;

    protected abstract GeometryBase MakeProperGeometryType();
    public abstract void SetParamsFromGeometry(GeometryBase geomIn);
    protected abstract void GetGeometryFromParams(out GeometryBase geomOut);

    /// <summary>
    /// By default the minimum point count equals the number of unknowns reported by GetSystemSize.
    /// </summary>
    public virtual int GetRequiredPointCount()
    {
        GetSystemSize(out int result, out _);
        return result;
    }

    /// <summary>
    /// Uses the same detection as RunFit but does not solve again; returns true only when the state
    /// was flipped.
    /// </summary>
    protected bool AutoSetMeasuredOutsideIfNeeded()
    {
        if (!SetMeasuredOutsideAutomatically)
            return false;

        if (DetermineIfMeasuredOutside() is { } mo && mo != MeasuredOutside)
        {
            FlipMeasuredOutside(MeasuredOutside, mo);
            MeasuredOutside = mo;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each probing direction votes with its IsDirectionInward value, and the existing comment
    /// gives -1 as in and +1 as out. The probing votes are averaged and the first point's approach
    /// vote is added. A positive sum means outside, a negative sum means inside, and zero is
    /// undecided. For example, probing values -1,-1,+1 average to -1/3; adding an approach value of
    /// +1 gives 2/3, so the result is true.
    /// </summary>
    private bool? DetermineIfMeasuredOutside()
    {
        if (points.Count < GetRequiredPointCount())
            return null;

        // Probes with a default point and +Z to check whether the subclass answers at all; the
        // base override returns null, which disables auto-detection.
        if (IsDirectionInward(default, new NVector3(0, 0, 1)) == null)
            return null;

        // Sum up the inward/out probing dirs -- stand-alone
        int numPointsInIsOut = 0;
        double probingDirSum = 0;
        foreach (var fitPoint in points)
        {
            // Only points with a valid probing direction and a non-null answer are counted.
            if (fitPoint.probingDir.IsValid() && IsDirectionInward(fitPoint.pt, fitPoint.probingDir) is { } inwardProbingness)
            {
                numPointsInIsOut++;
                probingDirSum += inwardProbingness; // -1 in, +1 out
            }
        }
        // Averaging gives all probing points together the same weight as the single approach vote
        // when the values lie between -1 and +1.
        if (numPointsInIsOut > 0)
            probingDirSum /= numPointsInIsOut;

        // Sum up the inward/out approach directions
        double centroidOut = 0;
        var firstFitPoint = points.First();
        if (firstFitPoint.approachDir.IsValid() && IsDirectionInward(firstFitPoint.pt, firstFitPoint.approachDir) is { } inwardness)
            centroidOut = inwardness;

        double sum = probingDirSum + centroidOut;
        if (sum > 0)
        {
            return true;
        }
        if (sum < 0)
            return false;

        return null;
    }

    /// <summary>
    /// The base class cannot classify directions; subclasses that support inside/outside detection
    /// override this.
    /// </summary>
    protected virtual double? IsDirectionInward(NVector3 point, NVector3 probingDirection)
    {
        return null;
    }

    /// <summary>
    /// Does nothing in the base class; subclasses adjust their parameters when the measured-outside
    /// state changes.
    /// </summary>
    protected virtual void FlipMeasuredOutside(bool fromMOState, bool toMOState) {}

    /// <summary>
    /// The base class accepts any geometry, so the validation-driven flip and rejection in RunFit
    /// never trigger for it.
    /// </summary>
    protected virtual bool ValidateGeometry() => true;
    #endregion // Fitting
    #region Concensus offset

    /// <summary>
    /// Convenience method to return a set offset, including null, when all given points are coincident,
    /// or null if all points are not coincident
    /// </summary>
    /// <returns></returns>
    protected double? GetOffsetConcensus()
    {
        // Distinct uses exact double equality. An empty point list yields zero distinct values and
        // so returns null, and any disagreement also returns null.
        var threeDDistinctOffsets = points.Select(fitPoint => fitPoint.offset)
                                          .Distinct()
                                          .ToList();

        if (threeDDistinctOffsets.Count != 1)
            return null;

        return threeDDistinctOffsets.FirstOrDefault();
    }

    /// <summary>
    /// Convenience method to return a set offset, including null, when all given points are coincident,
    /// or null if all points are not coincident
    /// </summary>
    /// <returns></returns>
    protected double? GetOffsetRadialConcensus()
    {
        // Works the same way as GetOffsetConcensus, but on the radial offsets.
        var threeDDistinctOffsets = points.Select(fitPoint => fitPoint.offsetRadial)
                                          .Distinct()
                                          .ToList();

        if (threeDDistinctOffsets.Count != 1)
            return null;

        return threeDDistinctOffsets.FirstOrDefault();
    }
    #endregion // Concensus Offset
}
