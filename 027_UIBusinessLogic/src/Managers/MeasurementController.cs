/*
 * Coordinates one instrument's live measuring with the building model. It decides which feature,
 * cloud or point group each incoming point or scan pass goes into and what it is named, and it
 * gathers everything created during a probe scan into one command. The instrument drives it
 * through callbacks: OnBeginProbeScan opens a MeasurementAccumulator, GetMeasuredPointPlacement or
 * GetScanPassPlacement picks the parent and name, and the placed callbacks record created cubbies
 * and history. OnEndProbeScan then turns the accumulator into a MeasurementAutoAddedCommand and
 * runs it. Everything hangs on the current measurement target, and UpdateForNewTarget clears the
 * cached count limit, names in use, count and history whenever it changes. On probe updates it may
 * also switch targets automatically, work out which nearby plane a probe action would act on, and
 * fire guided auto-trigger measurements.
 */
using GARSALIA.Backplane;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Instruments;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using GARSALIA.GraphicsPanes;
using GARSALIA.Logging;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;
using UI.Interfaces.Managers;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;
using ICommand = System.Windows.Input.ICommand;

namespace UI.BusinessLogic.Managers;

/// <summary>
/// Holds per-instrument measuring state on top of MeasurementManager, which supplies _facade, the
/// feature-name display and ProjectionSettings. GetCopyForInstrument carries the user-facing
/// settings over to another instrument, while session state starts over there.
/// </summary>
public class MeasurementController : MeasurementManager, IMeasurementController


{
    /// <summary>
    /// Default point name, used when the next name is reset and for every quick-comparison point;
    /// FirstScanPassName takes its place when the target is a Cloud.
    /// </summary>
    private const string FirstPointName = "P1";
    private static readonly string FirstScanPassName = PropertyStrings.Pass1;

    private readonly IInstrumentToyViewModel _instVm;
    /// <summary>
    /// Name the next measured point will get. GetMeasuredPointPlacement hands it out and advances
    /// it, and EnsureNextNameExistsAndIsUnique resets it to a default when it is null.
    /// </summary>
    public string NextMeasurementName { get; set; } = FirstPointName;

    /// <summary>
    /// Open measurement session, null between sessions. _isTemporaryAccumulator marks a session
    /// created because a point arrived without OnBeginProbeScan; that session is closed right after
    /// the point.
    /// </summary>
    private MeasurementAccumulator _measurementAccumulator;
    private bool _isTemporaryAccumulator;

    /// <summary>
    /// Boxed int cache for MeasurementTargetCountLimit. Null means not yet computed, and it is
    /// cleared when the target or its limit changes.
    /// </summary>
    private object _measurementTargetCountLimit;
    /// <summary>
    /// Upper-cased names of the target's children, built lazily; null forces a rebuild on the next
    /// read.
    /// </summary>
    private GarsaliaThreadSafeHashSet<string> _currentTargetMeasurementNamesInUse;

    /// <summary>
    /// -1 means unknown, and CurrentMeasurementCount then reloads the value from the target.
    /// </summary>
    private int _currentMeasurementCount = -1;
    private DropOutStack<Toy> _measurementHistory;

    /// <summary>
    /// Set once a point is placed into the current target; FinishCurrentFeature promotes the
    /// feature to projection plane only when this is set.
    /// </summary>
    private bool _isMeasuringThisFeature;
    private IMeasurementTarget _measurementTarget;

    /// <summary>
    /// Planar and radial offsets from the last OnOffsetsChanged, returned unchanged by
    /// GetMeasuredPointTargetOffsets.
    /// </summary>
    private TargetOffsets _targetOffsets;

    /// <summary>
    /// Backing fields for three toggles whose setters raise PropertyChanged only on a real change.
    /// </summary>
    private bool _autoMeasurementTargetEnabled;
    private bool _useStickyFeatures;
    private bool _autoFeatureJumpEnabled;

    private bool _nextPointNameControlIsEnabled;

    private TextValue _nextMeasurementNameDisplay;

    private bool _canChangeFeatureType;
    private ICommand _setFeatureType;

    private AsyncDelegateCommand _deleteLastMeasurement;

    private AsyncDelegateCommand _performProjectionPlaneProbeAction;

    /// <summary>
    /// Last scan buffer count reported by the instrument; any value that is not positive shows as
    /// empty text.
    /// </summary>
    private int _currentScanCount = -1;

    /// <summary>
    /// Behavior handed to new sticky features; it starts as an AutoFeatureBehavior.
    /// </summary>
    private GeometryBehavior _lastStickyBehavior = new AutoFeatureBehavior();

    public MeasurementController(IInstrumentToyViewModel instVm)
        : base(instVm.Facade)
    {
        _instVm = instVm;
    }

    /// <summary>
    /// Resolved on every read, so it follows the current target without caching; it is null when
    /// the target has no measurement-target view model.
    /// </summary>
    public IMeasurementTargetViewModel MeasurementTargetViewModel => Facade.ViewModelManager.ViewModelForToy((Toy)_measurementTarget) as IMeasurementTargetViewModel;

    //  Needs to be cached... Also, technically could be stale if a behavior change occurs... but unlikely, edge case, not dangerous, forget it for now.
    private int MeasurementTargetCountLimit
    {
        get
        {
            // Priority order: the target view model's MeasurementLimit comes first. Without a view
            // model, a GeometryConstruction whose behavior has the count limit enabled in settings
            // uses the settings limit. Otherwise the limit is 0, which XofNCount treats as no
            // limit.
            if (_measurementTargetCountLimit == null)
            {
                var limit = 0;
                var tgt = _measurementTarget;

                var measTgtViewModel = Facade.ViewModelManager.ViewModelForToy((Toy)tgt) as IMeasurementTargetViewModel;
                if (measTgtViewModel == null)
                {
                    if (tgt is GeometryConstruction geomTgt &&
                        OverwriteSettingsProfile<ApplicationSettings>.Instance.IsCountLimitEnabled(geomTgt.Behavior))
                    {
                        limit = OverwriteSettingsProfile<ApplicationSettings>.Instance.MeasurementCountLimit(geomTgt.Behavior);
                    }
                    else
                        limit = 0;
                }
                else
                {
                    limit = measTgtViewModel.MeasurementLimit;
                }

                Interlocked.Exchange(ref _measurementTargetCountLimit, limit);
            }

            // The unboxing cast relies on the field holding an int, and the getter stores nothing
            // else.
            return (int)_measurementTargetCountLimit;
        }
    }

    private GarsaliaThreadSafeHashSet<string> CurrentTargetMeasurementNamesInUse
    {
        get
        {
            // Built from the children returned by GetDirectChildToys of the building-level target;
            // with no target the set stays empty.
            if (_currentTargetMeasurementNamesInUse == null)
            {
                var alreadyInUse = new GarsaliaThreadSafeHashSet<string>();

                var tgt = MeasurementTarget;
                var bldgTgt = tgt?.GetMeasurementTarget();
                var toys = bldgTgt?.GetDirectChildToys().Select(t => t.Name.ToUpper());
                if (toys != null)
                {
                    alreadyInUse.UnionWith(toys);
                }

                Interlocked.Exchange(ref _currentTargetMeasurementNamesInUse, alreadyInUse);
            }

            return _currentTargetMeasurementNamesInUse;
        }
    }

    private int CurrentMeasurementCount
    {
        get
        {
            // A negative value is the sentinel; with no target the count becomes 0.
            if (_currentMeasurementCount < 0)
            {
                Interlocked.Exchange(ref _currentMeasurementCount, _measurementTarget?.GetMeasurementCount() ?? 0);
            }

            return _currentMeasurementCount;
        }
    }

    public DropOutStack<Toy> MeasurementHistory
    {
        // Created on first use with the argument 1000. Setting the field to null elsewhere makes
        // the next read build a new stack.
        get { return _measurementHistory ?? (_measurementHistory = new DropOutStack<Toy>(1000)); }
    }

    public bool AutoMeasurementTargetEnabled
    {
        get => _autoMeasurementTargetEnabled;

        set
        {
            if (value == _autoMeasurementTargetEnabled)
            {
                return;
            }
            _autoMeasurementTargetEnabled = value;
            RaisePropertyChanged(nameof(AutoMeasurementTargetEnabled));
        }
    }

    public override bool HasStickyFeatures => true;

    public bool UseStickyFeatures
    {
        get => _useStickyFeatures;

        set
        {
            if (value == _useStickyFeatures)
            {
                return;
            }
            _useStickyFeatures = value;
            RaisePropertyChanged(nameof(UseStickyFeatures));
        }
    }

    public GeometryBehavior LastStickyBehavior
    {
        get => _lastStickyBehavior;
        // Stores the result of MakeCopy rather than the passed instance, and
        // MakeNewFeatureAndSetAsMeasurementTarget calls MakeCopy again when it uses the behavior.
        set => _lastStickyBehavior = value.MakeCopy();
    }

    public bool AutoFeatureJumpEnabled
    {
        get => _autoFeatureJumpEnabled;

        set
        {
            if (value == _autoFeatureJumpEnabled)
            {
                return;
            }
            _autoFeatureJumpEnabled = value;
            RaisePropertyChanged(nameof(AutoFeatureJumpEnabled));
        }
    }

    public bool NextPointNameControlIsEnabled
    {
        get => _nextPointNameControlIsEnabled;

        set
        {
            if (value == _nextPointNameControlIsEnabled)
            {
                return;
            }

            _nextPointNameControlIsEnabled = value;

            // Turning the control off discards the typed name: EnsureUniqueMeasurementName sets it
            // to null, which resets it to the default first name.
            if (!value)
            {
                EnsureUniqueMeasurementName();
            }

            // The refresh happens on both transitions, so the display shows the name now in force.
            Facade.RequestRefresh(NextMeasurementNameDisplay);

            RaisePropertyChanged(nameof(NextPointNameControlIsEnabled));
        }
    }

    public IMeasurementTarget MeasurementTarget => _measurementTarget;

    public override ITextValue NextFeatureNameDisplay
    {
        get
        {
            // Wraps the base display once and attaches a handler that turns a user edit into a
            // SetNextFeatureNameCommand carrying the edited value.
            if (_nextFeatureNameDisplay == null)
            {
                _nextFeatureNameDisplay = base.NextFeatureNameDisplay;

                _nextFeatureNameDisplay.OnUserChanged = () => new SetNextFeatureNameCommand(_facade, _instVm.Toy, _nextFeatureNameDisplay.BuildingValue);
            }

            return _nextFeatureNameDisplay;
        }
    }

    [Refreshable]
    public ITextValue NextMeasurementNameDisplay
    {
        get
        {
            if (_nextMeasurementNameDisplay == null)
            {
                // Built once. DataSource reads NextMeasurementName live, ValidChange returns an
                // error text or null to accept, and OnUserChanged turns an accepted edit into a
                // SetNextMeasurementNameCommand.
                _nextMeasurementNameDisplay = new TextValue(
                    () => _instVm.Facade,
                    () => PropertyStrings.Next_Point_Name,
                    DisplayPropertyTooltip.None)
                {
                    DataSource = () => NextMeasurementName,
                    ValidChange = proposedName =>
                    {
                        // A non-null result from IsValidName is an error message and is returned
                        // unchanged.
                        var baseString = RenameToyUserAction.IsValidName(proposedName);
                        if (baseString != null)
                        {
                            return baseString;
                        }

                        var target = _measurementTarget;

                        // The clash check ignores case, in line with the upper-cased names-in-use
                        // cache; for example, "p3" is refused when "P3" was measured.
                        if (target != null && target.GetMeasuredToys().Any(msmt => String.Equals(msmt.Name, proposedName, StringComparison.OrdinalIgnoreCase)))
                        {
                            return PropertyStrings.Point_name_already_in_use_;
                        }


                        return null;
                    },

                    OnUserChanged = () => new SetNextMeasurementNameCommand(_facade, _instVm.Toy, _nextMeasurementNameDisplay.BuildingValue)
                };
            }

            return _nextMeasurementNameDisplay;
        }
    }

    public IInstrumentToyViewModel InstrumentVm => _instVm;

    public IMeasurementController GetCopyForInstrument(IInstrumentToyViewModel newInst)
    {
        // Copies the user's choices and the current target, but not the accumulator, history or
        // caches, which the new controller rebuilds lazily. LastStickyBehavior goes through its
        // setter. ProjectionSettings is a nested initializer, so it sets properties on the new
        // instance's existing settings object.
        return new MeasurementController(newInst)
        {
            _nextFeatureNameControlIsEnabled = _nextFeatureNameControlIsEnabled,
            _measurementTarget = _measurementTarget,
            _targetOffsets = _targetOffsets,
            _autoMeasurementTargetEnabled = _autoMeasurementTargetEnabled,
            _useStickyFeatures = _useStickyFeatures,
            LastStickyBehavior = _lastStickyBehavior,
            _autoFeatureJumpEnabled = _autoFeatureJumpEnabled,
            _nextPointNameControlIsEnabled = _nextPointNameControlIsEnabled,
            NextMeasurementName = NextMeasurementName,
            _canChangeFeatureType = _canChangeFeatureType,
            PlaneProbeAction = PlaneProbeAction,
            PlaneForProbeAction = PlaneForProbeAction,
            ProjectionSettings =
            {
                ProjectionPlane = _projectionSettings.ProjectionPlane,
                SelectedProjectionMode = _projectionSettings.SelectedProjectionMode
            }
        };
    }

    #region Callbacks from the underlying instrument

    public void OnBeginProbeScan()
    {
        // A session that is already open is kept, so repeated begin signals do not discard
        // recorded work.
        if (_measurementAccumulator == null)
        {
            _measurementAccumulator = new MeasurementAccumulator(this);
        }
    }

    public void OnEndProbeScan()
    {
        // A trigger target stops measuring before the session is closed.
        if (_measurementTarget is MeasurementTriggerToy mtt)
        {
            mtt.EndMeasuring(_instVm.Toy);
        }

        if (_measurementAccumulator != null)
        {
            EndMeasurementSession();
        }
    }

    public void OnMeasurementLimitChanged(IMeasurementTarget tgt)
    {
        // The cache is invalidated only when the changed target is the current one or owns the
        // current input bucket; the count display is refreshed either way.
        if (_measurementTarget == tgt || (_measurementTarget is InputBucket ib && ib.GetParent() == tgt))
        {
            _measurementTargetCountLimit = null;
        }

        RaisePropertyChanged(nameof(XofNCount));
    }

    public void OnOffsetsChanged(double planarOffset, double radialOffset)
    {
        // Replaces the whole pair, then asks the instrument for a new position update.
        _targetOffsets = new TargetOffsets(planarOffset, radialOffset);

        _instVm.LiveInstrument.RequestPositionUpdate();
    }

    private void EndMeasurementSession()
    {
        // Returns null when nothing was recorded. The field is cleared in every case, so the next
        // scan opens a new session.
        var cmd = _measurementAccumulator.FinishMeasurementSession();
        _measurementAccumulator = null;

        if (cmd != null)
        {
            _facade.CommandRunner.Run(cmd);
        }
    }

    public TargetOffsets GetMeasuredPointTargetOffsets()
    {
        return _targetOffsets;
    }

    public async Task OnProbeUpdate()
    {
        // The cast requires _instVm to be an InstrumentToyViewModel, and it is evaluated only when
        // the instrument is ready. Any mode other than Relative is handled the same way as not
        // ready.
        if (!_instVm.LiveInstrument.ReadyToMeasure || ((InstrumentToyViewModel)_instVm).LiveInstrumentVM.MeasureMode != InstrumentMeasurementType.Relative)
        //  We're tumbling or something, don't bother with an action
        {
            SetPlaneProbeAction(ProjectionPlaneProbeAction.None, null);
        }
        else
        {
            // Order matters: a possible automatic target switch happens first, so the plane check
            // and the guidance trigger both see the new target.
            await CheckAutoMeasTarget();
            
            UpdateProjectionPlaneProximityCapability();
            TriggerMeasurementIfWithinGuideEnvelope();
        }

        // Reached after either branch, but only when the awaited steps finish without throwing.
        _instVm.LiveInstrument.OnProbeUpdateProcessingCompleted();
    }

    /// <summary>
    /// Plane currently outlined as the one a probe action would act on; null when there is none.
    /// </summary>
    public PlaneToy PlaneForProbeAction { get; private set; } = null;

    public ProjectionPlaneProbeAction PlaneProbeAction { get; private set; }

    private void SetPlaneProbeAction(ProjectionPlaneProbeAction probeAction, PlaneToy plane)
    {
        // A plane change moves the outline from the old plane's view model to the new one and
        // redraws both. A refresh is raised when either the plane or the action changes, under the
        // PlaneProbeAction name in both cases.
        var refreshNeeded = false;

        if (plane != PlaneForProbeAction)
        {
            refreshNeeded = true;
            if (_facade.ViewModelManager.ViewModelForToy(PlaneForProbeAction) is PlaneToyViewModel pdvm)
            {
                pdvm.IsOutlined = false;
                _facade.GraphicsPaneMgr.UpdateGraphicsForObjects(pdvm.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
            }

            PlaneForProbeAction = plane;

            if (_facade.ViewModelManager.ViewModelForToy(plane) is PlaneToyViewModel pdvmB)
            {
                pdvmB.IsOutlined = true;
                _facade.GraphicsPaneMgr.UpdateGraphicsForObjects(pdvmB.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
            }
        }

        if (PlaneProbeAction != probeAction)
        {
            PlaneProbeAction = probeAction;
            refreshNeeded = true;
        }


        if (refreshNeeded)
        {
            RaisePropertyChanged(nameof(PlaneProbeAction));
        }
    }

    public void UpdateProjectionPlaneProximityCapability()
    {
        var probeTarget = _instVm.Toy.LastPositionUpdate;

        //  Get all planes that are in (Touching the probe, if we were to use probe compensation).
        var allPlanes = _facade.FacadeContentInfo.AllPlanes.ToList();
        var touchedPlanes = new List<PlaneToy>();

        // A plane counts as touched when the probe-compensated distance from the probe centre to
        // its bounded projection is under 0.1 in absolute value; for example, -0.04 qualifies and
        // 0.1 does not. Invalid planes and planes with no bounded projection are skipped.
        foreach (var plane in allPlanes)
        {
            if (plane.Valid)
            {
                var pointCtrlRes = plane.ProjectPointBounded(probeTarget.Point);

                if (pointCtrlRes?.point != null)
                {
                    const double tolerance = .1;
                    var probedDist = probeTarget.GetTargetOffset();

                    var adjustedDist = ProbeOffsetHelper.GetDistanceCompensatedForProbe(new ProbeOffsetCompensationInput
                    {
                        probeCenter = probeTarget.Point,
                        projectionResults = pointCtrlRes,
                        probeOffset = probedDist
                    });

                    var absDist = Math.Abs(adjustedDist);

                    if (absDist < tolerance)
                    {
                        touchedPlanes.Add(plane);
                    }
                }
            }
        }

        // Nothing touched gives None. With no target, or a construction that is not single-input
        // planable, touching the current projection plane offers Deselecting and any other touch
        // offers Touching on the preferred plane. A non-construction target falls out of the
        // switch and leaves the previous action unchanged.
        if (!touchedPlanes.Any())
        {
            SetPlaneProbeAction(ProjectionPlaneProbeAction.None, null);
        }
        else if (MeasurementTarget == null)
        {
            //  In this condition, the other checks about constructions with single inputs don't really apply
            if (touchedPlanes.Contains(ProjectionSettings.ProjectionPlane))
            {
                SetPlaneProbeAction(ProjectionPlaneProbeAction.Deselecting, ProjectionSettings.ProjectionPlane);
            }
            else
            {
                SetPlaneProbeAction(ProjectionPlaneProbeAction.Touching, GetPreferredPlaneForProbeAction(touchedPlanes));
            }
        }
        else
        {
            switch (MeasurementTarget)
            {
                case Construction construction:
                    if (!(construction.Behavior is ISingleInputPlanable))
                    {
                        if (touchedPlanes.Contains(ProjectionSettings.ProjectionPlane))
                        {
                            SetPlaneProbeAction(ProjectionPlaneProbeAction.Deselecting, ProjectionSettings.ProjectionPlane);
                        }
                        else
                        {
                            SetPlaneProbeAction(ProjectionPlaneProbeAction.Touching, GetPreferredPlaneForProbeAction(touchedPlanes));
                        }
                    }
                    else
                    {
                        // For single-input planable constructions, touching the plane already used
                        // as input offers Select. Otherwise the preferred touched plane is offered
                        // as the new input, unless its first consuming computable is the target
                        // itself.
                        var singleInputPlaneToy = construction.GetSingleInputPlaneToy();
                        if (singleInputPlaneToy != null && touchedPlanes.Contains(singleInputPlaneToy))
                        {
                            SetPlaneProbeAction(ProjectionPlaneProbeAction.Select, singleInputPlaneToy);
                        }
                        else
                        {
                            var preferredTouched = GetPreferredPlaneForProbeAction(touchedPlanes);
                            if (preferredTouched.GetFirstComputableForWhichIAmAnInput() == MeasurementTarget)
                            {
                                //  This would be a circular reference... dead end... can't do it...
                                SetPlaneProbeAction(ProjectionPlaneProbeAction.None, null);
                            }
                            else
                            {
                                SetPlaneProbeAction(ProjectionPlaneProbeAction.SelectAndNewConstruction, preferredTouched);
                            }
                        }
                    }

                    break;
            }
        }
    }

    private static PlaneToy GetPreferredPlaneForProbeAction(List<PlaneToy> nearbyPlanes)
    {
        // Falls back to the first touched plane; a later plane wins only if it is its own
        // construction's actual. For example, [A, B, C] where only C is its construction's actual
        // gives C, and if none is, A.
        var preferredTouched = nearbyPlanes[0];

        for (var i = 1; i < nearbyPlanes.Count; i++)
        {
            var plane = nearbyPlanes[i];
            if (plane.MyComputable is Construction construction)
            {
                if (construction.GetActual() == plane)
                {
                    preferredTouched = plane;
                    break;
                }
            }
        }

        return preferredTouched;
    }

    private async Task CheckAutoMeasTarget()
    {
        if (!AutoMeasurementTargetEnabled)
        {
            return;
        }

        var oldTarget = _measurementTarget;
        // .25 is passed as the search limit, and only Item1 of the returned pair is used. Nothing
        // happens when no different target is found.
        var newTarget = _facade.Building.FindClosestMeasurementTarget(_instVm.Toy, oldTarget, .25).Item1;

        if (newTarget == null || newTarget == oldTarget)
        {
            return;
        }

        //  play the sound right away because now we're waiting for confirmation
        _facade.InstManager.SoundManager?.OnMeasurementTargetChanged();


        var playTgt = _facade.PlayToysManager.GetFirstPlayMeasurementTargetForTarget(newTarget);
        _facade.PlayToysManager.SetActivePlayToy(playTgt);

        // This command runs directly through Do rather than through the accumulator, and local
        // state then catches up through UpdateForNewTarget.
        var cmd = new MeasurementTargetChangedCommand(_facade, oldTarget, newTarget, _instVm.Toy);

        cmd.Do(CancellationToken.None);

        UpdateForNewTarget(newTarget);
    }

    private void TriggerMeasurementIfWithinGuideEnvelope()
    {
        Ray guidanceRay = null;
        PhysicalToy nominal = null;

        bool pttModeIsAutoTrigger = false;
        // Only the auto-trigger flag is used here; the ray, nominal, settings and zone outputs are
        // discarded.
        bool currentMeasTgtIsGuidanceSensitive = IsGuidanceEnabledAndValid(ref guidanceRay, ref nominal, 
                    out IGeometryBehaviorSettingsViewModel geomBehaviorSettings, out bool isInsideZone, out pttModeIsAutoTrigger);

        if (currentMeasTgtIsGuidanceSensitive && pttModeIsAutoTrigger)
        {
            // Re-sends the instrument's last position update as a measurement.
            _instVm.LiveInstrument.SendLastUpdateAsMeasurement();
        };
    }


    public bool IsGuidanceEnabledAndValid(ref Ray currentGuidanceRay, ref PhysicalToy nominal, out IGeometryBehaviorSettingsViewModel geomBehaviorSettings, 
                                                        out bool isInsideZone, out bool autoTriggerMeasurement)
    {
        // Outputs start at their no-guidance values. geomBehaviorSettings is filled before
        // GuidanceEnabled is checked, so it stays set when false is returned further down.
        geomBehaviorSettings = null;
        isInsideZone = false;
        autoTriggerMeasurement = false;

        if (MeasurementTargetViewModel is not GeometryConstructionToyViewModel geomCon)
        {
            return false;
        }
        else
        {
            geomBehaviorSettings = geomCon.ConstructionBehaviorViewModel.Settings;
        }

        if (!geomBehaviorSettings.GuidanceEnabled)
        {
            return false;
        }

        var construction = geomCon.Toy;

        // Guidance needs a nominal and a ray from the last probe position toward it; without
        // either, the result is false.
        nominal = construction.GetNominalOrComputedNominal();
        if (nominal == null)
        {
            return false;
        }

        currentGuidanceRay = construction.GetGuidanceVectorToNominalOrComputedNominal(_instVm.Toy.LastPositionUpdate);

        if (currentGuidanceRay == null)
        {
            return false;
        }
        else
        {
            //  Determine an auto feature jump by whether we are inside the point guidance envelope
            if (geomBehaviorSettings is PointBehaviorSettingsViewModel pointBehaviorSettings)
            {
                // The envelope test is strict: with a GuidanceValue of 0.5, a ray of length 0.5 is
                // outside and 0.49 is inside.
                if (currentGuidanceRay.Length < pointBehaviorSettings.GuidanceValue)
                {
                    isInsideZone = true;
                }

                if (isInsideZone && 
                    pointBehaviorSettings.AutoTriggerMeasurementEnabled && 
                    construction.SinglePointMeasurement)
                {
                    // The first point of a single-point feature fires at once when inside the
                    // envelope. A later point fires only when the probe is nearer the nominal than
                    // the valid measured point is.
                    if (!construction.GetInputBucket()
                            .GetChildToysOfTypeAndDrillContainers<PointToy>().Any())
                    {
                        // We haven't measured anything.  Start automatically!
                        autoTriggerMeasurement = true;
                    }
                    else if (construction.GetActualPhysicalToy() is PointToy measuredPoint && 
                            measuredPoint.Valid)
                    {
                        //  Have we moved? If we have, then we're in a second point, steady state situation and because the target was in the envelope
                        //  (we backcheck for when the target originally went into envelope, to make sure there was a brief departure)
                        //  we want to go to the next point.

                        var fakeComparison = new TargetToy { Point = measuredPoint.Point };

                        // Example: a measured point 0.8 from the nominal with the probe now 0.3
                        // away gives 0.8 > 0.3 and triggers; equal lengths do not.
                        var lastGuidanceLength = construction.GetGuidanceVectorToNominalOrComputedNominal(fakeComparison).Length;

                        if (lastGuidanceLength > currentGuidanceRay.Length)
                        {
                            autoTriggerMeasurement = true;
                        }
                    }

                }
            }
        }

        return true;
    }

    public bool GetMeasuredPointPlacement(ObservationXyz observation, out Toy parent, out string name)
    {
        parent = null;
        name = null;

        // The RMS rejection runs before any session bookkeeping. With a tolerance of 0.05, an rms
        // of 0.06 is rejected and 0.05 is accepted; an observation without SamplingRms is never
        // rejected here.
        double? rms = observation.SamplingRms;
        if (rms.HasValue)
        {
            ApplicationSettings settings = OverwriteSettingsProfile<ApplicationSettings>.Instance;

            if (settings.RejectMeasurementIfOutsideRmsTolerance && rms > settings.MeasurementRmsRejectionTolerance)
            {
                _instVm.LiveInstrument.EnqueueNewPacket(
                    new InstPakMeasurementRejectedForReason { RejectionReason = MeasurementRejectionReason.RmsOutsideRejectTolerance, Payload = rms });
                return false;
            }
        }

        // A point with no open session gets a temporary accumulator, which
        // DiscardTemporaryAccumulatorIfApplicable closes after the point is placed or rejected.
        if (_measurementAccumulator == null)
        {
            logger.Error(
                "Had to new up an accumulator in GetMeasuredPointPlacement! This indicates a ProbingStarted packet was not sent before this point was received.");
            _measurementAccumulator = new MeasurementAccumulator(this);
            _isTemporaryAccumulator = true;
        }

        // Quick comparison gives each point its own new single-point construction, and the point
        // is always named with the first point name.
        if (Facade.State.QuickComparisonMode)
        {
            parent = MakeNewPointFeatureForQuickComparisonMode();
            name = FirstPointName;
            return true;
        }

        var tgt = _measurementTarget;

        // Without a target, a new feature is created and becomes the target; when that fails, the
        // rejection packet has already been queued.
        if (tgt == null)
        {
            if (!MakeNewFeatureAndSetAsMeasurementTarget())
            {
                return false;
            }
        }
        else //  Point is guidance traced, so construction needs specific consideration
        {
            Ray currentGuidanceRay = null;
            PhysicalToy nominal = null;

            if(IsGuidanceEnabledAndValid(
                    ref currentGuidanceRay, ref nominal, out var geomBehaviorSettings, out bool isInGuidanceEnvelope, out bool autoTriggerMeasurement))
            {
                if(geomBehaviorSettings is PointBehaviorSettingsViewModel pointBehaviorSettings)
                {
                    // With RestrictToGuideEnabled, a point outside the guidance envelope is
                    // refused; other behavior settings skip this check.
                    if (pointBehaviorSettings.RestrictToGuideEnabled && !isInGuidanceEnvelope)
                    {
                        _instVm.LiveInstrument.EnqueueNewPacket(
                            new InstPakMeasurementRejectedForReason { RejectionReason = MeasurementRejectionReason.OutsideGuidanceEnvelope });
                        DiscardTemporaryAccumulatorIfApplicable();
                        return false;
                    }
                }
            }

            // Single-point targets reuse NextMeasurementName without the uniqueness loop or
            // advancing it, and the count is pinned to 1.
            if (tgt.SinglePointMeasurement)
            {
                _currentMeasurementCount = 1;
                name = NextMeasurementName;
                parent = MeasurementTarget.GetMeasurementTarget();
                return true;
            }
            else if (AutoFeatureJumpEnabled &&
                     Facade.Building.IsMeasurementDistantFromFeature(observation, _instVm.Toy, (Toy)tgt,
                         OverwriteSettingsProfile<ApplicationSettings>.Instance.AutoFeatureJumpTolerance))
            {
                // Auto feature jump: a point far enough from the current feature, judged by the
                // AutoFeatureJumpTolerance setting, starts a new feature.
                if (!MakeNewFeatureAndSetAsMeasurementTarget())
                {
                    return false;
                }
            }
            else if (tgt.CanUseTargets)
            {
                //  nothing to do here
            }
            else
            {
                // A target that cannot take the point either refuses it or, when the setting
                // allows, is replaced by a new feature.
                if (OverwriteSettingsProfile<ApplicationSettings>.Instance.RejectMeasurementWhenFeatureIsInvalid)
                {
                    _instVm.LiveInstrument.EnqueueNewPacket(
                        new InstPakMeasurementRejectedForReason
                            { RejectionReason = MeasurementRejectionReason.CurrentFeatureIsInvalid });
                    DiscardTemporaryAccumulatorIfApplicable();
                    return false;
                }
                else
                {
                    if (!MakeNewFeatureAndSetAsMeasurementTarget())
                    {
                        return false;
                    }
                }
            }
        }

        //  Pick a name
        while (CurrentTargetMeasurementNamesInUse.Contains(NextMeasurementName.ToUpper()))
        {
            NextMeasurementName = NextMeasurementName.IncrementName(1);
        }

        // The name is taken only after skipping past every name already used under the target,
        // compared upper-cased. The next name is then advanced once and skipped forward again, so
        // it is unique for the following point.
        name = NextMeasurementName;
        parent = MeasurementTarget.GetMeasurementTarget();

        //  Get ready for the next one
        NextMeasurementName = NextMeasurementName.IncrementName(1);
        while (CurrentTargetMeasurementNamesInUse.Contains(NextMeasurementName.ToUpper()))
        {
            NextMeasurementName = NextMeasurementName.IncrementName(1);
        }

        // Reading CurrentMeasurementCount first reloads it from the target if it was reset to -1;
        // one is then added for this point.
        _currentMeasurementCount = CurrentMeasurementCount + 1;

        return true;
    }

    public void OnPointsTriggered(List<PointToy> triggeredPoints)
    {
        // Triggered points arrive as a batch: the count grows by the batch size, and each point's
        // holding cubby is recorded in the open accumulator, which must exist here.
        _currentMeasurementCount = CurrentMeasurementCount + triggeredPoints.Count;

        _instVm.LiveInstrument.EnqueueNewPacket(new InstPakPointCountChanged());

        foreach (var pt in triggeredPoints)
        {
            var cubby = pt.GetFirstHolderOfMe();
            _measurementAccumulator.AddCreatedCubby(cubby);

            MeasurementHistory.Push(pt);
        }

        DiscardTemporaryAccumulatorIfApplicable();
    }

    public void OnObservationReplaced(TargetToy tgt, Observation oldOb, Observation newOb)
    {
        // The swap becomes part of the session and is queued to the instrument for execution; this
        // requires an open accumulator.
        var cmd = new SwapTargetObservationCommand(_facade, tgt, oldOb, newOb);

        _measurementAccumulator.AddAndDoCommand(cmd);
    }

    public void OnMeasuredPointPlaced(TargetToy newPoint, bool wasReplacement)
    {
        // Marks the target as having measured points, which FinishCurrentFeature checks.
        _isMeasuringThisFeature = true;

        // A replacement keeps its existing cubby and name, so only new points extend the names
        // cache and the session's created cubbies.
        if (!wasReplacement)
        {
            CurrentTargetMeasurementNamesInUse.Add(newPoint.Name.ToUpper());
            var cubby = newPoint.GetFirstHolderOfMe();
            _measurementAccumulator.AddCreatedCubby(cubby);
        }

        //  This is a toy that was placed, it might need to be undone
        MeasurementHistory.Push(newPoint);

        // Advances the play list when the target is single-point or this point reaches its count
        // limit, for example the fourth point with a limit of 4. Automatic targeting, quick
        // comparison and iterative RPS alignment mode each suppress the advance.
        if (!AutoMeasurementTargetEnabled && !Facade.State.QuickComparisonMode && !Facade.State.IterativeRpsAlignmentMode && 
            ((MeasurementTarget?.SinglePointMeasurement ?? false) || CurrentMeasurementCount == MeasurementTargetCountLimit))
        {
            // Remeasuring out-of-tolerance targets, the play list stays on its remeasure step: the
            // advance goes to the running remeasure command, which sets the next target.
            if (Facade.State.RemeasureOutOfToleranceMode)
            {
                _facade.EventAggregator.GetEvent<OnAdvanceNextEvent>().Publish(newPoint);
            }
            else
            {
                var playToy = _facade.PlayToysManager.GetNextUnskippedPlayToy(false);

                //  In this case, we don't want to auto advance, because it's confusing, especially with GD&T behaviors
                var playVm = (IPlayToyViewModel)_facade.ViewModelManager.ViewModelForToy(playToy);
                // The flag is true only when a play view model exists and its AutomaticallyAdvance
                // is false; a null view model gives false.
                var cmd = new RunPlayToyCommand(_facade, playToy, playVm is { AutomaticallyAdvance: false });
                _measurementAccumulator.AddAndDoCommand(cmd);
            }
        }


        if (!wasReplacement)
        {
            // Count and RMS packets go to the instrument after the advance decision; a replacement
            // does not change the count.
            _instVm.LiveInstrument.EnqueueNewPacket(new InstPakPointCountChanged());
        }

        var rmsNullable = newPoint.GetLatestObservation().SamplingRms;
        if (rmsNullable.HasValue)
        {
            _instVm.LiveInstrument.EnqueueNewPacket(new InstPakPointWithRmsAdded { rms = rmsNullable.Value });
        }

        // This is the last step, so a temporary session closes only after everything above is
        // recorded.
        DiscardTemporaryAccumulatorIfApplicable();
    }

    public void OnInstrumentDisconnected()
    {
        // Only the history is dropped; the target and the session stay.
        _measurementHistory = null;
    }

    #endregion

    private void DiscardTemporaryAccumulatorIfApplicable()
    {
        // Closing goes through OnEndProbeScan, so the single point becomes its own
        // MeasurementAutoAddedCommand and any trigger target stops measuring.
        if (_isTemporaryAccumulator)
        {
            logger.Error("A temporary Accumulator was necessary for this measurement session!");
            _isTemporaryAccumulator = false;
            OnEndProbeScan();
        }
    }

    private void InternalSetMeasurementTarget(IMeasurementTarget newTarget, PlayMeasurementTarget newPlayMeasTgt)
    {
        // Both commands are recorded in the session and queued for execution in this order: the
        // play toy first, then the target change. Local state is updated immediately without
        // waiting for them, and an open accumulator is required.
        var setPtCmd = new SetActivePlayToyCommand(_facade, newPlayMeasTgt, true);
        _measurementAccumulator.AddAndDoCommand(setPtCmd);

        var chgTgtCmd = new MeasurementTargetChangedCommand(_facade, _measurementTarget, newTarget, _instVm.Toy);
        _measurementAccumulator.AddAndDoCommand(chgTgtCmd);

        UpdateForNewTarget(newTarget);
    }

    public void SetMeasurementTarget(IMeasurementTarget newTarget)
    {
        // The same target is a no-op; otherwise the outgoing feature may first become the
        // projection plane.
        if (newTarget == MeasurementTarget)
        {
            return;
        }

        FinishCurrentFeature();

        UpdateForNewTarget(newTarget);
    }

    private void UpdateForNewTarget(IMeasurementTarget newTarget)
    {
        // The steps are ordered: the old target is ended before the field changes, and caches are
        // cleared before EnsureUniqueMeasurementName, so names are checked against the new
        // target's children.
        _isMeasuringThisFeature = false;

        // The quick-comparison test sees the target as passed in, before the input-bucket redirect
        // below.
        if (Facade.State.QuickComparisonMode &&
            !(newTarget is InputBucket inp && inp.GetParent() is ComparisonToy))    //  SurfaceComparison mode uses the same workflow as QuickComparison; specifically it doesn't go into this mode.
        {
            //  This has to be a temporary change.
            //  The UI can be put in this mode, but will effect other changes if we don't leave this mode
            Facade.State.QuickComparisonMode = false;
        }

        if (_measurementTarget is MeasurementTriggerToy mtt)
        {
            var inst = _instVm.Toy;
            mtt.EndMeasuring(inst);
            _instVm.LiveInstrument?.EndMeasurementTriggerMode();
        }

        //  An input bucket gives way to the measurement target that owns it, unless it is one of the excluded buckets
        if (newTarget is InputBucket inputBucket)
        {
            // A bucket whose holder tag is neither Nominal nor ClippingPlane hands over to its
            // parent when that parent is a measurement target other than an InputBucket or
            // ComparisonToy; otherwise the bucket itself stays the target.
            var newChildTag = inputBucket.GetFirstHolderOfMe().ChildTag;
            if (newChildTag != PrescribedChild.Nominal && newChildTag != PrescribedChild.ClippingPlane)
            {
                if (inputBucket.GetParent() is IMeasurementTarget measTgt && 
                        !(measTgt is InputBucket || measTgt is ComparisonToy))
                {
                    newTarget = measTgt;
                }
            }
        }


        Interlocked.Exchange(ref _measurementTarget, newTarget);

        ClearCache();

        _measurementHistory = null;

        if (newTarget != null)
        {
            // A trigger target puts the instrument into trigger mode instead of preparing a point
            // name.
            if (newTarget is MeasurementTriggerToy)
            {
                _instVm.LiveInstrument?.BeginMeasurementTriggerMode();
            }
            else
            {
                EnsureUniqueMeasurementName();
            }
        }

        // Both the instrument and the building are notified even when the new target is null.
        _instVm.LiveInstrument?.EnqueueNewPacket(new InstPakMeasurementTargetChanged());

        _facade.Building.AddNotificationToQueue(new MeasurementTargetUpdated(_instVm.Toy, _measurementTarget));
    }

    private void FinishCurrentFeature()
    {
        // Runs only in Projecting mode, and only after a point was placed into this target. Plane
        // features, and auto features whose computed actual is a plane, become the projection
        // plane, except plane features that clip clouds.
        if (ProjectionSettings.SelectedProjectionMode == ProjectionMode.Projecting && _isMeasuringThisFeature)
        {
            if (!(_measurementTarget is GeometryConstruction construction))
            {
                //  do nothing, no cc available
            }

            else
            {
                var behavior = construction.Behavior;
                if (behavior is PlaneBehavior)
                {
                    var pt = (PlaneToy)construction.GetActual();

                    //  clouds will use the CC if we try to use it as a projeciton plane; that is bad; it confuses the user
                    if (!pt.GetCloudsWeClip().Any())
                    {
                        ProjectionSettings.ProjectionPlane = pt;
                    }
                }
                else if (behavior is AutoFeatureBehavior)
                {
                    // An auto feature is computed first, so its actual shows whether it resolved
                    // to a plane.
                    construction.Compute(new ComputeInformation(_facade.Building, new ToyRemover(_facade.Building)));

                    var pt = construction.GetActual() as PlaneToy;
                    if (pt != null)
                    {
                        ProjectionSettings.ProjectionPlane = pt;
                    }
                }
            }
        }
    }

    private void EnsureUniqueMeasurementName()
    {
        // With the control on, the user's typed text is taken as the candidate; with it off, the
        // name is reset to the default.
        if (_nextPointNameControlIsEnabled)
        {
            NextMeasurementName = NextMeasurementNameDisplay.BindableText;
        }
        else
        {
            NextMeasurementName = null;
        }

        EnsureNextNameExistsAndIsUnique();
    }

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("MeasurementController");

    private class Wrapper<T>
    {
        public readonly T _thing;

        public Wrapper(T thing)
        {
            _thing = thing;
        }
    }

    /// <summary>
    /// Collects one probe scan's work: commands recorded through AddAndDoCommand and cubbies
    /// created along the way. It also takes a snapshot of the projection plane, next feature name,
    /// next point name and target when the session opens; FinishMeasurementSession pairs that
    /// snapshot with the values at close.
    /// </summary>
    private class MeasurementAccumulator
    {
        private readonly List<ICommandBase> _commands = new List<ICommandBase>();
        private readonly List<Cubby> _createdCubbies = new List<Cubby>();

        private readonly MeasurementController _owningController;
        private readonly ConstructionHelper<PlaneToy> _startingProjectionPlane;
        private readonly string _startingFeatureName;
        private readonly string _startingPointName;
        private readonly IMeasurementTarget _startingMeasurementTarget;

        public MeasurementAccumulator(MeasurementController owningController)
        {
            _owningController = owningController;

            _startingProjectionPlane = new ConstructionHelper<PlaneToy>(_owningController.ProjectionSettings.ProjectionPlane);
            _startingFeatureName = _owningController.NextFeatureName;
            _startingPointName = _owningController.NextMeasurementName;
            _startingMeasurementTarget = _owningController._measurementTarget;
        }

        public ICommandBase FinishMeasurementSession()
        {
            // An empty session produces no command, so a scan that placed nothing leaves no
            // command behind.
            if (!_commands.Any() && !_createdCubbies.Any())
            {
                return null; //  do nothing
            }

            var facade = _owningController._facade;
            // Final values are read from the controller at close, after any target or name changes
            // the session made.
            var finalProjectionPlane = new ConstructionHelper<PlaneToy>(_owningController.ProjectionSettings.ProjectionPlane);
            var finalFeatureName = _owningController.NextFeatureName;
            var finalPointName = _owningController.NextMeasurementName;
            var finalMeasurementTarget = _owningController._measurementTarget;

            // The description is Measurement when anything was created, and otherwise
            // Replace_Measurement, as for a session that only swapped observations.
            return new MeasurementAutoAddedCommand(facade, _owningController._instVm.Toy, _commands, _createdCubbies, _startingFeatureName, finalFeatureName,
                    _startingPointName, finalPointName, _startingMeasurementTarget, finalMeasurementTarget, _startingProjectionPlane,
                    finalProjectionPlane)
            {
                Description = _createdCubbies.Any() ? Strings.Measurement : CommandStrings.Replace_Measurement
            };
        }

        public void AddAndDoCommand(ICommandBase cmd)
        {
            // The command is only recorded here and queued to the instrument; this method does not
            // execute it directly.
            _commands.Add(cmd);

            //  Also send to east, which in case of activity confrontation, will force things.
            _owningController._instVm.LiveInstrument.EnqueueNewPacket(new InstPakCommandForDoExecution { command = cmd });
        }

        public void AddCreatedCubby(Cubby cubby)
        {
            _createdCubbies.Add(cubby);
        }
    }

    #region Interactions with the building

    private void EnsureNextNameExistsAndIsUnique()
    {
        // A null name is reset to the default, chosen by whether the target is a Cloud, and
        // returned without the uniqueness loop. Any other name is advanced until its upper-cased
        // form is unused.
        if (NextMeasurementName == null)
        {
            NextMeasurementName = (_measurementTarget is Cloud ? FirstScanPassName : FirstPointName);
            return;
        }

        while (CurrentTargetMeasurementNamesInUse.Contains(NextMeasurementName.ToUpper()))
        {
            NextMeasurementName = NextMeasurementName.IncrementName(1);
        }
    }

    private bool MakeNewFeatureAndSetAsMeasurementTarget()
    {
        // The outgoing feature is finished before the SPC check, so even a rejected attempt may
        // have changed the projection plane.
        FinishCurrentFeature();

        //  Can't just check the control node... may be dealing with stuff before activation
        if (!_facade.SPCManager.ControlNodeIsActive)
        {
            _instVm.LiveInstrument.EnqueueNewPacket(new InstPakMeasurementRejectedForReason
                { RejectionReason = MeasurementRejectionReason.SPCNotStarted });
            DiscardTemporaryAccumulatorIfApplicable();
            return false;
        }

        var bldg = _facade.Building;
        Toy result;
        Cubby featureCubby;

        Toy projectionPlane = null;            //  Null plane means no projection plane, which is dependent on behavior info
        PlayMeasurementTarget newPlayMeasurementTarget = null;

        var allowCreationOfNewPlayToys = _facade.State.AllowCreationOfNewPlayToys;
        // Sticky mode reuses the last chosen behavior; otherwise a new AutoFeatureBehavior is
        // used. Without the name control, the feature name is the behavior's descriptive name plus
        // "1".
        var featureBehavior = UseStickyFeatures ? LastStickyBehavior.MakeCopy() : new AutoFeatureBehavior();

        if (featureBehavior != null)
        {
            var name = NextFeatureNameControlIsEnabled ? GetNextUniqueFeatureName() : featureBehavior.DescriptiveName + "1";

            // Single-input planable behaviors get a projection plane input. PlanePerFeature
            // creates a new plane construction, and also its own play target when allowed; other
            // modes reuse the current projection plane, which may be null.
            if (featureBehavior is ISingleInputPlanable)
            {
                //  Current projection setting needs to be taken into account here

                if (ProjectionSettings.SelectedProjectionMode == ProjectionMode.PlanePerFeature)
                {
                    var planeFeatureCubby = bldg.AddConstruction(Strings.ProjectionPlane + "1", new PlaneBehavior());
                    projectionPlane = planeFeatureCubby.GetToy();
                    _measurementAccumulator.AddCreatedCubby(planeFeatureCubby);

                    if (allowCreationOfNewPlayToys)
                    {
                        newPlayMeasurementTarget = new PlayMeasurementTarget();
                        var playTgtCubby = bldg.AddToy(_facade.PlayToysManager.ActivePlayList, Strings.Set_Measurement_Target, newPlayMeasurementTarget);
                        newPlayMeasurementTarget.SetData((MetrologyBuildingToy)projectionPlane);
                        _measurementAccumulator.AddCreatedCubby(playTgtCubby);
                    }
                }
                else
                {
                    projectionPlane = ProjectionSettings.ProjectionPlane;
                }
            }

            featureCubby = bldg.AddConstruction(name, featureBehavior);
            result = featureCubby.GetToy();

            if (projectionPlane != null)
            {
                // A construction plane contributes its actual toy to the input bucket; any other
                // plane is added itself.
                var input = ((Construction)result).GetInputBucket();

                if (projectionPlane is Construction cons)
                {
                    input.AddChild(new Cubby(cons.GetActual()));
                }
                else
                {
                    input.AddChild(new Cubby(projectionPlane));
                }
            }
        }
        else
        {
            // Reached when the behavior is null: a point group is created instead.
            var name = NextFeatureNameControlIsEnabled ? GetNextUniqueFeatureName() : Strings.PtGroup1;

            featureCubby = bldg.AddPointGroup(name);
            result = featureCubby.GetToy();
        }

        // The feature cubby is recorded after any plane cubby, so both belong to the same session.
        _measurementAccumulator.AddCreatedCubby(featureCubby);


        if (NextFeatureNameControlIsEnabled)
        {
            // Marks the view model as user-named once it is wrapped, since the name came from the
            // name control.
            _facade.ViewModelManager.OnToyWrapped(result, vm => { vm.NameChangedByUser = true; });
        }

        // Without new play toys, the target is set locally only: the projection plane when it is a
        // measurement target, otherwise the new feature.
        if (!allowCreationOfNewPlayToys)
        {
            var newTgt = projectionPlane as IMeasurementTarget ?? (IMeasurementTarget)result;
            UpdateForNewTarget(newTgt);
            return true;
        }

        var featurePlayMeasurementTarget = new PlayMeasurementTarget();
        var tgtCubby = bldg.AddToy(_facade.PlayToysManager.ActivePlayList, Strings.Set_Measurement_Target, featurePlayMeasurementTarget);
        featurePlayMeasurementTarget.SetData((MetrologyBuildingToy)result);
        _measurementAccumulator.AddCreatedCubby(tgtCubby);

        // The feature's play target is added in both cases. With a newly made plane, the plane's
        // play target becomes active and the plane is measured first; otherwise the feature's play
        // target becomes active.
        if (newPlayMeasurementTarget != null)
        {
            InternalSetMeasurementTarget(projectionPlane as IMeasurementTarget, newPlayMeasurementTarget);
        }
        else
        {
            InternalSetMeasurementTarget(result as IMeasurementTarget, featurePlayMeasurementTarget);
        }

        return true;
    }

    private Toy MakeNewPointFeatureForQuickComparisonMode()
    {
        var bldg = _facade.Building;

        // Each quick-comparison point gets its own single-point construction under the current
        // target. Its criteria are set to surface comparison and pushed to the criteria panel once
        // its view model exists.
        var behavior = new PointBehavior { DesiredConstructionMethod = ConstructionMethod.SinglePoint };

        var name = NextFeatureNameControlIsEnabled ? GetNextUniqueFeatureName() : PropertyStrings.SurfaceComparison;

        var comparisonCubby = bldg.AddConstruction((Toy)_measurementTarget, name, behavior);
        var comparison = (Construction)comparisonCubby.GetToy();
        _facade.ViewModelManager.OnToyWrapped(comparison, tvm =>
        {
            var comparisonTvm = (SurfaceComparisonPointViewModel)tvm;
            comparisonTvm.ActiveCriteria.Clear();
            comparisonTvm.ActiveCriteria.SetOrAddActiveStartingState(Criteria.SurfaceComparison, true);

            //  This is jank;  I feel like it would be better managed somewhere else... is hard to tell,
            //  but this is certainly problematic to have "UserActions" living inside command instances.
            //  Bad form.
            ((PushToCriteriaPanelUserAction)_facade.UserActions.PushToCriteriaPanelUserAction).PushToCriteriaPanel(new List<IToyViewModel>{ comparisonTvm }, false);
        });

        _measurementAccumulator.AddCreatedCubby(comparisonCubby);

        var playToy = new PlayMeasurementTarget();
        var playCubby = bldg.AddToy(_facade.PlayToysManager.ActivePlayList, Strings.Set_Measurement_Target, playToy);
        playToy.SetData(comparison);
        _measurementAccumulator.AddCreatedCubby(playCubby);


        if (NextFeatureNameControlIsEnabled)
        {
            _facade.ViewModelManager.OnToyWrapped(comparison, vm => vm.NameChangedByUser = true);
        }

        // The input bucket, created if needed, is returned as the parent for the point.
        return comparison.GetInputBucketOrAdd();
    }

    public bool GetScanPassPlacement(out Toy parent)
    {
        // Queues the rejection packet and returns false, so each rejection is a single return.
        bool RejectMeasurement(MeasurementRejectionReason reason)
        {
            _instVm.LiveInstrument.EnqueueNewPacket(new InstPakMeasurementRejectedForReason { RejectionReason = reason });
            return false;
        }

        parent = null;

        // Scan passes are refused outright in quick comparison and iterative RPS alignment modes.
        if (Facade.State.QuickComparisonMode || Facade.State.IterativeRpsAlignmentMode)
        {
            return RejectMeasurement(MeasurementRejectionReason.CurrentFeatureIsInvalid);
        }

        var spcIsInactive = !_facade.SPCManager.ControlNodeIsActive;

        // With no target, a new cloud is made if SPC is active. A target that cannot hold clouds
        // is refused when the invalid-feature setting is on, refused again when SPC is inactive,
        // and otherwise replaced by a new cloud.
        if (_measurementTarget == null)
        {
            if (!spcIsInactive)
            {
                return MeasureIntoNewCloud(out parent);
            }
            else
            {
                return RejectMeasurement(MeasurementRejectionReason.SPCNotStarted);
            }
        }

        else if (!_measurementTarget.CanUseClouds)
        {
            if (OverwriteSettingsProfile<ApplicationSettings>.Instance.RejectMeasurementWhenFeatureIsInvalid)
            {
                return RejectMeasurement(MeasurementRejectionReason.CurrentFeatureIsInvalid);
            }
            else if (spcIsInactive)
            {
                return RejectMeasurement(MeasurementRejectionReason.SPCNotStarted);
            }
            else
            {
                return MeasureIntoNewCloud(out parent);
            }
        }

        // The accumulator is created only after the target checks, and MeasureIntoNewCloud opens
        // its own.
        if (_measurementAccumulator == null)
        {
            _measurementAccumulator = new MeasurementAccumulator(this);
        }

        switch (_measurementTarget)
        {
            case Cloud cloud:
                parent = cloud;
                break;

            // Non-cloud targets reuse the first CloudWithInputs found under them; otherwise a new
            // one is added.
            default:
                var cloudWithInputs = _measurementTarget
                    .GetMeasurementTarget()
                    .GetChildToysOfTypeAndDrillContainers<CloudWithInputs>()
                    .FirstOrDefault();

                if (cloudWithInputs != null)
                {
                    parent = cloudWithInputs;
                    break;
                }

                ApplicationSettings profile = OverwriteSettingsProfile<ApplicationSettings>.Instance;

                Cubby newCloudCubby;
                bool isInputPlane = false;
                // A plane construction held, past any drillable containers, by an Input-tagged
                // bucket gets its new cloud without a clipping plane; other targets get one.
                if (_measurementTarget is GeometryConstruction gt && gt.Behavior is PlaneBehavior)
                {
                    Thing holderOfMe = ((Thing)_measurementTarget).GetParent();

                    while (!(holderOfMe is Toy) && holderOfMe is IDrillableContainer)
                    {
                        holderOfMe = holderOfMe.GetParent();
                    }

                    if (holderOfMe is InputBucket ib && ib.GetFirstHolderOfMe().ChildTag == PrescribedChild.Input)
                    {
                        isInputPlane = true;
                    }
                }

                // A voxel size of 0 is passed when voxelizing new clouds is off.
                double voxelSizeForNewCloud = profile.VoxelizeNewClouds ? profile.NewCloudVoxelSize : 0d;

                // Falls back to an empty name when Strings.Cloud1 is null.
                newCloudCubby = _facade.Building.AddCloudWithInputs(_measurementTarget.GetMeasurementTarget(), Strings.Cloud1 ?? "", voxelSizeForNewCloud, !isInputPlane, true);
                ((CloudWithInputs)newCloudCubby.Data).PreserveRawDataOnSave = profile.PreserveRawDataOnSave;
                _measurementAccumulator.AddCreatedCubby(newCloudCubby);

                parent = newCloudCubby.Data;
                break;
        }


        return true;
    }

    private bool MeasureIntoNewCloud(out Toy parent)
    {
        if (_measurementAccumulator == null)
        {
            _measurementAccumulator = new MeasurementAccumulator(this);
        }

        // The new cloud sits under the building's data node, gets a clipping plane and becomes the
        // target, which is then returned as the parent.
        MakeNewCloudAndSetAsMeasurementTarget(_facade.Building.DataNode);

        parent = (Toy)MeasurementTarget;
        return true;
    }

    private void MakeNewCloudAndSetAsMeasurementTarget(Toy parentToy, string optionalNewCloudName = null, bool addClippingPlane = true)
    {
        FinishCurrentFeature();

        var bldg = _facade.Building;

        if (optionalNewCloudName == null)
        {
            // Without an explicit name, the unique feature name is used when the name control is
            // on, and Strings.Cloud1 otherwise.
            optionalNewCloudName = NextFeatureNameControlIsEnabled ? GetNextUniqueFeatureName() : Strings.Cloud1;
        }

        ApplicationSettings profile = OverwriteSettingsProfile<ApplicationSettings>.Instance;

        double voxelSizeForNewCloud = profile.VoxelizeNewClouds ? profile.NewCloudVoxelSize : 0d;

        var cloudCubby = bldg.AddCloudWithInputs(parentToy, optionalNewCloudName, voxelSizeForNewCloud, addClippingPlane, profile.PreserveRawDataOnSave);
        _measurementAccumulator.AddCreatedCubby(cloudCubby);

        var cloud = (CloudWithInputs)cloudCubby.GetToy();

        // Without play toys, the cloud becomes the target locally and no play targets are added.
        if (!_facade.State.AllowCreationOfNewPlayToys)
        {
            UpdateForNewTarget(cloud);
            return;
        }

        // The clipping plane's play target is added before the cloud's, so it comes first in the
        // play list. First() requires the bucket to hold at least one child whenever a clipping
        // plane was requested.
        if (addClippingPlane)
        {
            var clippingPlane = ((Construction)cloud.GetClippingPlaneBucket().GetDirectChildToys().First());
            var playClipPlane = new PlayMeasurementTarget();
            
            var playClipPlaneCubby = bldg.AddToy(_facade.PlayToysManager.ActivePlayList, Strings.Set_Measurement_Target, playClipPlane);
            playClipPlane.SetData(clippingPlane);
            _measurementAccumulator.AddCreatedCubby(playClipPlaneCubby);
        }

        var newPlayMeasurementTarget = new PlayMeasurementTarget();

        var playCloudCubby = bldg.AddToy(_facade.PlayToysManager.ActivePlayList, Strings.Set_Measurement_Target, newPlayMeasurementTarget);
        newPlayMeasurementTarget.SetData(cloud);
        _measurementAccumulator.AddCreatedCubby(playCloudCubby);

        InternalSetMeasurementTarget(cloud, newPlayMeasurementTarget);
    }

    public void SetNewFeatureAsMeasurementTarget(GeometryBehavior behavior, bool createCloudForMeasurementTarget)
    {
        FinishCurrentFeature();

        // Any open session is closed first, so the new feature starts a session of its own.
        if (_measurementAccumulator != null)
        {
            EndMeasurementSession();
        }

        _measurementAccumulator = new MeasurementAccumulator(this);

        var building = _facade.Building;

        var featureCubby = building.AddConstruction(behavior.DescriptiveName, behavior);
        var feature = (Construction)featureCubby.GetToy();

        _measurementAccumulator.AddCreatedCubby(featureCubby);

        // The cloud goes into the feature's input bucket without a clipping plane and is not
        // recorded as a created cubby.
        if (createCloudForMeasurementTarget)
        {
            ApplicationSettings profile = OverwriteSettingsProfile<ApplicationSettings>.Instance;

            double voxelSizeForNewCloud = profile.VoxelizeNewClouds ? profile.NewCloudVoxelSize : 0d;
            //  Also stuff those observations on this cloud
            building.AddCloudWithInputs(feature.GetInputBucketOrAdd(), Strings.Cloud1, voxelSizeForNewCloud, false, true);
        }

        if (_facade.State.AllowCreationOfNewPlayToys)
        {
            var newPlayMeasurementTarget = new PlayMeasurementTarget();
            var playTgtCubby = building.AddToy(_facade.PlayToysManager.ActivePlayList, Strings.Set_Measurement_Target, newPlayMeasurementTarget);
            newPlayMeasurementTarget.SetData(feature);
            _measurementAccumulator.AddCreatedCubby(playTgtCubby);

            InternalSetMeasurementTarget(feature, newPlayMeasurementTarget);
        }
        else
        {
            UpdateForNewTarget(feature);
        }
    }


    public void SetNewCloudAsMeasurementTarget()
    {
        if (_measurementAccumulator == null)
        {
            _measurementAccumulator = new MeasurementAccumulator(this);
        }

        // Unlike MeasureIntoNewCloud, this adds no clipping plane.
        MakeNewCloudAndSetAsMeasurementTarget(_facade.Building.DataNode, null, false);
    }

    public void ClearMeasurementTarget()
    {
        SetMeasurementTarget(null);
    }

    public void OnProbedCloudPointPlaced(int pointsAdded)
    {
        // From -1 the count takes pointsAdded; after that, each call adds exactly one whatever
        // pointsAdded is. For example, calls with 50 and then 50 give 50, then 51.
        if (_currentMeasurementCount == -1)
        {
            _currentMeasurementCount = pointsAdded;
        }
        else
        {
            _currentMeasurementCount++;
        }

        _instVm.LiveInstrument.EnqueueNewPacket(new InstPakPointCountChanged());
    }

    public void OnScanPassPlaced(ScanPassToy passToy)
    {
        // Resets the count so the next read reloads it from the target, records the pass, and
        // closes the session at once, so every pass becomes its own command.
        _currentMeasurementCount = -1;

        MeasurementHistory.Push(passToy);

        if (_measurementAccumulator == null)
        {
            _measurementAccumulator = new MeasurementAccumulator(this);
        }

        _measurementAccumulator.AddCreatedCubby(passToy.GetFirstHolderOfMe());

        EndMeasurementSession();
    }

    #endregion

    public bool CanChangeFeatureType
    {
        get => _canChangeFeatureType;
        private set
        {
            if (value == _canChangeFeatureType)
            {
                return;
            }

            _canChangeFeatureType = value;
            RaisePropertyChanged(nameof(CanChangeFeatureType));
        }
    }

    public List<SwappableBehavior> ChangeableFeatureTypes => ConstructionHelper.UserSwappableBehaviors;

    /// <summary>
    /// Built once and reset by UpdateUIForMeasurementTargetChange; it changes the geometry type
    /// only when the target's view model is a construction view model.
    /// </summary>
    public ICommand SetFeatureType => _setFeatureType ??
                                      (_setFeatureType = new DelegateCommand<SwappableBehavior>(
                                          beh =>
                                          {
                                              if (MeasurementTargetViewModel is IConstructionToyVmBase cvm)
                                              {
                                                  cvm.GeometryType.CurrentSelection = beh;
                                              }
                                          }));

    public IAsyncCommand DeleteLastMeasurement
    {
        get
        {
            if (_deleteLastMeasurement == null)
            {
                // Enabled while the history holds any toy that is still connected.
                _deleteLastMeasurement = new AsyncDelegateCommand(
                    async _ =>
                    {
                        var removalCommand = new DeleteLastMeasurementCommand(_facade, _instVm);
                        await removalCommand.Run();

                    },
                    _ => MeasurementHistory.GetAllItems().Any(measuredToy => !measuredToy.IsDisconnected()));
            }

            return _deleteLastMeasurement;
        }
    }

    public IAsyncCommand PerformProjectionPlaneProbeAction
    {
        get
        {
            if (_performProjectionPlaneProbeAction == null)
            {
                // Runs the instrument's probe-action handler with no can-execute predicate. The
                // lambda has no await, so it returns as soon as the work is handed to the thread
                // pool.
                _performProjectionPlaneProbeAction = new AsyncDelegateCommand(
                    async _ => { OnDeleteLastRequestedByInstrument(); }, null);
            }

            return _performProjectionPlaneProbeAction;
        }
    }

    public void OnDeleteLastRequestedByInstrument()
    {
        // The work runs on the thread pool and reads PlaneProbeAction when it starts, so it acts
        // on the action current at that moment. Each plane action runs its command to completion,
        // re-evaluates the touched planes and plays a sound.
        Task.Run(() =>
        {
            switch (PlaneProbeAction)
            {
                case ProjectionPlaneProbeAction.Select:
                    // Select clears the target construction's projection plane by passing null;
                    // the cast holds because Select is only chosen for Construction targets.
                    new SetProjectionPlaneCommand(_facade, null, ((Construction)MeasurementTarget).Yield()).Run().Wait();
                    UpdateProjectionPlaneProximityCapability();
                    _facade.InstManager.SoundManager?.OnInstrumentRemovedLastProjectionPlane();
                    return;

                case ProjectionPlaneProbeAction.Deselecting:
                    // Deselecting keeps Projecting mode with no plane, while Touching below passes
                    // the touched plane.
                    new SetProjectionModeSettingsCommand(_facade, ProjectionMode.Projecting, null,
                        _facade.ProjectionPlaneSelector.DataContext.ProjectionSettings).Run().Wait();
                    UpdateProjectionPlaneProximityCapability();
                    _facade.InstManager.SoundManager?.OnInstrumentRemovedLastProjectionPlane();
                    return;

                case ProjectionPlaneProbeAction.Touching:
                    new SetProjectionModeSettingsCommand(_facade, ProjectionMode.Projecting, PlaneForProbeAction,
                        _facade.ProjectionPlaneSelector.DataContext.ProjectionSettings).Run().Wait();
                    UpdateProjectionPlaneProximityCapability();
                    _facade.InstManager.SoundManager?.OnProbeMeasurement();
                    return;

                case ProjectionPlaneProbeAction.SelectAndNewConstruction:
                    // Sets the touched plane as the construction's projection plane.
                    new SetProjectionPlaneCommand(_facade, PlaneForProbeAction, ((Construction)MeasurementTarget).Yield()).Run().Wait();
                    UpdateProjectionPlaneProximityCapability();
                    _facade.InstManager.SoundManager?.OnProbeMeasurement();

                    return;

                case ProjectionPlaneProbeAction.None:
                default:
                    // With no plane action, the last connected measurement is deleted, or the play
                    // list steps back when there is none.
                    if (MeasurementHistory.GetAllItems().Any(measuredToy => !measuredToy.IsDisconnected()))
                    {
                        var removalCommand = new DeleteLastMeasurementCommand(_facade, _instVm);
                        removalCommand.Run();
                    }
                    else
                    {
                        _facade.PlayToysManager.PlayPrevious();
                    }

                    return;
            }
        });
    }

    public string XofNCount
    {
        get
        {
            // Empty with no target, the point count for a cloud, X of N when a limit is set, and
            // otherwise the plain count. For example, a limit of 5 and a count of 3 formats
            // Strings.XofN with 3 and 5, while a limit of 0 and a count of 1234 gives 1234 with
            // the current culture's grouping.
            if (_measurementTarget == null)
            {
                return string.Empty;
            }

            if (_measurementTarget is Cloud cloud)
            {
                return cloud.PointCount.ToString("N0");
            }

            return MeasurementTargetCountLimit > 0 ? string.Format(Strings.XofN, CurrentMeasurementCount, MeasurementTargetCountLimit) : $"{CurrentMeasurementCount:N0}";
        }
    }

    public string ScanBufferPointCount
    {
        get
        {
            // Zero and the initial -1 both show as empty text.
            if (_currentScanCount > 0)
            {
                return $"{_currentScanCount:N0}";
            }
            else
            {
                return string.Empty;
            }
        }
    }

    public void OnScanBufferPointCountChanged(int count)
    {
        _currentScanCount = count;
        RaisePropertyChanged(nameof(ScanBufferPointCount));
    }

    public void OnContainerContentsChanged()
    {
        // A container change keeps the cached count limit but reloads the names in use and the
        // count before the next name is checked.
        ClearParentContainerCache();
        EnsureUniqueMeasurementName();
        UpdateUIForPointCountChange();
    }

    private void ClearCache()
    {
        // Full reset on a target change: the limit, the names in use and the count.
        _measurementTargetCountLimit = null;
        ClearParentContainerCache();
    }

    private void ClearParentContainerCache()
    {
        _currentTargetMeasurementNamesInUse = null;

        _currentMeasurementCount = -1;
    }

    public void UpdateUIForMeasurementTargetChange()
    {
        var tgt = _measurementTarget;

        if (tgt is Construction cons)
        {
            // Only user-swappable construction behaviors allow a feature-type change.
            CanChangeFeatureType = ConstructionHelper.IsUserSwappable(cons.Behavior);
        }
        else
        {
            CanChangeFeatureType = false;
        }

        _setFeatureType = null; // force recalculation

        if (tgt == null)
        {
            RaisePropertyChanged(nameof(MeasurementTargetViewModel));
        }
        else
        {
            // The view-model property is announced once the target's view model is wrapped.
            _facade.ViewModelManager.OnToyWrapped((Toy)tgt, _ => RaisePropertyChanged(nameof(MeasurementTargetViewModel)));
        }

        // Raised again unconditionally, even when the setter above saw no change.
        RaisePropertyChanged(nameof(CanChangeFeatureType));
        UpdateUIForPointCountChange();
    }


    public void UpdateUIForPointCountChange()
    {
        // CanExecuteChanged is queued on the dispatcher rather than raised inline.
        GarsaliaLightVmBase.Dispatcher.BeginInvoke(() => { DeleteLastMeasurement.RaiseCanExecuteChanged(); });

        // The name display is refreshed only while the name control is on.
        if (NextPointNameControlIsEnabled)
        {
            _facade.RequestRefresh(NextMeasurementNameDisplay);
        }

        if (_measurementTarget != null)
        {
            RaisePropertyChanged(nameof(XofNCount));
        }
    }

    public void UpdateUIForRejectedMeasurements()
    {
        // Only the scan buffer text is refreshed.
        RaisePropertyChanged(nameof(ScanBufferPointCount));
    }
}
