/*
 * Presents one cross-section cut in the UI. It exposes the cut plane name, view options and the
 * cut's global error statistics as display properties, and it supplies the camera and the set of
 * items that a separate cross-section view draws. The reverse-view toggle, the show-view button
 * and deletion all go to CrossSectionCutViewsManager. The graphic settings and ShowCurves are
 * serialized. After a restore or a facade assignment, the settings are re-initialised and the
 * frozen-display property is rebuilt.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Dimensions;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic;
using UI.Interfaces.Commands.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.Helpers;
using DefaultTemplates = UI.BusinessLogic.Mapping.PreferedTemplates;

namespace UI.BusinessLogic.ViewModels.Toys;

[Blur("CrossSectionCutToyViewModel", 0)]
public class CrossSectionCutToyViewModel : ToyViewModel<CrossSectionCutToy>, IAppearInGraphics, IVmDuplicationPostProcessing, IRespondToRename
{
    /// <summary>
    /// Created with the cross-section defaults in the main constructor, or read back in the
    /// deserializing constructor. Several members cast it to the concrete GraphicSettings to reach
    /// its callouts.
    /// </summary>
    private readonly UI.Interfaces.Graphics.IGraphicSettings _graphicSettings;
    private ContainerDetail _statisticsGroup;
    private TextValue _cutPlaneNameDisplay;
    private BoolValue _reverseView;
    private BoolValue _showCurvesDisplay;
    private ButtonValue _showCutView;
    private IntValue _cutPointCount;
    private LengthValue _maxError;
    private LengthValue _minError;
    private LengthValue _cutRms;
    private LengthValue _maxAbsoluteError;
    private BoolValue _isOutsideTolerance;
    public UI.Interfaces.Graphics.IGraphicSettings GraphicSettings => _graphicSettings;

    /// <summary>
    /// Blocks until the cut's vector group toy has a view model, then casts it. Each access looks
    /// it up again.
    /// </summary>
    public VectorGroupToyViewModel VectorGroupToyViewModel => (VectorGroupToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(Toy.GetVectorGroup());
    public EventManager<CrossSectionViewEvents> ViewEventManager { get; private set; } = new EventManager<CrossSectionViewEvents>(CrossSectionViewEvents.OnDispose);

    public readonly GarsaliaThreadSafeHashSet<int> SplineHighlightList = new GarsaliaThreadSafeHashSet<int>();


    public bool ShowCurves { get; set; } = true;


    public CrossSectionCutToyViewModel(CrossSectionCutToy sectionCutToy, IFacade facade) : base(sectionCutToy, facade, VisibilityState.CleanSlate)
    {
        Toy = sectionCutToy;
        // OnFacadeAssigned calls OnRestored on these settings, so a freshly built instance goes
        // through the same initialisation as a deserialized one.
        _graphicSettings = DefaultCrossSectionGraphicSettings();
        CommonInit();
    }

    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        _graphicSettings.OnRestored();
        CommonInit();
    }

    private void CommonInit()
    {    
        // Rebuilt on every facade assignment, not serialized, so it always reflects the current
        // facade.
        IsFrozenDisplay = GetFrozenDisplayProperty();
    }

    /// <summary>
    /// Reads must mirror Serialize: base data, then graphic settings, then ShowCurves. Changing one
    /// side without the other misaligns the stream.
    /// </summary>
    protected CrossSectionCutToyViewModel(BlurSerializer s) : base(s)
    {
        _graphicSettings = (UI.Interfaces.Graphics.IGraphicSettings)s.ReadObject();
        ShowCurves = s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_graphicSettings);
        s.Write(ShowCurves);
    }

    public override void OnDeleted()
    {
        // Events are disposed before the views manager drops this cut's views, and before the base
        // cleanup. OnRestored recreates the event manager for the case where the deletion is
        // undone.
        ViewEventManager.Dispose();
        CrossSectionCutViewsManager.RemovingCutToy(Toy);
        base.OnDeleted();
    }

    public override void OnRestored()
    {
        base.OnRestored();
        ViewEventManager = new EventManager<CrossSectionViewEvents>(CrossSectionViewEvents.OnDispose);
        _graphicSettings.OnRestored();
    }

    public static GraphicSettings DefaultCrossSectionGraphicSettings()
    {
        // Gives a wireframe, orthographic view with orbiting and probes off. It has no stored
        // camera state, so a camera must be computed before anything is shown.
        return new GraphicSettings(DisplayMode.Wireframe, Projection.Orthographic)
        {
            EnableOrbitOperator = false,
            ShowProbes = false,
            CameraState = null
        };
    }

    public override string IconResource => "CrossSectionCutIcon";
    [CanBeNull]
    private CrossSectionAnalysis GetParent() => (CrossSectionAnalysis)Toy.MyComputable;
    public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
    {
        var ret = base.GraphicItemsIAffect(safety);
        var vectorGroupToy = Toy.GetVectorGroup();
        // The vector group is added only when the cut has one, so the set can be exactly what the
        // base returned.
        if (vectorGroupToy != null)
            ret.Add(this.Facade.ViewModelManager.ViewModelForToy(vectorGroupToy));

        return ret;
    }

    #region mappings

    [Container(Group.Statistics, Group.None)]
    public ContainerDetail StatisticsGroup { get => _statisticsGroup ??= new ContainerDetail { IsExpanded = true, IsContentLocked = () => Toy.Locked }; }

    public bool CutIsValid => Toy.InvalidComputationReason == null;

    [Property(PreferedTemplate = DefaultTemplates.TextEntryLabelLeft, Intersectable = true, Order = 5)]
    public TextValue CutPlaneNameDisplay => _cutPlaneNameDisplay ??= new TextValue(() => Facade, () => PropertyStrings.Cut_Plane, DisplayPropertyTooltip.None, true)
    {
        DataSource = () => Toy.PlaneToyObject?.Name,
        EnabledCheck = () => !Toy.Locked,
    };

    public bool ReverseView { get; private set; }

    [Property(PreferedTemplate = DefaultTemplates.BoolEntryLabelLeft, Intersectable = true, Order = 10)]
    public BoolValue ReverseViewDisplay => _reverseView ??= new BoolValue(() => PropertyStrings.Reverse_View, DisplayPropertyTooltip.None)
    {
        DataSource = () => ReverseView,
        CommandWhenChanged = val =>
        {
            // Sets the flag directly and refreshes every open view of this cut. Returning null
            // means no command object is produced, unlike ShowCurvesDisplay, which goes through
            // SetViewModelPropertyCommand.
            ReverseView = val;
            CrossSectionCutViewsManager.UpdateViewsMatchingCutToy(Toy);
            return null;
        },
        EnabledCheck = () => !Toy.Locked
    };

    [Property(Group.None, true, 12, PreferedTemplate = DefaultTemplates.BoolEntryLabelLeft, Intersectable = true)]
    public BoolValue IsFrozenDisplay { get; private set; }

    [Property(PreferedTemplate = DefaultTemplates.BoolEntryLabelLeft, Intersectable = true, Order = 15)]
    public BoolValue ShowCurvesDisplay => _showCurvesDisplay ??= new BoolValue(() => Strings.DrawCrossSectionCurves, DisplayPropertyTooltip.None)
    {
        DataSource = () => ShowCurves,
        CommandWhenChanged = val => new SetViewModelPropertyCommand(this.Facade, this.GetPropOrField(nameof(ShowCurves)), new List<Toy> { Toy }, toyVm => toyVm, val, () => Strings.DrawCrossSectionCurves)
,
        EnabledCheck = () => !Toy.Locked
    };

    [Property(PreferedTemplate = DefaultTemplates.ButtonNoLabelIgnoreLock, Intersectable = false, Order = 20)]
    public ButtonValue ShowCutView => _showCutView ??= new ButtonValue(null, () => PropertyStrings.Show_Cross_Section_View, DisplayPropertyTooltip.None, HorizontalAlignment.Center)
    {
        OnUserClicked = () =>
        {
            CrossSectionCutViewsManager.AddNewCutView(Toy);
            return null;
        }
    };

    [Property(Group.Statistics, true, PreferedTemplate = "TextReadOnlyLabelLeft", Intersectable = true, Order = 10)]
    public IntValue CutPointCount => _cutPointCount ??= new IntValue(() => Facade, () => Strings.Points, DisplayPropertyTooltip.None, true)
    {
        DataSource = () => Toy.GlobalErrorStats?.Count,
    };

    [Property(Group.Statistics, true, PreferedTemplate = "TextReadOnlyLabelLeft", Intersectable = true, Order = 20)]
    public LengthValue MaxError => _maxError ??= new LengthValue(() => Facade, () => Strings.Max, DisplayPropertyTooltip.None, true)
    {
        DataSource = () => Toy.GlobalErrorStats?.MaxMagnitude,
        VisibilityCheck = () => HasErrorsGlobal,
    };

    /// <summary>
    /// False when the cut has no statistics or no maximum magnitude. It hides the max, min, RMS and
    /// max-absolute rows.
    /// </summary>
    public bool HasErrorsGlobal => Toy.GlobalErrorStats?.MaxMagnitude != null;

    [Property(Group.Statistics, true, PreferedTemplate = "TextReadOnlyLabelLeft", Intersectable = true, Order = 30)]
    public LengthValue MinError => _minError ??= new LengthValue(() => Facade, () => Strings.Min, DisplayPropertyTooltip.None, true)
    {
        DataSource = () => Toy.GlobalErrorStats?.MinMagnitude,
        VisibilityCheck = () => HasErrorsGlobal,
    };
    [Property(Group.Statistics, true, PreferedTemplate = "TextReadOnlyLabelLeft", Intersectable = true, Order = 40)]
    public LengthValue CutRms => _cutRms ??= new LengthValue(() => Facade,() => PropertyStrings.RMS, DisplayPropertyTooltip.None, true)
    {
        DataSource = () => Toy.GlobalErrorStats?.RMSMagnitude,
        VisibilityCheck = () => HasErrorsGlobal,
    };   
    [Property(Group.Statistics, true, PreferedTemplate = "TextReadOnlyLabelLeft", Intersectable = true, Order = 50)]
    public LengthValue MaxAbsoluteError => _maxAbsoluteError ??= new LengthValue(() => Facade, () => PropertyStrings.Max_Absolute_Error, DisplayPropertyTooltip.None, true)
    {
        DataSource = () => Toy.GlobalErrorStats?.MaxAbsMagnitude,
        VisibilityCheck = () => HasErrorsGlobal,
    };

    [Refreshable]
    public BoolValue IsOutsideTolerance => _isOutsideTolerance ??= new BoolValue(() => Strings.Outside_Tolerance, DisplayPropertyTooltip.None)
    {
        DataSource = () =>
        {
            // Returns false when the parent analysis is missing or has no tolerance. It also
            // returns false when either magnitude is missing. Otherwise it is true if the minimum
            // or the maximum magnitude alone is outside tolerance.
            var target = GetParent()?.GetTolerance();
            if (target == null)
                return false;

            var mins = Toy.GlobalErrorStats?.MinMagnitude;
            var maxes = Toy.GlobalErrorStats?.MaxMagnitude;

            if (mins == null || maxes == null)
                return false;
            return target.IsOutsideTolerance(mins.Value) || target.IsOutsideTolerance(maxes.Value);
        },
        EnabledCheck = () => !Toy.Locked
    };

    #endregion

    public CameraState GetUpdatedCrossSectionCameraState(bool initializing, IGraphicsPane graphicsPane)
    {
        // Needs a parent analysis with a result for this exact cut; First throws otherwise. The
        // view looks against the plane's Z axis by default and along it when ReverseView is set.
        NVector3 viewVector = GetParent()!.Results.First(item => item.SectionCut == Toy).SectionPlane.BoundedPlaneGeom.Frame.GetZAxis();
        if (!ReverseView)
            viewVector = viewVector.Reverse();

        // A new view guesses the world up direction. An existing view keeps its current up vector,
        // so toggling reverse does not spin the image.
        NVector3 currentUp = initializing
            ? CameraHelper.GetBestGuessForWorldUpDirection(Facade, NVector3.Invalid)
            : graphicsPane.GetCameraState().UpVector;
        // Both vectors are passed by ref, so the helper can adjust them, for example when they are
        // parallel, before the camera is autoscaled.
        CameraHelper.DeconflictViewAndUpDirections(ref viewVector, ref currentUp);

        return graphicsPane.GetAutoscaledCamera(viewVector, currentUp);
    }

    public HashSet<IToyViewModel> GetItemsForGraphicsDisplay()
    {
        // A set, so toys reached by more than one route below appear once. It starts with this cut
        // and its vector group.
        var ret = new HashSet<IToyViewModel>() { this, VectorGroupToyViewModel};
        var cutPlane = Toy.PlaneToyObject;
        var descendentMetrologyBuildingToys = Toy.GetDescendentToysOfType<MetrologyBuildingToy>();
        // Keeps physical descendants except the cut plane itself and CAD toys, and drops toys
        // without a view model.
        var pertinentMetrologyBuildingToys = descendentMetrologyBuildingToys.OfType<PhysicalToy>().Where(physToy => physToy != cutPlane && physToy is not CADToy).Select(Facade.ViewModelManager.ViewModelForToy).Where (vm => vm != null);
        var dimensionChildToys = descendentMetrologyBuildingToys.OfType<DimensionToy>().Select(Facade.ViewModelManager.ViewModelForToy);
        var vectorGroupChildToys = descendentMetrologyBuildingToys.OfType<VectorGroupToy>().Select(Facade.ViewModelManager.ViewModelForToy);

        ret.UnionWith(pertinentMetrologyBuildingToys);
        ret.UnionWith(dimensionChildToys);
        ret.UnionWith(vectorGroupChildToys);
        // Callouts come from the graphic settings, not from the toy tree.
        ret.UnionWith(((GraphicSettings)GraphicSettings).Callouts);

        return ret;
    }
    public override void ProcessorRefresh()
    {
        // Cut validity and the adornment icon depend on the toy's computation state, so they are
        // re-raised on each processor refresh, before the base refresh.
        RaisePropertyChanged(nameof(CutIsValid));
        RaisePropertyChanged(nameof(AdornmentIcon));
        base.ProcessorRefresh();
    }

    public GARSALIA.Data.Metrology.Interfaces.IHaveColorizedOutput GetToyThatCreatesColorizedOutput()
    {
        return Toy.MyComputable as GARSALIA.Data.Metrology.Interfaces.IHaveColorizedOutput;
    }

    public void DuplicationPostProcessing(
        IToyViewModel sourceToyVm,
        Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetToyLookup,
        Dictionary<IToyViewModel, IToyViewModel> sourceToTargetVmLookup,
        GarsaliaDuplicationUserInfo duplicationOptions)
    {
        var sourceVm = (CrossSectionCutToyViewModel)sourceToyVm;
        var targetGraphicSettings = (GraphicSettings)GraphicSettings;
        var sourceGraphicSettings = (GraphicSettings)sourceVm.GraphicSettings;

        // Clears the target first so it holds only the copies of the source's callouts. Every
        // source callout must be in sourceToTargetVmLookup, or the indexer throws.
        targetGraphicSettings.Callouts.Clear();
        targetGraphicSettings.AddCallouts(sourceGraphicSettings.Callouts.Select(ctvm => (CalloutToyViewModelBase)sourceToTargetVmLookup[ctvm]));
    }

    public void OnToyRenamed(List<Toy> runningListOfRenamedToys)
    {
        // Text children are renamed first, then Label children, both added to the same running
        // list.
        RenamePrescribedChildIfApplicable(PrescribedChild.Text, runningListOfRenamedToys);
        RenamePrescribedChildIfApplicable(PrescribedChild.Label, runningListOfRenamedToys);
    }
}
