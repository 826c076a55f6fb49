/*
 * Measures points and point clouds against CAD geometry and turns the signed distances into
 * construction results. Each subclass supplies HarvestInputsAndProject, which projects the inputs
 * onto its CAD nominal and stores the resulting ProjectionTask. DoConstructionMethod calls it, can
 * drop outliers, and re-projects after Gaussian filtering when the subclass has a surface. It then
 * refills the filtered cloud and writes per-point error items and statistics onto
 * parentConstruction. GetCriteriaSetInFrame and GetLinearAndAngularErrors read the same signed
 * distances back from the stored ProjectionTask, which BuildIt clears before every build.
 */
using GARSALIA.Core;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Core.Octrees;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Projection;
using GARSALIA.Fitting;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace GARSALIA.Data.Metrology;

[Blur("CADBehaviorBase")]
public abstract class CADBehaviorBase : GeometryBehavior
{
    /// <summary>
    /// One set shared by all instances, holding only FitToPointsAndClouds; subclasses may override
    /// AvailableConstructionMethods with a set of their own.
    /// </summary>
    private static readonly HashSet<ConstructionMethod> _availableConstructionMethods = [ConstructionMethod.FitToPointsAndClouds];
    protected abstract bool HasSurface { get; }

    /// <summary>
    /// Returns null on success and an error message otherwise. On success it must assign
    /// ProjectionTask and contributors. The points it outputs are indexed later by each result's
    /// ProjectionSourceIndex, so their order must match the order given to the projection.
    /// </summary>
    protected abstract string? HarvestInputsAndProject(InputBucketContents ib, ref HashSet<INTransform>? contributors, out List<PointToy>? points);

    public CADBehaviorBase() { }

    protected CADBehaviorBase(BlurSerializer s) : base(s)
    {
        // The version check uses CADFeatureBehavior's saved schema. At schema 0 the stream holds a
        // list of the obsolete per-point records, which is read only to move past it, and
        // ProjectionTask stays null.
        if (s.GetSavedSchema(typeof(CADFeatureBehavior)) == 0)
        {
            s.ReadGarsaliaThreadSafeObjectList<ProjectionDataByteable>();
        }
        else
        {
            ProjectionTask = (ProjectionTask)s.ReadObject();
        }
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        // Written after the base data; the deserializing constructor reads it in the same order.
        s.Write(ProjectionTask);
    }

    public CADBehaviorBase(CADBehaviorBase other) : base(other)
    {
        // A copy does not share projection results; it has none until its own next build.
        ProjectionTask = null;
    }

    public override bool IsSticky => false;
    public override bool AllowMeasurementGuidance => false;
    public override bool AllowMeasurementLimits => false;
    public override HashSet<ConstructionMethod> AvailableConstructionMethods => _availableConstructionMethods;
    public ProjectionTask? ProjectionTask { get; set; }

    public override string? BuildIt(MetrologyBuilding bld, InputBucket inputBucket, IRemoveFromBuilding toyRemover, CancellationToken cancellationToken, ref HashSet<INTransform>? nomContributors, ref HashSet<INTransform>? actContributors)
    {
        // Cleared first so that results from an earlier build are not kept if this build does not
        // assign a new task.
        this.ProjectionTask = null;
        return base.BuildIt(bld, inputBucket, toyRemover, cancellationToken, ref nomContributors, ref actContributors);
    }

    public override List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfReference)
    {
        List<ICriteriaDouble> results = base.GetCriteriaSetInFrame(frameOfReference);
        // projData is null when there is no task. All four criteria are still added; their actuals
        // stay null unless there are distances. For example, distances 0.1, -0.2 and 0.1 give a
        // max of 0.1 and a min of -0.2.
        List<double>? projData = ProjectionTask?.Results.Select(res => res.SignedDistance).ToList();
        double? max = null;
        double? min = null;
        double? rms = null;
        double? avg = null;
        if (projData.HasElements())
        {
            max = projData.Max();
            min = projData.Min();
            rms = projData.RMS();
            avg = projData.Avg();
        }
        // The nominal is 0 because each value is a signed distance from the CAD geometry.
        results.Add(new CriteriaLength(Criteria.Max) { Nominal = 0.0, Actual = max });
        results.Add(new CriteriaLength(Criteria.Min) { Nominal = 0.0, Actual = min });
        results.Add(new CriteriaLength(Criteria.Rms) { Nominal = 0.0, Actual = rms });
        results.Add(new CriteriaLength(Criteria.Avg) { Nominal = 0.0, Actual = avg });
        return results;
    }

    protected override PhysicalToy? DoConstructionMethod(ConstructionMethod method, InputBucketContents ib, bool isNominal,
                                                         IRemoveFromBuilding toyRemover, CancellationToken cancellationToken,
                                                         ref HashSet<INTransform>? contributors, out string? reasonInvalid)
    {
        // A failed projection clears contributors and passes the message on as the reason the
        // construction is invalid.
        string? projectErrorMessage = this.HarvestInputsAndProject(ib, ref contributors, out List<PointToy>? pointToys);
        if (projectErrorMessage != null)
        {
            reasonInvalid = projectErrorMessage;
            contributors = null;
            return null;
        }

        // HarvestInputsAndProject assigns ProjectionTask whenever it returns null, which the
        // null-forgiving access relies on. This list is the task's own Results, so outlier removal
        // edits it in place.
        List<ProjectionData> projectionResults = ProjectionTask!.Results;
        int outlierCount = 0;
        if (TypedSettings.RejectOutliers != GeometryConstructionBehaviorSettings.RejectOutlierSetting.Off)
        {
            outlierCount = RejectOutliers(projectionResults);
        }

        // Only surface behaviors are filtered; curves keep the raw projection.
        if (HasSurface && TypedSettings.SurfaceFiltering != GeometryConstructionBehaviorSettings.SurfaceFilterSetting.Off)
        {
            (List<ProjectionData>? projectionData, string issue) = PerformSurfaceFilteringAndReProject(projectionResults, cancellationToken);
            if (projectionData == null)
            {
                reasonInvalid = issue;
                contributors = null;
                return null;
            }

            // After filtering, the list is the task's Results from the re-projection.
            projectionResults = projectionData;
        }

        // The filtered cloud is emptied and refilled with the task's compensated points, so it
        // reflects any outlier removal and filtering done above.
        Cloud filteredCloud = parentConstruction.GetFilteredCloudOrAdd();
        filteredCloud.Reset();
        filteredCloud.AddDataInWorld(new CloudData(ProjectionTask.GetCompensatedPoints().ToList(), null));

        ErrorSet errorSet = new ErrorSet();
        // The list is pre-filled with nulls to the final count so parallel iterations can assign
        // by index. Each index is written by exactly one iteration.
        GarsaliaThreadSafeList<ErrorItem> errorList = new GarsaliaThreadSafeList<ErrorItem>(Enumerable.Repeat<ErrorItem?>(null, projectionResults.Count)!);
        double[] errors = new double[projectionResults.Count];
        Parallel.For(0, projectionResults.Count, i =>
        {
            ProjectionData item = projectionResults[i];
            errors[i] = item.SignedDistance;
            ErrorItem errorItem;
            if (item.IsFromPointToy())
            {
                // Results from point toys map back to their source toy through
                // ProjectionSourceIndex. Cloud results have no source entity and are named by the
                // cloud label plus the result index.
                PointToy sourcePoint = pointToys![item.ProjectionSourceIndex];
                errorItem = new ErrorItem { Name = sourcePoint.Name, SourceEntity = sourcePoint };
            }
            else
            {
                errorItem = new ErrorItem { Name = $@"{Strings.Cloud}{i}", SourceEntity = null };
            }

            errorItem.Value = item.SignedDistance;
            errorList[i] = errorItem;
        });
        errorSet.ErrorList = errorList;
        // Statistics are built from every remaining signed distance; the number of rejected
        // outliers is recorded separately.
        parentConstruction.ErrorStatistics = new ErrorStatistics(errors);
        parentConstruction.ErrorStatistics.SetOutlierCount(outlierCount);
        parentConstruction.LastErrorSet = errorSet;

        reasonInvalid = null;
        // The returned toy is an UnknownToy; the measured results are carried on
        // parentConstruction, set above.
        return new UnknownToy();
    }

    public override Tuple<double[], double[]?, double>? GetLinearAndAngularErrors()
    {
        // Returns null when there is no task or no results; otherwise it returns the linear
        // errors, no angular errors and 0 as the third value.
        if (this.ProjectionTask is null)
        {
            return null;
        }

        double[] linearErrors = ProjectionTask.Results.Select(res => res.SignedDistance).ToArray();
        if (!linearErrors.Any())
        {
            return null;
        }

        return new Tuple<double[], double[]?, double>(linearErrors, null, 0);
    }

    public override void TransformResidualContributor(NScalingTransform deltaTransform)
    {
        // Rebuilds the input bucket from the construction's ordered children and re-runs the
        // projection, which replaces ProjectionTask. The returned message, contributors and points
        // are discarded.
        InputBucketContents inputBucket = new InputBucketContents(this.parentConstruction.GetInputBucket().GetChildToysAndDrillContainersOrdered(), true);
        HashSet<INTransform>? contributors = null;
        HarvestInputsAndProject(inputBucket, ref contributors, out _);
    }

    private int RejectOutliers(List<ProjectionData> projectionData)
    {
        int outlierCount = 0;
        // The threshold is the standard deviation times OutlierSigma. For example, a deviation of
        // 0.02 with a sigma factor of 3 gives 0.06, so a distance of -0.07 is removed and one of
        // 0.05 is kept.
        double sigma = projectionData.Select(pr => pr.SignedDistance).ToList().StandardDeviation() * TypedSettings.OutlierSigma;
        // Walking from the end means each removal, which is given the last index, only touches
        // positions already checked.
        for (int i = projectionData.Count - 1; i >= 0; i--)
        {
            if (Math.Abs(projectionData[i].SignedDistance) > sigma)
            {
                projectionData.FastRemove(i, projectionData.Count - 1);
                outlierCount++;
            }
        }

        return outlierCount;
    }

    private (List<ProjectionData>? ProjectionData, string ErrorMessage) PerformSurfaceFilteringAndReProject(List<ProjectionData> projectionData, CancellationToken cancellationToken)
    {
        // Pre-sized so the parallel loop below can assign each index directly.
        List<NVector3> nomPoints = ListExtensions.CreateListWithSize<NVector3>(projectionData.Count);
        List<NVector3> nomNorms = ListExtensions.CreateListWithSize<NVector3>(projectionData.Count);
        List<NVector3> measPoints = ListExtensions.CreateListWithSize<NVector3>(projectionData.Count);
        Parallel.For(0, projectionData.Count, i =>
        {
            ProjectionData datum = projectionData[i];
            nomPoints[i] = datum.ProjectedPoint;
            nomNorms[i] = datum.Normal;
            // The measured side uses the probe-compensated point for each result, while the
            // nominal side uses the projected CAD point and its normal.
            measPoints[i] = ProjectionTask!.GetCompensatedPoint(datum);
        });

        (List<NVector3> nomFilteredPoints, List<NVector3f>? nomFilteredNormals, List<int> filteredIndices, bool fitFailed, string reasonInvalid) result;
        try
        {
            // Any exception becomes a generic fit-failed message. A non-empty reasonInvalid from
            // the provider is returned as it is.
            result = SurfaceFilteringProviderInstance.SurfaceFilteringProvider.GaussianFilterForArealScans(
                nomPoints, nomNorms, measPoints, TypedSettings.CriticalWavelength, true, true, cancellationToken);
        }
        catch (Exception)
        {
            return (null, Strings.FitFailedAfterSurfaceFiltering);
        }

        if (!string.IsNullOrEmpty(result.reasonInvalid))
        {
            return (null, result.reasonInvalid);
        }

        GeneralMessage message = new GeneralMessage(string.Format(Strings.Surface_Filter_Warning, parentConstruction.Name), TimeSpan.Zero, false, parentConstruction, !result.fitFailed);
        this.parentConstruction.GetBuilding()!.AddNotificationToQueue(message);


        // The task is re-projected onto the filtered nominal points and normals, which replaces
        // its Results. An empty string with a non-null list signals success, because the caller
        // checks only the list.
        ProjectionTask!.DoProjection(result.nomFilteredPoints, result.nomFilteredNormals, null, null, null!);
        return (ProjectionTask.Results, string.Empty);
    }
}
