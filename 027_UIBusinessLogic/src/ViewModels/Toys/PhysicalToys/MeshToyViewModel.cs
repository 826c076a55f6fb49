/*
 * Presents a mesh toy in the property panel and graphics panes. It builds and caches display
 * properties for edge drawing, face and vertex counts, transform and colour, and it takes
 * colorization settings and statistics from whichever toy computes the mesh's data. Both the
 * public constructor and facade assignment run CommonInit, which registers the mesh in the
 * facade's content counts. OnDeleted and OnRestored take that count away and add it back, so it
 * follows the mesh's lifetime. The draw-edges flag is the only state this class adds to
 * serialization, and changing it redraws this view model.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.UserActions;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

/// <summary>
///     Class for the mesh toy viewmodels.
/// </summary>
[Blur("MeshToyViewModel")]
public class MeshToyViewModel : PhysicalToyViewModel<MeshToy>, IProvideValuesForColorizedOutputVm, ISummaryStatistics
{
    private const string DrawEdgesKey = "drawEdges";

    private bool _drawEdges;
    private ContainerDetail _colorizationContainer;
    private StatisticsBindable _summaryStatisticsBindable;
    private DisplayProperties.BoolValue _drawEdgesOption;
    private DisplayProperties.UlongValue _faceCount;
    private DisplayProperties.UlongValue _vertexCount;

    public MeshToyViewModel(MeshToy toy, IFacade facade)
        : base(toy, facade)
    {
        // A mesh held as its holder's best-fit mesh child starts in the historical visibility
        // state; a mesh with no holder keeps the base class's state.
        if (toy.GetFirstHolderOfMe()?.ChildTag == PrescribedChild.BestFitMeshToy)
        {
            _visibilityState = VisibilityState.Historical;
        }
        CommonInit();
    }

    protected MeshToyViewModel(BlurSerializer s)
        : base(s)
    {
        // Reads the flag after the base state, the same order Serialize writes it, so the two must
        // stay in step or round-tripping breaks.
        _drawEdges = s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_drawEdges);
    }

    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        // The serializer constructor skips CommonInit, so for such an instance this is where the
        // mesh count is taken and the frozen display is built.
        CommonInit();
    }

    protected override void CommonInit()
    {
        base.CommonInit();
        // Each increment here is balanced by the decrement in OnDeleted.
        Facade.FacadeContentInfo.IncrementMeshCount(Toy);
        IsFrozenDisplay = GetFrozenDisplayProperty();
    }

    public override void OnDeleted()
    {
        // Undoes the count taken in CommonInit, and OnRestored adds it back, so a delete followed
        // by a restore leaves the count unchanged.
        Facade.FacadeContentInfo.DecrementMeshCount(Toy);
        base.OnDeleted();
    }

    public override void OnRestored()
    {
        base.OnRestored();
        Facade.FacadeContentInfo.IncrementMeshCount(Toy);
    }

    public override AdornmentIcon AdornmentIcon
    {
        get
        {
            // While quick meshing runs, the hourglass replaces whatever icon the base would show.
            if (Toy.IsQuickMeshing)
            {
                return AdornmentIcon.Hourglass;
            }

            return base.AdornmentIcon;
        }
    }

    public bool DrawEdges
    {
        get { return _drawEdges; }
        set
        {
            // An unchanged value returns early, so no graphics update is requested.
            if (value == _drawEdges)
            {
                return;
            }
            _drawEdges = value;
            // Only this view model is redrawn; without a graphics pane manager the flag is stored
            // and nothing is redrawn.
            _gfxPaneMgr?.UpdateGraphicsForObjects(this.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED, false);
        }
    }

    [Container(Group.Colorization, Order = 250)]
    public ContainerDetail ColorizationContainer
    {
        get
        {
            // Created once on first read; the lock check is a lambda, so Toy.Locked is read each
            // time the check is evaluated.
            return _colorizationContainer ?? (_colorizationContainer = new ContainerDetail
            {
                IsExpanded = true,
                IsContentLocked = () => Toy.Locked
            });
        }
    }

    private bool ColorSettingsVisible => ColorizationSettingsProvider != null;

    [Property(Order = 10, Intersectable = true, PreferedTemplate = "ToyColorTemplate")]
    public override ColorBindable ColorBindable
    {
        get
        {
            // Built once and cached; the lambda reporting !ColorSettingsVisible turns false as
            // soon as the computing toy offers colorization settings.
            return (_colorBindable != null) ? _colorBindable : (_colorBindable = GetColorDisplayProperty(true, () => !ColorSettingsVisible,
                () => PropertyStrings.Use_Default, () => _usingSpecialColor, DisplayPropertyTooltip.UseDefaultColorTooltip));
        }
    }

    public override string IconResource => "MeshIcon";

    public override HashSet<System.Type> GetMenuItems()
    {
        var commandArray = base.GetMenuItems();
        // Adds the mesh export and vertex-to-cloud actions to the base set; because it is a
        // HashSet, an action already present is not added twice.
        commandArray.Add(typeof(ExportMeshUserAction));
        commandArray.Add(typeof(CreateCloudFromMeshVerticesUserAction));
        return commandArray;
    }

    public override ICalloutInformation CalloutInfo
    {
        // The template is chosen when the callout is first built: the statistics template if
        // working colorizer settings exist at that moment, else the plain mesh template. Because
        // the object is cached, later changes do not switch it.
        get { return _calloutInfo ?? (_calloutInfo = new MeshToyCalloutInformation(this, WorkingColorizerSettingsVm != null ? "RegionalValueStatisticsCalloutTemplate" : "MeshCalloutTemplate")); }
    }

    /// <summary>Indicates whether the mesh is Frozen or not Frozen</summary>
    [Property(order: 5, PreferedTemplate = "BoolEntryLabelLeft")]
    public DisplayProperties.BoolValue IsFrozenDisplay { get; private set; }

    /// <summary>Returns the toy that this toy gets its data from</summary>
    [CanBeNull]
    public IHaveColorizedOutput GetToyThatCreatesColorizedOutput()
    {
        // Null when the computable is absent or does not produce colorized output.
        return Toy.MyComputable as IHaveColorizedOutput;
    }

    /// <summary>returns the object that contains the colorization settings to put into the
    /// property panel, or null if there are no settings</summary>
    [CanBeNull]
    private IProvideColorizationSettingsViewModel ColorizationSettingsProvider
    {
        // Looks up the producing toy's view model in this facade and keeps it only if it supplies
        // colorization settings.
        get { return GetToyThatCreatesColorizedOutput().GetToyViewModel(Facade) as IProvideColorizationSettingsViewModel; }
    }

    /// <summary>Returns the view model for the settings to use when colorizing the
    /// mesh's working data</summary>
    [Property(PreferedTemplate = "ColorizerTemplate", Group = Group.Colorization)]
    public IWorkingColorizerSettingsViewModel WorkingColorizerSettingsVm
    {
        get
        {
            // Null when there is no settings provider; otherwise these are the provider's settings
            // for the working-data child.
            return ColorizationSettingsProvider?.GetColorizerSettingsViewModel(PrescribedChild.WorkingData);
        }
    }

    /// <summary>
    /// for computing statistics
    /// </summary>
    public IHaveColorizableData GetColorizableOutput()
    {
        // The mesh toy itself supplies the colorizable data that statistics are computed from.
        return Toy;
    }

    /// <summary>
    /// Built once, but both lambdas read Toy when invoked, so each computation uses the current
    /// regional values and the current tolerance.
    /// </summary>
    public IStatisticsBindable SummaryStatisticsBindable => _summaryStatisticsBindable ?? (_summaryStatisticsBindable = new StatisticsBindable(Facade,
        () => Toy.ComputeRegionalValueStatistics(),
        val =>Toy.GetTolerance().IsOutsideTolerance(val)));

    [Property(Group.Geometry, order: 15, preferredTemplate: "ToyTransformTemplate")]
    public DisplayProperties.TransformValue Transform => GetTransformDisplayProperty(true);

    [Property(order: 50, preferredTemplate: "BoolEntryLabelLeft")]
    public DisplayProperties.BoolValue DrawEdgesOption
    {
        get
        {
            if (_drawEdgesOption == null)
            {
                _drawEdgesOption = new DisplayProperties.BoolValue(() => PropertyStrings.Draw_Edges, DisplayPropertyTooltip.None);
                _drawEdgesOption.DataSource = () => DrawEdges;
                // A user edit becomes a SetPropertyOrFieldCommand on DrawEdges, so it passes
                // through the setter above and triggers the redraw.
                _drawEdgesOption.OnUserChanged = () => new SetPropertyOrFieldCommand(Facade, this, nameof(DrawEdges), _drawEdgesOption.BuildingValue, Toy);
                _drawEdgesOption.EnabledCheck = () => !Toy.Locked;
            }
            return _drawEdgesOption;
        }
    }

    [Property(order: 55, preferredTemplate: "TextEntryLabelLeft")]
    public DisplayProperties.UlongValue FaceCount
    {
        get
        {
            if (_faceCount == null)
            {
                _faceCount = new DisplayProperties.UlongValue(() => Facade, () => PropertyStrings.Faces, DisplayPropertyTooltip.None, true);
                // The count is read from the toy each time the data is requested, not stored here.
                _faceCount.DataSource = () => Toy.GetFaceCount();
            }
            return _faceCount;
        }
    }

    [Property(order: 60, preferredTemplate: "TextEntryLabelLeft")]
    public DisplayProperties.UlongValue VertexCount
    {
        get
        {
            if (_vertexCount == null)
            {
                _vertexCount = new DisplayProperties.UlongValue(() => Facade, () => PropertyStrings.Vertices, DisplayPropertyTooltip.None, true);
                _vertexCount.DataSource = () => Toy.GetVertexCount();
            }
            return _vertexCount;
        }
    }
}
