/*
 * Keeps the graphics settings and visibility buckets for a drawing item, and turns them into the
 * object filter and live or static image of a reusable graphics pane. VisibleToys and HiddenToys
 * hold toys the user has explicitly shown or hidden. VisibilityStateForToyVm resolves any other
 * toy from the nearest bucketed ancestor or from its descendants, and GetItemsForGraphicsFilter
 * feeds the visible ones to the pane. A stack of pane and edit-control pairs is pushed by
 * SetGraphicsContext and popped by OnUnloadedFromView, and every pane operation goes through its
 * top entry. Edit mode switches between an interactive scene and a static image that
 * RefreshStaticImageIfNeeded rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Cloud_Stuff;
using GARSALIA.Data.Metrology.Drawings;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Reports;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings;

/// <summary>
/// The saved schema version is compared against 1 and 2 in the deserializing constructor and in
/// OnPostGraphDeserialized to upgrade older data.
/// </summary>
[Blur(schema: 2)]
public abstract class DrawingGraphicalBaseToyViewModel : DrawingItemBaseToyViewModel, IVmDuplicationPostProcessing
{
    /// <summary>
    /// Only the top pair is in use; each SetGraphicsContext must be balanced by one
    /// OnUnloadedFromView, and an empty stack means no pane is attached.
    /// </summary>
    private Stack<(IReusableGraphicsPaneViewModel, IDrawingEditControls)> _graphicsContext = new Stack<(IReusableGraphicsPaneViewModel, IDrawingEditControls)>();
    private ButtonValue                                                  _editItemVisibility;
    private ButtonValue                                                  _refreshGraphics;
    protected GraphicSettings _graphicSettings;

    /// <summary>
    /// Duplication constructor.
    /// </summary>
    /// <param name="source"></param>
    protected DrawingGraphicalBaseToyViewModel(DrawingGraphicalBaseToyViewModel source)
        : base(source)
    {
        // Copies the source's settings so the duplicate can change them without affecting the
        // source; the buckets are copied here and then remapped to copied toys in
        // DuplicationPostProcessing.
        _graphicSettings = new(source.GraphicSettings);
        VisibleToys = new HashSet<Toy>(source.VisibleToys);
        HiddenToys  = new HashSet<Toy>(source.HiddenToys);
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        // Settings are always written, but the buckets are skipped for duplication, because
        // DuplicationPostProcessing rebuilds them from the source's sets.
        s.Write(_graphicSettings);
        if (!(s.UserInfo is GarsaliaDuplicationUserInfo))
        {
            s.WriteObjects<Toy>(VisibleToys);
            s.WriteObjects<Toy>(HiddenToys);
        }
    }

    protected DrawingGraphicalBaseToyViewModel(BlurSerializer s)
        : base(s)
    {
        // Reads must mirror Serialize exactly: settings first, then the two buckets only when this
        // is not a duplication read.
        var schema = s.GetSavedSchema<DrawingGraphicalBaseToyViewModel>(this);
        // Data saved before schema 1 gets its callouts cleared after everything has been read.
        var setSettings = schema < 1;
        _graphicSettings = (GraphicSettings)s.ReadObject();

        if (!(s.UserInfo is GarsaliaDuplicationUserInfo))
        {
            VisibleToys = s.ReadObjectHashSet<Toy>();
            HiddenToys  = s.ReadObjectHashSet<Toy>();

            // For data saved before schema 2, each bucket drops toys with no building, toys of the
            // listed cloud and construction types, and computable outputs whose computable is a
            // cloud bundle or cloud feature. ToList takes a snapshot so removing from the set
            // inside the loop is allowed.
            if (schema < 2)
            {
                foreach (var toy in VisibleToys.ToList())
                {
                    if (toy.GetBuilding() == null)
                    {
                        VisibleToys.Remove(toy);
                        continue;
                    }

                    if (toy is CloudBundle or CloudToy or GeometryConstructionGDTBucket or PlayMeasurePerimeterToy)
                    {
                        VisibleToys.Remove(toy);
                        continue;
                    }

                    if (toy is ICanBeComputableOutput { MyComputable: CloudBundle or CloudFeature })
                    {
                        VisibleToys.Remove(toy);
                    }
                }

                foreach (var toy in HiddenToys.ToList())
                {
                    if (toy.GetBuilding() == null)
                    {
                        HiddenToys.Remove(toy);
                        continue;
                    }

                    if (toy is CloudBundle or CloudToy or GeometryConstructionGDTBucket or PlayMeasurePerimeterToy)
                    {
                        HiddenToys.Remove(toy);
                        continue;
                    }

                    if (toy is ICanBeComputableOutput { MyComputable: CloudBundle or CloudFeature })
                    {
                        HiddenToys.Remove(toy);
                    }
                }
            }
        }

        if (setSettings)
            _graphicSettings.Callouts.Clear();
    }

    public void OnGraphDeserialized(BlurSerializer s)
    {
    }

    /// <summary>
    /// Runs after the whole object graph is read, when the serializer can report replacements;
    /// duplication reads are skipped because their buckets come from DuplicationPostProcessing.
    /// </summary>
    public void OnPostGraphDeserialized(BlurSerializer s)
    {
        if (s.UserInfo is GarsaliaDuplicationUserInfo)
        {
            return;
        }

        var schema = s.GetSavedSchema(typeof(DrawingGraphicalBaseToyViewModel));

        // Replaces each toy in a bucket with the replacement the serializer reports for it. Swaps
        // are collected into a dictionary and applied after the loop instead of inside it.
        void FixSwappedReferences(HashSet<Toy> set)
        {
            var swappedReferences = new Dictionary<Toy, Toy>();
            foreach (var toy in set)
            {
                var newToy = s.GetObjectReplacement(toy);
                if (newToy == null)
                {
                    // A toy with no replacement stays in the set, except that in data older than
                    // schema 2 a cloud feature or a uniform cloud is dropped.
                    if (schema < 2)
                    {
                        if (toy is CloudFeature)
                        {
                            set.Remove(toy);
                        }
                        else if (toy is Cloud { CloudType: CloudType.Uniform })
                        {
                            set.Remove(toy);
                        }
                    }
                    
                    continue;
                }
                if (newToy is ScanPassToy)
                {
                    set.Remove(toy); 
                }
                // A replacement that is a Toy is swapped in; a replacement that is not a Toy
                // removes the old entry.
                if (newToy is Toy replacedToy)
                {
                    swappedReferences.Add(toy, replacedToy);
                    continue;
                }

                set.Remove(toy);

            }

            foreach (var (oldToy, newToy) in swappedReferences)
            {
                set.Remove(oldToy);
                set.Add(newToy);
            }
        }

        FixSwappedReferences(HiddenToys);
        FixSwappedReferences(VisibleToys);

    }

    /// <summary>
    /// The settings are restored only after the base has assigned the facade.
    /// </summary>
    public override void OnFacadeAssigned()
    {
        base.OnFacadeAssigned();
        _graphicSettings.OnRestored();
    }

    /// <summary>
    /// Starts a fresh drawing with both buckets empty, so every toy resolves its visibility from
    /// the tree until the user assigns one.
    /// </summary>
    private void CommonInit()
    {
        VisibleToys = new HashSet<Toy>();
        HiddenToys = new HashSet<Toy>();
    }

    protected DrawingGraphicalBaseToyViewModel(DrawingItemBase toy, IFacade facade) : base(toy, facade)
    {
        CommonInit();
    }

    public HashSet<Toy> VisibleToys { get; private set; }
    public HashSet<Toy> HiddenToys  { get; private set; }

    public GraphicSettings GraphicSettings
    {
        get { return _graphicSettings; }
        protected set { _graphicSettings = value; }
    }

    public override string IconResource => "DrawingIcon";

    /// <summary>
    /// The button is disabled while the toy is locked; clicking it opens the visibility editor for
    /// this drawing without waiting for it to close.
    /// </summary>
    [Property(group: Group.None, PreferedTemplate = "ButtonNoLabel", Intersectable = false, Order = 20)]
    public ButtonValue EditItemVisibility =>
        _editItemVisibility ??= new ButtonValue(labelFunc: () => PropertyStrings.Edit_Visible_Items, 
                                                buttonLabelFunc: () => PropertyStrings.Edit_Visible_Items,
                                                tooltip: DisplayPropertyTooltip.None,
                                                horizontalAlignment: HorizontalAlignment.Center)
                                { OnUserClicked = () =>
                                                  {
                                                      new EditDrawingGraphicsVisibilityViewModel(Facade, this).ShowAndForget();
                                                      return null;
                                                  },
                                  EnabledCheck  = () => !Toy.Locked,
                                };
    public virtual ICubbyViewModel RootCubbyVmForFilter => Facade.DataNode;

    /// <summary>
    /// Callouts, drawings and playlists are never filtered by visibility; VisibilityStateForToyVm
    /// reports them as NotApplicable and DetermineVisibilityFromChildren skips them.
    /// </summary>
    public static bool IsToyValidForGraphicsVisibilityFilter(Toy toy)
    {
        return toy is not CalloutToy 
            && toy is not DrawingToy
            && toy is not PlayList;
    }

    /// <summary>
    /// The settings are deleted before the base and restored after it, so they are never live while
    /// the base item is deleted.
    /// </summary>
    public override void OnDeleted()
    {
        _graphicSettings.OnDeleted();
        base.OnDeleted();
    }

    public override void OnRestored()
    {
        base.OnRestored();
        _graphicSettings.OnRestored();
    }

    /// <summary>
    /// The old settings get OnDeleted before being replaced; the new settings are stored as given,
    /// with no OnRestored call.
    /// </summary>
    public void SetGraphicsSettings(GraphicSettings settings)
    {
        if (GraphicSettings != null)
            _graphicSettings.OnDeleted();

        GraphicSettings = settings;
    }

    public event EventHandler OnGraphicViewChanged;

    public event EventHandler PositionOrSizeChanged;

    /// <summary>
    /// Returns null when no graphics context has been pushed; callers such as GetAnchorPoint and
    /// UpdateGraphicsFilter check for that.
    /// </summary>
    public IReusableGraphicsPaneViewModel GraphicsPaneViewModel => _graphicsContext.Any() ? _graphicsContext.Peek().Item1 :  null;

    /// <summary>
    /// Returns null when no pane is attached or the point is invalid; otherwise projects the world
    /// point to window coordinates and then scales it into this item's Width and Height.
    /// </summary>
    public NVector2D GetAnchorPoint(NVector3 worldPoint)
    {
        if (GraphicsPaneViewModel == null || !worldPoint.IsValid())
            return null;

        return ViewHelper.ConvertWindowPosToViewCoordinates(GraphicsPaneViewModel.GraphicsPane.ConvertWorldToWindow(worldPoint), Width, Height);
    }

    public virtual void SetGraphicsContext(IReusableGraphicsPaneViewModel paneViewModel, IDrawingEditControls viewWithControls)
    {
        _graphicsContext.Push((paneViewModel, viewWithControls));
        // Builds the scene at once from the current settings and visible items, so a newly
        // attached pane never shows a stale filter.
        GraphicsPaneViewModel.InitializeFreshScene(GraphicSettings, GetItemsForGraphicsFilter(), (DrawingGraphicalBase)Toy);
    }

    public override void OnUnloadedFromView(bool readOnly)
    {
        _graphicsContext.Pop();
        base.OnUnloadedFromView(readOnly);
    }

    /// <summary>
    /// Finds colour bars among the drawing's direct children that are still in a building, belong
    /// to this graphic, and show one of the given outputs; their holders are deleted together.
    /// Returns null when nothing matches, so callers can skip the command.
    /// </summary>
    public ICommandBase GetRemoveDrawingColorbarCommand(List<IHaveColorizableData> colorizedOutputs)
    {
        var cubbiesToRemove = Toy.FindDrawingAncestor()
                              .GetDirectChildToys()
                              .OfType<DrawingColorBar>()
                              .Where(dcb => dcb.GetBuilding() != null
                                         && dcb.GetDrawingGraphicsItem() == Toy
                                         && dcb.GetItemsToy() is IHaveColorizableData data && colorizedOutputs.Contains(data))
                              .Select(t => t.GetFirstHolderOfMe())
                              .ToList();

        return cubbiesToRemove.Any()
                   ? new DeleteCommand(Facade, cubbiesToRemove)
                   : null;
    }

    
    public ICommandBase GetAddDrawingColorbarCommand(List<IHaveColorizableData> colorizedOutputs)
    {
        // Every colour bar already bound to this graphic counts as used, whatever it shows.
        var usedReferences = Toy.FindDrawingAncestor()
                                .GetDirectChildToys()
                                .OfType<DrawingColorBar>()
                                .Where(dcb=>dcb.GetDrawingGraphicsItem() == Toy)
                                .Select(dcb=>dcb.GetItemsToy());

        // Null outputs and outputs without a toy are dropped, as are toys that already have a bar.
        // For example, with outputs A, B and C where B already has a bar, the command adds bars
        // for A and C. Returns null when none remain.
        var toysToWorkWith = colorizedOutputs.Select(v => v?.GetToy())
                                             .Where(t => t!= null)
                                             .Except(usedReferences)
                                             .ToList();

        return toysToWorkWith.Any() 
                   ? new AddDrawingColorbarCommand(Facade, toysToWorkWith, (DrawingGraphicalBase)Toy)
                   : null;
    }

    public void UpdateGraphicsFilter()
    {
        if (GraphicsPaneViewModel == null)
            return;

        // Computes both differences: items to add are those now visible but not in the pane's
        // filter, and items to remove are those in the filter that are no longer visible. For
        // example, visible {a,b} against filter {b,c} gives added {a} and removed {c}.
        var refDrawingItems = GetItemsForGraphicsFilter();
        var currentFilter   = GraphicsPaneViewModel.GraphicsPane.GetObjectFilter();
        var newDrawingItems = new HashSet<object>(refDrawingItems);

        newDrawingItems.ExceptWith(currentFilter);
        currentFilter.ExceptWith(refDrawingItems);

        // Outside edit mode, or when nothing changed, the static image is refreshed instead (a
        // no-op in edit mode). Otherwise the pane's filter is replaced and the colour bar overlay
        // is told about each added or removed colourized provider.
        if (!InEditMode
            || (!newDrawingItems.Any() && !currentFilter.Any()))
        {
            RefreshStaticImageIfNeeded();
        }
        else
        {
            GraphicsPaneViewModel.GraphicsPane.SetObjectFilter(refDrawingItems);

            OnGraphicViewChanged?.Invoke(this, null);

            newDrawingItems.OfType<IProvideValuesForColorizedOutputVm>()
                           .ForEach(a => GraphicsPaneViewModel.ColorBarOverlay.OnAddedIProvideValuesForColor(a.GetColorizableOutput()));
            currentFilter.OfType<IProvideValuesForColorizedOutputVm>()
                         .ForEach(GraphicsPaneViewModel.ColorBarOverlay.OnRemovedIProvideValuesForColor);
        }
    }

    
    /// <summary>
    /// Returns a Hashset of item VMs to use for the general graphics-filtering. 
    /// Not meant to be used to determine what next steps should be based on graphics filtering.
    /// </summary>
    /// <returns></returns>
    private HashSet<IToyViewModel> GetItemsForGraphicsFilter()
    {
        // Only view models that can appear in graphics are tested, and only those resolving to
        // Visible are kept; NotApplicable, MixedOrGhost and hidden states are all left out.
        var allPotentialItems = Facade
                             .ViewModelManager
                             .AllToyViewModels
                             .Where(tVm => tVm is IAppearInGraphics)
                             .ToList();

        var refDrawingItems = new HashSet<IToyViewModel>();

        foreach (var toyVm in allPotentialItems)
        {
            if (VisibilityStateForToyVm(toyVm, out _) == VisibilityState.Visible)
            {
                refDrawingItems.Add(toyVm);
            }
        }

        return refDrawingItems;
    }

    /// <summary>
    /// Decides visibility in two passes over the path below the data node. The first pass goes from
    /// the toy upward, and the nearest bucketed cubby wins. The second pass runs only when nothing
    /// on the path is bucketed and reads from the descendants. The out flag tells whether the first
    /// pass decided.
    /// </summary>
    public VisibilityState VisibilityStateForToyVm(IToyViewModel toyVmToConsider, out bool wasAncestorFoundInEitherBucket)
    {
        wasAncestorFoundInEitherBucket = true;
        var visibles = VisibleToys;
        var hiddens = HiddenToys;

        var refToy = toyVmToConsider.GetToy();

        if (!IsToyValidForGraphicsVisibilityFilter(refToy))
        {
            return VisibilityState.NotApplicable;
        }
        var cubby = refToy.GetFirstHolderOfMe();

        // A toy outside the building's current context is mapped to its equivalent cubby; it
        // counts only if that cubby still holds the same toy.
        if (!Facade.Building.ThingIsInContext(refToy))
        {
            cubby = Facade.Building.GetEquivalentCubbyForContext(cubby);
            if (cubby == null || cubby.GetToy() != refToy)
            {
                return VisibilityState.NotApplicable;
            }
        }

        var items = cubby.GetPathAsCubbies();
        if (items == null)
            return VisibilityState.MixedOrGhost;

        items.Pop(); //TCC Current Project
        items.Pop(); //DataNode

        // After the pops, data runs from the level below the data node down to the toy's own cubby
        // at the last index.
        var data = new List<Cubby>(items.Count);
        while (items.Count > 0)
        {
            data.Add(items.Pop());
        }

        // Look higher in the tree for bucket assignment
        for (int i = data.Count - 1; i >= 0; i--)
        {
            refToy = data[i].Data;
            if (visibles.Contains(refToy))
            {
                return VisibilityState.Visible;
            }

            if (hiddens.Contains(refToy))
            {
                // Only the toy's own cubby being hidden is explicit; a hidden ancestor makes it
                // Invisible. For example, on path A > B > item with B hidden, i=2 finds nothing
                // and i=1 returns Invisible.
                if (i == data.Count - 1)
                {
                    return VisibilityState.ExplicitlyHidden;
                }

                return VisibilityState.Invisible;
            }
        }
        wasAncestorFoundInEitherBucket = false;

        // With nothing declared, going down the tree reveals the vis
        for (int i = 0; i < data.Count; i++)
        {
            // Each level is judged by its descendants. At the toy's own level that result is
            // returned. A higher level whose subtree has nothing visible makes the toy Invisible.
            // An empty path falls through to MixedOrGhost.
            var vizState = DetermineVisibilityFromChildren(Facade.ViewModelManager.ViewModelForCubby(data[i]));
            
            if (i == data.Count - 1) //end of the line; return the child state
            {
                return vizState;
            }

            if (vizState == VisibilityState.MixedOrGhost)
            {
                return VisibilityState.Invisible;
            }
        }

        return VisibilityState.MixedOrGhost;
    }

    /// <summary>
    /// Searches depth-first and returns Visible as soon as the cubby or any valid descendant is in
    /// VisibleToys. A NotApplicable result from a child stops the search, and a subtree with
    /// nothing visible gives MixedOrGhost.
    /// </summary>
    private VisibilityState DetermineVisibilityFromChildren(ICubbyViewModel cubbyVm)
    {
        var toy = cubbyVm.GetToy();

        if (VisibleToys.Contains(toy))
        {
            return VisibilityState.Visible;
        }

        foreach (var childVm in cubbyVm.Children)
        {
            if (!IsToyValidForGraphicsVisibilityFilter(childVm.GetToy()))
            {
                continue;
            }

            var viz = DetermineVisibilityFromChildren(childVm);
            if (viz == VisibilityState.Visible)
            {
                return VisibilityState.Visible;
            }

            if (viz == VisibilityState.NotApplicable)
            {
                return VisibilityState.NotApplicable;
            }
        }
        return VisibilityState.MixedOrGhost;
    }

    /// <summary>
    /// Raised before the base handles the move, so listeners see the change first.
    /// </summary>
    public override void OnPositionChanged()
    {
        PositionOrSizeChanged?.Invoke(this, null);
        base.OnPositionChanged();
    }

    public override void OnSizeChanged()
    {
        // In edit mode the live scene only needs the view-changed event; otherwise the static
        // image must be regenerated at the new size.
        PositionOrSizeChanged?.Invoke(this, null);

        if (InEditMode)
        {
            OnGraphicViewChanged?.Invoke(this, null);
        }
        else
        {
            RefreshStaticImageIfNeeded();
        }
        base.OnSizeChanged();
    }

    public override bool CanEdit => true;
    private IDrawingEditControls ViewWithControls => _graphicsContext.Any() ? _graphicsContext.Peek().Item2 : null;
    protected override double    MaxWidth         => 2400;
    protected override double    MaxHeight        => 2400;

    /// <summary>
    /// Entering edit mode clears the selection, highlight and de-emphasis overrides and rebuilds
    /// the live scene. Leaving it saves the camera into the settings, forces the overrides off,
    /// redraws and swaps in a static image. Event handlers are added on entry and removed on exit
    /// so they stay balanced.
    /// </summary>
    public override void OnEditModeChanged()
    {
        //don't do any animation if we don't have a view and graphics pane to work with.
        if (_graphicsContext.Any())
        {
            var gp      = GraphicsPaneViewModel.GraphicsPane;
            var tSet    = gp.TranslatorSet;
            
            ViewWithControls.SetControlsVisibility(InEditMode);

            if (InEditMode)
            {
                tSet.SelectedOverride       = null;
                tSet.HighlightedOverride    = null;
                tSet.IsDeemphasizedOverride = null;

                ViewWithControls.RestoreGraphicsPane(gp);
                GraphicsPaneViewModel.InitializeFreshScene(GraphicSettings, GetItemsForGraphicsFilter(), (DrawingGraphicalBase)Toy);

                GraphicsPaneViewModel.SizeChanged += OnGraphicsSizeChangedEvent;
                GraphicsPaneViewModel.GraphicsPane.TranslatorSet.CameraChanged += TranslatorSetOnCameraChanged;
            }
            else
            {
                // The camera is saved before the overrides are changed and the image is taken.
                GraphicSettings.CameraState = gp.GetCameraState();

                tSet.SelectedOverride       = false;
                tSet.HighlightedOverride    = false;
                tSet.IsDeemphasizedOverride = false;
                gp.UpdateGraphicsForObjects(gp.GetObjectFilter());

                GraphicsPaneViewModel.SizeChanged -= OnGraphicsSizeChangedEvent;
                GraphicsPaneViewModel.GraphicsPane.TranslatorSet.CameraChanged -= TranslatorSetOnCameraChanged;
                ViewWithControls.ReplaceGraphicsWithImage();
            }
        }

        base.OnEditModeChanged();
    }

    private void OnGraphicsSizeChangedEvent(object sender, EventArgs e)
    {
        OnGraphicViewChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Rebuilds the scene from the current settings and filter, then replaces the live graphics
    /// with an image. The checks skip this when no pane is attached, in edit mode, or while _inDrag
    /// is set.
    /// </summary>
    private void RefreshStaticImageIfNeeded()
    {
        if (GraphicsPaneViewModel == null)
            return;

        // Only refresh when we're not in graphics edit mode and we're not currently in a drag operation.
        if (InEditMode)
            return;

        if (_inDrag)
            return;

        // The rebuild and the image swap are sent to the dispatcher as two separate steps, each
        // preceded by Dispatcher.Wait.
        Dispatcher.Wait();
        Dispatcher.Invoke(() =>
                          {
                              if (GraphicsPaneViewModel != null)
                              {
                                  ViewWithControls.RestoreGraphicsPane(GraphicsPaneViewModel.GraphicsPane);
                                  GraphicsPaneViewModel.InitializeFreshScene(GraphicSettings, GetItemsForGraphicsFilter(), (DrawingGraphicalBase)Toy);
                              }
                          });
        Dispatcher.Wait();
        Dispatcher.Invoke(() =>
                          {
                              ViewWithControls?.ReplaceGraphicsWithImage();
                          });
        OnGraphicViewChanged?.Invoke(this, null);
    }

    /// <summary>
    /// The event is raised on a thread-pool thread, so subscribers must not assume they run on the
    /// UI thread.
    /// </summary>
    private void TranslatorSetOnCameraChanged()
    {
        //We are going to defer this to a task else we run the risk of hanging the ui while changes are being processed from the initial change.
        Task.Run(() => { OnGraphicViewChanged?.Invoke(this, null); });
    }


    /// <summary>
    /// Rebuilds both buckets for a duplicate: each source toy is replaced by its copy when it was
    /// duplicated, and otherwise the original reference is kept. Every toy in the source buckets
    /// must be a MetrologyBuildingToy, or the cast throws.
    /// </summary>
    public void DuplicationPostProcessing(IToyViewModel sourceToyVm,
                                          Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetToyLookup,
                                          Dictionary<IToyViewModel, IToyViewModel> sourceToTargetVmLookup,
                                          GarsaliaDuplicationUserInfo duplicationOptions)
    {
        var source = (DrawingGraphicalBaseToyViewModel)sourceToyVm;
        VisibleToys = new HashSet<Toy>();
        foreach (var toy in source.VisibleToys)
        {
            if (sourceToTargetToyLookup.TryGetValue((MetrologyBuildingToy)toy, out var copyToy))
            {
                VisibleToys.Add(copyToy);
            }
            else
            {
                VisibleToys.Add(toy);
            }
        }

        HiddenToys = new HashSet<Toy>();
        foreach (var toy in source.HiddenToys)
        {
            if (sourceToTargetToyLookup.TryGetValue((MetrologyBuildingToy)toy, out var copyToy))
            {
                HiddenToys.Add(copyToy);
            }
            else
            {
                HiddenToys.Add(toy);
            }
        }
    }

    /// <summary>
    /// Forces a refresh of the underlying image for any graphic.
    /// </summary>
    
    private ICommandBase RefreshAllGraphics()
    {
        foreach (var vm in _refreshGraphics.Data().OfType<DrawingGraphicalBaseToyViewModel>())
        {
            vm.RefreshStaticImageIfNeeded();
        }

        return null;
    }
}
