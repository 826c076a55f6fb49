/*
 * Extracts a geometric feature from one or more point-cloud selections and adds each successful
 * result as a helper construction. Do chooses a path by Mode: it either fits the preselected world
 * points locally with a GeometryFit (fit, reject outliers, refit) or has the feature extraction
 * provider grow a feature from the seed point over every cloud point, using the tolerance of the
 * active settings profile. Results with a direction are flipped to agree with the selection's
 * normal or first ray. Each one then becomes a construction under a parent cubby, linked to the
 * first selection's cloud, added to undo and given a play measurement target.
 */
using System.Threading;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.Linq;
using System.Linq.Expressions;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Constructions;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Geometry;
using GARSALIA.Logging;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.Settings.Base;

namespace UI.BusinessLogic.Commands
{
    public class ExtractGeometryFromCloudCommand : CommandWithCubbyResultsBase
    {
        /// <summary>
        /// When false, Do works on the union of the points already selected in every
        /// CloudSelection; when true, preselectedPointsInWorld stays null and the provider-based
        /// modes search from the seed point over all cloud points.
        /// </summary>
        private readonly bool _firstClick;

        /// <summary>
        /// Always null, so nothing is rejected up front and every failure surfaces from Do as a
        /// CommandFailureException.
        /// </summary>
        public override Exception CanExecuteException
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Holds the constructor's copies; Do takes the seed point, normal, fallback ray and linked
        /// cloud from the first entry only, and point sets from all entries.
        /// </summary>
        public List<CloudSelection> CloudSelections { get; set; } = new List<CloudSelection>();

        public bool SetDefaultTolerances { get; set; } = true;

        public ExtractGeometryFromCloudCommand(IFacade facade, List<CloudSelection> cloudSelections, ExtractionMode mode, bool firstClick) : base(facade)
        {
            // Deep copy the selections, just in case the caller changes things under us
            foreach (var cs in cloudSelections)
            {
                // Presized to the source ray count; each ray is copied so later edits by the
                // caller do not reach this command.
                var rays = new List<Ray>(cs.SelectionRaysInWorld.Count);
                foreach (var selectionRay in cs.SelectionRaysInWorld)
                {
                    rays.Add(new Ray(selectionRay));
                }

                // The Cloud object itself is shared with the caller; only the index list and the
                // rays are new instances.
                CloudSelections.Add(new CloudSelection(cs.Cloud, new List<int>(cs.SelectedIndices), NVector3f.Invalid, rays));
            }

            Mode = mode;
            _firstClick = firstClick;
        }

        /// <summary>
        /// Resolved by Do when the first successful member is turned into a construction, then
        /// reused for every later member of the same run.
        /// </summary>
        public Cubby ParentCubby { get; private set; }

        /// <summary>
        /// When set, every construction added by the run gets this exact name, so several members
        /// from CirclesFromPlane share it; otherwise the name is the behavior's DescriptiveName
        /// plus "1".
        /// </summary>
        public string CustomName { get; set; }

        /// <summary>
        /// Validate that the contextual part supports this extraction mode
        /// </summary>
        public static bool IsModeSupportedByUiContext(ExtractionMode mode, IToyViewModel uiContext)
        {
            // Inside a cross-section cut only the 2D modes are allowed: the four FromCloud fits
            // and PointFeatureFromCloud. For example Plane returns false here, CircleFromCloud
            // true.
            if (uiContext is CrossSectionCutToyViewModel)
            {
                var supported = new[] { ExtractGeometryFromCloudCommand.ExtractionMode.LineFromCloud,
                        ExtractGeometryFromCloudCommand.ExtractionMode.CircleFromCloud,
                        ExtractGeometryFromCloudCommand.ExtractionMode.SquareSlotFromCloud,
                        ExtractGeometryFromCloudCommand.ExtractionMode.RoundSlotFromCloud,
                        ExtractGeometryFromCloudCommand.ExtractionMode.PointFeatureFromCloud };

                return supported.Contains(mode);
            }
            else
            {
                // Outside a cross-section the four 2D fit modes are rejected and every other mode,
                // including PointFeatureFromCloud, is accepted.
                var unsupported = new[] { ExtractGeometryFromCloudCommand.ExtractionMode.LineFromCloud,
                        ExtractGeometryFromCloudCommand.ExtractionMode.CircleFromCloud,
                        ExtractGeometryFromCloudCommand.ExtractionMode.SquareSlotFromCloud,
                        ExtractGeometryFromCloudCommand.ExtractionMode.RoundSlotFromCloud };

                if (unsupported.Contains(mode))
                    return false;
            }

            return true;
        }

        public ExtractionMode Mode { get; set; }

        public override IProgressDialogBehavior ProgressDialogBehavior => base.ProgressDialogBehavior.ShowsDialogImmediately();

        public override bool IsCancelable => true;

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // Checked before any selection is read, so a blocked entitlement fails even with empty
            // input.
            if (ProviderStubHub.Entitlement.IsBlockingCloudOperations)
                throw new CommandFailureException(BuildingStrings.License_does_not_include_cloud_operations);

            // An empty selection list or an invalid seed point aborts before any extraction work
            // starts.
            var firstCloudSelection = CloudSelections.FirstOrDefault();
            if (firstCloudSelection == null)
                throw new CommandFailureException(CommandStrings.Geometry_Extraction_Failed_);
            
            var seedPoint = firstCloudSelection.SelectedPoint;
            if (!seedPoint.IsValid())
                throw new CommandFailureException(CommandStrings.Geometry_Extraction_Failed_);

            // Orients directional results later; if this normal is invalid, the first selection
            // ray's normal is used instead.
            var fallbackPreferredDirection = firstCloudSelection.SelectedPointNormal;

            var featureProvider = ProviderStubHub.FeatureExtractionProvider;
            var memberResults = new List<GeometryExtractionResult>();
            GeometryExtractionResult result = null;
            List<NVector3> preselectedPointsInWorld = null;
            // Only a follow-up click collects the selected points from every selection into one
            // world-frame list.
            if (!_firstClick)
            {
                preselectedPointsInWorld = CloudSelections.SelectMany(sel => sel.SelectedPointsInWorld).ToList();
            }
            switch (Mode)
            {
                case ExtractionMode.Plane:
                    if (preselectedPointsInWorld != null)
                    {
                        result = FitPointsRejectOutliersAndRefit(new PlaneFit(), preselectedPointsInWorld);
                    }
                    else
                    {
                        // Plane and sphere share GeometryConstructionCloudExtractionSettings,
                        // while both cylinder-based modes read CylinderCloudExtractionSettings;
                        // each read takes the active profile at the moment Do runs.
                        var settings = (GeometryConstructionCloudExtractionSettings)SettingsProfilesRepository.Instance.GetAvailableProfiles(typeof(GeometryConstructionCloudExtractionSettings)).Active;
                        result = featureProvider.ExtractPlaneFromCloud(cancelToken, GetAllPoints(), seedPoint, settings.Tolerance, 50, null);
                    }
                    break;
                case ExtractionMode.Cylinder:
                    if (preselectedPointsInWorld != null)
                    {
                        result = FitPointsRejectOutliersAndRefit(new CylinderFit(), preselectedPointsInWorld);
                    }
                    else
                    {
                        var settings = (CylinderCloudExtractionSettings)SettingsProfilesRepository.Instance.GetAvailableProfiles(typeof(CylinderCloudExtractionSettings)).Active;
                        result = featureProvider.ExtractCylinderFromCloud(cancelToken, GetAllPoints(), seedPoint, settings.Tolerance, null);
                    }
                    break;
                case ExtractionMode.Sphere:
                    if (preselectedPointsInWorld != null)
                    {
                        result = FitPointsRejectOutliersAndRefit(new SphereFit(), preselectedPointsInWorld);
                    }
                    else
                    {
                        var settings = (GeometryConstructionCloudExtractionSettings)SettingsProfilesRepository.Instance.GetAvailableProfiles(typeof(GeometryConstructionCloudExtractionSettings)).Active;
                        result = featureProvider.ExtractSphereFromCloud(cancelToken, GetAllPoints(), seedPoint, settings.Tolerance, null);
                    }
                    break;
                case ExtractionMode.CircleFromCylinder:
                    {
                        var cylinderSettings = (CylinderCloudExtractionSettings)SettingsProfilesRepository.Instance.GetAvailableProfiles(typeof(CylinderCloudExtractionSettings)).Active;
                        // A successful extraction whose geometry is a Cylinder has its geometry
                        // replaced by the cylinder's circle; the result's other fields stay as the
                        // cylinder extraction set them.
                        result = featureProvider.ExtractCylinderFromCloud(cancelToken, preselectedPointsInWorld ?? GetAllPoints(), seedPoint, cylinderSettings.Tolerance, null);
                        if (result.Successful)
                        {
                            if (result.GeometryResult is Cylinder cyl)
                            {
                                result.GeometryResult = cyl.GetCircle(true);
                            }
                        }
                    }

                    break;
                case ExtractionMode.CircleFromPlane:
                    {
                        var settings = (CircleCloudExtractionSettings)SettingsProfilesRepository.Instance.GetAvailableProfiles(typeof(CircleCloudExtractionSettings)).Active;
                        var circles = featureProvider.ExtractCirclesFromCloudPlane(cancelToken, preselectedPointsInWorld ?? GetAllPoints(), seedPoint, settings.Tolerance);
                        // At least two circles are needed because index 0 is the bounding circle,
                        // as noted in the CirclesFromPlane case; with null, zero or one circle,
                        // result stays null and the run fails below.
                        if (circles?.Count > 1)
                        {
                            result = circles[1];
                        }
                    }

                    break;
                case ExtractionMode.CirclesFromPlane:
                    {
                        var settings = (CircleCloudExtractionSettings)SettingsProfilesRepository.Instance.GetAvailableProfiles(typeof(CircleCloudExtractionSettings)).Active;
                        // Unlike CircleFromPlane, every circle after the bounding one becomes its
                        // own member, so one run can add several constructions; for example, 4
                        // circles returned yield 3 members.
                        var circles = featureProvider.ExtractCirclesFromCloudPlane(cancelToken, preselectedPointsInWorld ?? GetAllPoints(), seedPoint, settings.Tolerance);
                        if (circles?.Count > 1)
                        {
                            circles.RemoveAt(0); // first one is the largest circle that is by definition the bounding circle and not really the one we are looking for.
                            memberResults.AddRange(circles);
                        }
                    }

                    break;
                case ExtractionMode.SquareSlotFromPlane:
                    {
                        var settings = (SlotCloudExtractionSettings)SettingsProfilesRepository.Instance.GetAvailableProfiles(typeof(SlotCloudExtractionSettings)).Active;
                        // The last argument is false here and true in the round case, the only
                        // difference between the two slot modes.
                        var slots = featureProvider.ExtractSlotsFromCloudPlane(cancelToken, preselectedPointsInWorld ?? GetAllPoints(), seedPoint, settings.Tolerance, false);
                        if (slots?.Count > 1)
                        {
                            result = slots[1]; // first one is the largest slot that is by definition the bounding slot and not really the one we are looking for.
                        }
                    }

                    break;
                case ExtractionMode.RoundSlotFromPlane:
                    {
                        var settings = (SlotCloudExtractionSettings)SettingsProfilesRepository.Instance.GetAvailableProfiles(typeof(SlotCloudExtractionSettings)).Active;
                        var slots = featureProvider.ExtractSlotsFromCloudPlane(cancelToken, preselectedPointsInWorld ?? GetAllPoints(), seedPoint, settings.Tolerance, true);
                        if (slots?.Count > 1)
                        {
                            result = slots[1]; // first one is the largest slot that is by definition the bounding slot and not really the one we are looking for.
                        }
                    }

                    break;
                case ExtractionMode.PointFeatureFromCloud:
                    // No fitting is done: the seed point itself becomes the geometry and is
                    // reported as successful.
                    var point = new PointGeometry(seedPoint);
                    result = new GeometryExtractionResult
                    {
                        GeometryResult = point,
                        Successful = true,
                    };

                    break;
                case ExtractionMode.CircleFromCloud:
                    // The 2D FromCloud modes always fit preselectedPointsInWorld locally and never
                    // use the provider, whichever click this is.
                    var circleFit = new CircleFit();
                    result = FitPointsRejectOutliersAndRefit(circleFit, preselectedPointsInWorld);
                    break;
                case ExtractionMode.LineFromCloud:
                    var lineFit = new LineFit();
                    result = FitPointsRejectOutliersAndRefit(lineFit, preselectedPointsInWorld);
                    break;
                case ExtractionMode.RoundSlotFromCloud:
                    // The Slot given as ResultingSlot carries the round or square type into the
                    // fit.
                    var roundSlot = new Slot() { SlotType = Slot.TypeOfSlot.Round };
                    var roundSlotFit = new SlotFit() { ResultingSlot = roundSlot };
                    result = FitPointsRejectOutliersAndRefit(roundSlotFit, preselectedPointsInWorld);
                    break;
                case ExtractionMode.SquareSlotFromCloud:
                    var squareSlot = new Slot() { SlotType = Slot.TypeOfSlot.Square };
                    var squareSlotFit = new SlotFit() { ResultingSlot = squareSlot };
                    result = FitPointsRejectOutliersAndRefit(squareSlotFit, preselectedPointsInWorld);
                    break;
                default:
                    // An unknown mode is logged and Do returns without throwing, so nothing is
                    // created and no CommandFailureException is raised.
                    logger.Error($"Unsupported Extraction mode requested: {Mode}");
                    return;
            }
            // Checked after the possibly long extraction so a cancel stops the command before any
            // construction is created.
            cancelToken.ThrowIfCancellationRequested();
            // Single-result modes add their result here; CirclesFromPlane leaves result null
            // because it has already filled memberResults.
            if (result != null)
            {
                memberResults.Add(result);
            }

            // One successful member is enough to continue; failed members are skipped in the
            // loop below.
            if (memberResults.Any(r => r?.Successful ?? false))
            {
                // One successful member is enough to go on. Direction conditioning happens before
                // any construction is built, so the stored geometry already has the preferred
                // orientation.
                ConditionGeometryDirections(memberResults, preferredDirection: fallbackPreferredDirection.IsValid() ? fallbackPreferredDirection : firstCloudSelection.SelectionRaysInWorld[0].normal);
            }
            else
            {
                throw new CommandFailureException(CommandStrings.Geometry_Extraction_Failed_);
            }

            // Each successful member gets its own construction, undo entry and play measurement
            // target, and cancellation is checked between members.
            foreach (GeometryExtractionResult r in memberResults)
            {
                cancelToken.ThrowIfCancellationRequested();
                if (!(r?.Successful ?? false))
                    continue;
                // The geometry is wrapped in a physical toy and a default construction behavior
                // derived from that toy.
                var rPt = MetrologyBuilding.MakePhysicalToyFromGeometryBase(r.GeometryResult);
                var rCb = MetrologyBuilding.MakeDefaultConstructionBehaviorFromPhysicalToy(rPt);
                if (ParentCubby == null)
                {
                    if (Facade.UIContext is CrossSectionCutToyViewModel cutToyVm)
                    {
                        // We need to add this helper constructor as a sibling of the cutToy's construction, to make sure it has a spec context for things like length indications
                        ParentCubby = cutToyVm.GetToy().GetFirstHolderOfMe();
                    }
                    else
                    { 
                        // Outside a cross-section the construction is placed under the first
                        // holder of the building data node's toy.
                        ParentCubby = Building.DataNode.GetToy().GetFirstHolderOfMe();
                    }
                }
                // Set before AddConstruction so the new construction is created as extracted from
                // a cloud.
                rCb.DesiredConstructionMethod = ConstructionMethod.ExtractFromCloud;
                var constructionName = this.CustomName ?? rCb.DescriptiveName + "1";
                var helperCubby = Building.AddConstruction(ParentCubby, constructionName, rCb);
                var helperCon = (Construction)helperCubby.GetToy();

                // In cross-section contexts the construction's cloud extraction is switched off
                // automatic mode, and circle or slot settings are set to RadialRandomSearch.
                if (Facade.UIContext is CrossSectionCutToyViewModel)
                {
                    if (helperCon.Behavior is GeometryBehavior gb)
                    {
                        // In scans we want to play it safe so that 3D Scan cloud ETE reads as durable circle regardless of data noise
                        var cloudSettings = gb.TypedSettings.CloudExtractionSettings;
                        cloudSettings.Automatic = false;
                        if (cloudSettings is CircleCloudExtractionSettings circleSettings)
                        {
                            circleSettings.DesiredExtractionMethod = GARSALIA.Fitting.Geometry.CircleExtraction.CircleExtractionMethod.RadialRandomSearch;
                        }
                        else if (cloudSettings is SlotCloudExtractionSettings slotSettings)
                        {
                            slotSettings.DesiredExtractionMethod = GARSALIA.Fitting.Geometry.SlotExtraction.SlotExtractionMethod.RadialRandomSearch;
                        }
                    }
                }

                // Attaches the physical toy as filter geometry; for point features the measured
                // point is then pinned to the exact seed point.
                var measPt = helperCon.SetFilterGeometry(rPt);
                if (Mode == ExtractionMode.PointFeatureFromCloud)
                {
                    ((PointToy)measPt.GetToy()).Point = seedPoint;
                }

                // The input bucket always gets the first selection's cloud, even when the points
                // came from several selections.
                var inputBkt = helperCon.GetInputBucketOrAdd();
                var cloud = CloudSelections.First().Cloud;
                inputBkt.AddChild(new Cubby(cloud, PrescribedChild.Cloud));
                // Recorded for undo before the nested play-target command runs for this
                // construction.
                AddToUndo(helperCubby, cancelToken);

                var playCmd = new AddPlayMeasurementTargetCommand(Facade, helperCon);
                base.DoNestedCommand(playCmd, cancelToken);

                // Minimizes the view model that wraps the physical toy, waiting for it to exist
                // first.
                Facade.ViewModelManager.WaitForToyToBeWrapped(rPt).VisibilityState = VisibilityState.Minimized;
            }

            // A run that ends with no new cubby is still reported as a failure, even though an
            // unsuccessful set of members already threw above.
            if (NewCubbiesCreated.Count < 1)
            {
               throw new CommandFailureException(CommandStrings.Geometry_Extraction_Failed_);
            }

            Facade.DemandSweep();
        }

        public override string Description { get => Strings.Extract_Geometry_from_Cloud; set { } }

        /// <summary>
        /// Concatenates every point of every selected cloud in world frame, ignoring the selected
        /// indices; the list is presized to the sum of the clouds' PointCount.
        /// </summary>
        List<NVector3> GetAllPoints()
        {
            var points = new List<NVector3>(CloudSelections.Sum(sel => sel.Cloud.PointCount));
            foreach (var cloudSelection in this.CloudSelections)
            {
                points.AddRange(cloudSelection.Cloud.GetAllPointsInWorldFrame());
            }
            return points;
        }


        /// <summary>
        /// Geometries returned by the Fitting api have inconsistent direction for plane/cylinder normals etc.
        /// Fix the direction to align with our preferences.
        /// </summary>
        private static void ConditionGeometryDirections(List<GeometryExtractionResult> geoms, NVector3 preferredDirection)
        {
            // A null list is ignored; otherwise only successful results whose geometry implements
            // IDirection are examined.
            if (geoms == null)
                return;

            foreach (var result in geoms)
            {
                if (result.Successful)
                {
                    IDirection dGeom = result.GeometryResult as IDirection;
                    if (dGeom != null)
                    {
                        if (dGeom.GetDirection().IsValid())       // not all directions will match
                        {
                            // A negative dot product means more than 90 degrees from the preferred
                            // direction, so the geometry is reversed. For example, direction
                            // (0,0,-1) against preferred (0,0,1) gives -1 and is flipped, while a
                            // dot product of exactly 0 is left as is.
                            if (dGeom.GetDirection().Dot(preferredDirection) < 0)
                            {
                                dGeom.ReverseDirection();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fits the points locally and returns null, not an unsuccessful result, when the initial
        /// fit, the outlier removal with 3.0, or the error statistics step fails; Do treats null as
        /// failure.
        /// </summary>
        private GeometryExtractionResult FitPointsRejectOutliersAndRefit(GeometryFit fit, List<NVector3> points)
        {
            // GetLimitedSubset is called on this copy with 2000 and its return value unused, so
            // the caller's list is never passed to it.
            var limitedPoints = new List<NVector3>(points);
            limitedPoints.GetLimitedSubset(2000);

            // Points are appended to fit.points, so each call needs a fresh GeometryFit, as every
            // case in Do provides.
            foreach (var point in limitedPoints)
            {
                fit.points.Add(new FitPoint() { pt = point });
            }
            if (!fit.GuessAndRunFit())
            {
                return null;
            }
            if (!fit.RemoveOutliersFromFitAndUpdateStatistics(3.0))
            {
                return null;
            }

            var geo = fit.GetGeometryFromParams();
            // Only a BoundedPlane from a PlaneFit gets its in-plane bounds taken from the fit's
            // bounding points.
            if (geo is BoundedPlane boundedPlane)
            {
                if (fit is PlaneFit asPlaneFit)
                {
                    boundedPlane.BoundingXYSetsInPlaneFrame = asPlaneFit.GetBoundingPoints();
                }
            }

            var errorStatistics = fit.GetFitResults();
            // Both MaxAbs and Rms must have values; if either is missing the fit counts as failed.
            if (!errorStatistics.MaxAbs.HasValue || !errorStatistics.Rms.HasValue)
            {
                return null;
            }
            return new GeometryExtractionResult
            {
                GeometryResult = geo,
                Successful = true,
                MaxError = errorStatistics.MaxAbs.Value,
                Rms = errorStatistics.Rms.Value,
            };
        }

        static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ExtractGeometryFromCloudCommand");

        /// <summary>
        /// Each member has an explicit number, so reordering or adding members does not change
        /// existing values.
        /// </summary>
        public enum ExtractionMode
        {
            Cylinder = 0,
            CircleFromCylinder = 1,
            CircleFromPlane = 2,
            Plane = 3,
            Sphere = 4,
            CirclesFromPlane = 5,
            SquareSlotFromPlane = 6,
            RoundSlotFromPlane = 7,
            PointFeatureFromCloud = 8,
            CircleFromCloud = 9,
            LineFromCloud = 10,
            RoundSlotFromCloud = 11,
            SquareSlotFromCloud = 12,
        }
    }
}
