/*
 * Shows one cut of a cross-section analysis in a reusable graphics pane and lets the user hover
 * vectors and step between the analysis's cuts. SetToy is the entry point: it waits for the cut's
 * view model, creates the pane on first use or saves the outgoing cut's camera, and queues
 * SetupPaneView for when the pane exists. SetupPaneView builds the scene, sets the camera and
 * replaces the event hookups. Hover events keep a one-entry highlight list that VectorMagnitude
 * reads. ProcessorRefresh reapplies the object filter unless a prompt is active, and OnDispose
 * saves the camera and releases the registrations.
 */
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using GARSALIA.Logging;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using static UI.BusinessLogic.KeyboardShortcuts;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Managers;
using UI.Interfaces.PopupViews;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings;

namespace UI.Graphics3D.ViewModels;

[Export(typeof(ICrossSectionViewModel))]
public partial class CrossSectionViewModel : PaneViewModelBase, ICrossSectionViewModel
{
    /// <summary>
    /// Registration tokens. SetupPaneView disposes the three hookup tokens before registering
    /// again, so after a cut switch no handler from the previous cut stays attached.
    /// </summary>
    private IDisposable _crossSectionViewEventToken;
    private IDisposable _refreshToken;
    private IDisposable _onMouseOverEventToken;
    private IDisposable _onMouseLeaveEventToken;
    /// <summary>
    /// Created lazily on the first read of VectorMagnitude.
    /// </summary>
    private LengthValue _vectorMagnitude;

    public CrossSectionCutToy CrossSectionCutToy { get; private set; }

    private SelectableValue<CrossSectionCutToy> _sectionList;
    private CrossSectionCutToyViewModel _cutToyVm;

    public CrossSectionViewModel(IFacade facade) : base(facade, false, false, false) { }

    IFacade ICrossSectionViewModel.Facade => Facade;

    public CrossSectionCutToyViewModel CutToyVm
    {
        get => _cutToyVm;
        private set
        {
            if (value == _cutToyVm) { return; }

            _cutToyVm = value;
            RaisePropertyChanged(nameof(CutToyVm));
        }
    }

    /// <summary>
    /// Null until a cut has been set.
    /// </summary>
    public CrossSectionAnalysisToyViewModel AnalysisToyVm => CrossSectionCutToy?.GetParentCrossSectionAnalysis().GetViewModel<CrossSectionAnalysisToyViewModel>(Facade);

    /// <summary>
    /// Cancels any active prompt before switching cuts. If the toy is not wrapped as a
    /// CrossSectionCutToyViewModel, this pane leaves CrossSectionCutViewsManager and
    /// CrossSectionCutToy is left unchanged.
    /// </summary>
    public void SetToy(CrossSectionCutToy newToy)
    {
        Facade.PromptingManager.CancelPrompt();

        var newVm = Facade.ViewModelManager.WaitForToyToBeWrapped(newToy) as CrossSectionCutToyViewModel;
        if (newVm == null)
        {
            CrossSectionCutViewsManager.RemovingCutToyView(this);
            return;
        }

        // The first call creates the pane in wireframe and perspective. Later calls run while
        // CutToyVm still belongs to the outgoing cut, because SetupPaneView replaces it. Storing
        // the camera in its settings lets a return to that cut restore the view.
        if (GraphicsPaneViewModel == null) 
        { GraphicsPaneViewModel = new ReusableGraphicsPaneViewModel(Facade, GraphicViewRole.CrossSection, new GraphicSettings(DisplayMode.Wireframe, Projection.Perspective)); }
        else
        {
            // Don't need event since we are assigning a new viewModel.
            CutToyVm.GraphicSettings.CameraState = GraphicsPane.GetCameraState();            
        }

        // Scene and hookup setup is deferred to the pane-created action. CrossSectionCutToy is
        // assigned first, so SectionList's current-value getter returns the new cut when
        // refreshed.
        GraphicsPaneViewModel.AddOnPaneCreatedAction(() => SetupPaneView(newToy));
        CrossSectionCutToy = newToy;
        SectionList.ProcessorRefresh(); // Requested Raises events which would cause things to refresh infinitely, so force it manually.
    }

    /// <summary>
    /// Shows the cut in the pane: a fresh scene of its items under its own settings, its stored
    /// camera (or one square to the section plane), and the event hookups for this cut.
    /// </summary>
    private void SetupPaneView(CrossSectionCutToy cutToy)
    {
        // Sets the UI context to the cut's view model; OnDispose clears it to null.
        CutToyVm = (CrossSectionCutToyViewModel)Facade.ViewModelManager.ViewModelForToy(cutToy);
        Facade.SetUIContext(CutToyVm);
        GraphicsPaneViewModel.InitializeFreshScene(CutToyVm.GraphicSettings, CutToyVm.GetItemsForGraphicsDisplay());
        GraphicsPane.SetCameraState(CutToyVm.GraphicSettings.CameraState ?? CutToyVm.GetUpdatedCrossSectionCameraState(true, GraphicsPane));

        // Each setup ends with exactly one set of hookups. Old tokens are disposed first, and the
        // handler is removed before it is added, so repeated setups never stack subscriptions.
        _crossSectionViewEventToken?.Dispose();
        _onMouseOverEventToken?.Dispose();
        _onMouseLeaveEventToken?.Dispose();
        _crossSectionViewEventToken = CutToyVm.ViewEventManager.Register(CrossSectionViewEvents.ReverseView, OnCameraUpdateRequested);
        _onMouseOverEventToken = GraphicsPaneViewModel.EventManager.Register(GraphicsPaneEvent.OnMouseOver, OnVectorHighlightClicked);
        _onMouseLeaveEventToken = GraphicsPaneViewModel.EventManager.Register(GraphicsPaneEvent.OnMouseLeave, OnVectorRemoveHighlightClicked);
        Facade.ViewModelManager.OnToyViewModelAddedToFacade -= OnToyViewModelAddedToFacade;
        Facade.ViewModelManager.OnToyViewModelAddedToFacade += OnToyViewModelAddedToFacade;
        // Requests a facade refresh so the pane's refreshable properties update for the new cut.
        OnRefreshRequested();
    }

    /// <summary>
    /// Toy view models wrapped after setup are added to the existing object filter, when the new
    /// toy is in paths to root of the current cut's toy. This avoids resetting the whole filter.
    /// </summary>
    private void OnToyViewModelAddedToFacade(Toy newToy, IToyViewModel newToyVm)
    {
        if (newToy.IsToyInPathsToRoot(CutToyVm.Toy))
        { GraphicsPane.AddToObjectFilter(IEnumerableExtensions.Yield(newToyVm)); }
    }

    /// <summary>
    /// Recomputes the section-aligned camera on demand. OnCameraUpdateRequested does the same when
    /// the cut raises ReverseView.
    /// </summary>
    public void UpdateCamera()
    { GraphicsPane.SetCameraState(CutToyVm.GetUpdatedCrossSectionCameraState(false, GraphicsPane)); }

    private void OnCameraUpdateRequested()
    { GraphicsPane.SetCameraState(CutToyVm.GetUpdatedCrossSectionCameraState(false, GraphicsPane)); }

    private void OnRefreshRequested()
    { Facade.RequestRefresh(this); }

    #region GraphicsPane
    private GARSALIA.GraphicsPanes.IGraphicsPane GraphicsPane => GraphicsPaneViewModel.GraphicsPane;

    private IReusableGraphicsPaneViewModel _graphicsPaneViewModel;

    [Refreshable]
    public IReusableGraphicsPaneViewModel GraphicsPaneViewModel
    {
        get => _graphicsPaneViewModel;
        private set
        {
            _graphicsPaneViewModel = value;
            RaisePropertyChanged(nameof(GraphicsPaneViewModel));
        }
    }
    #endregion

    /// <summary>
    /// Number of entries in the cut's GlobalErrorStats, as text. It is "0" when there is no cut or
    /// no stats.
    /// </summary>
    public string CutPoints => CrossSectionCutToy?.GlobalErrorStats?.Count.ToString() ?? 0.ToString();

    #region Vector Magnitude
    /// <summary>
    /// Read-only display. It is shown only while the vector group has a highlighted entry and takes
    /// its value from GetHighlightedVectorMagnitude.
    /// </summary>
    [Refreshable]
    public LengthValue VectorMagnitude => _vectorMagnitude ??= new(() => Facade, () => PropertyStrings.Magnitude)
    {
        EnabledCheck = () => false,
        DataSource = () => GetHighlightedVectorMagnitude(),
        VisibilityCheck = () => CutToyVm.VectorGroupToyViewModel?.VectorHighlightList.Any() ?? false,
    };

    /// <summary>
    /// Ignored while prompting, or when the hovered object is not this cut's vector group. The
    /// hovered index replaces the whole list, so this handler leaves one vector highlighted. Only
    /// the vector group is redrawn before the magnitude refreshes.
    /// </summary>
    private void OnVectorHighlightClicked(object payload)
    {
        if (Facade.PromptingManager.PromptingActive) { return; }
        var info = (SelectedObInfo)payload;
        if (info.Ob != CutToyVm.VectorGroupToyViewModel) { return; }

        var index = info.Index;

        var highlightList = CutToyVm.VectorGroupToyViewModel.VectorHighlightList;
        highlightList.Clear();
        highlightList.Add(index);
        GraphicsPane.UpdateGraphicsForObjects(CutToyVm.VectorGroupToyViewModel.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
        VectorMagnitude.ProcessorRefresh();
    }

    /// <summary>
    /// Clears the highlight on mouse-leave under the same guards. VectorMagnitude then hides,
    /// because its visibility needs a non-empty list.
    /// </summary>
    private void OnVectorRemoveHighlightClicked(object payload)
    {
        if (Facade.PromptingManager.PromptingActive) { return; }
        var info = (SelectedObInfo)payload;
        if (info.Ob != CutToyVm.VectorGroupToyViewModel) { return; }

        CutToyVm.VectorGroupToyViewModel.VectorHighlightList.Clear();
        GraphicsPane.UpdateGraphicsForObjects(CutToyVm.VectorGroupToyViewModel.Yield(), GraphicsPaneUpdateLevels.UPDATELEVEL_NOT_SPECIFIED);
        VectorMagnitude.ProcessorRefresh();
    }
    #endregion

    #region Section List Stuff

    /// <summary>
    /// Built once, on first read. Its choices are the parent analysis's ordered cuts and its
    /// current value is CrossSectionCutToy, so a cut must be set before these are evaluated.
    /// Picking another entry calls SetToy, which in turn refreshes this list.
    /// </summary>
    [Refreshable]
    public SelectableValue<CrossSectionCutToy> SectionList
    {
        get
        {
            if (_sectionList == null)
            {
                _sectionList = new(true, 
                                           () => CrossSectionCutToy.GetParentCrossSectionAnalysis().GetSectionCutsOrdered(), 
                                           () => CrossSectionCutToy,
                                           () => PropertyStrings.SectionList)
                { CommandWhenChanged = newValue => { SetToy(newValue); return null; } };

                _sectionList.NamerFunc = type => type.Name;
            }

            return _sectionList;
        }

    }

    /// <summary>
    /// Each command getter builds a new DelegateCommand.
    /// </summary>
    public ICommand OnBackToMainView => new DelegateCommand(() => GarsaliaLightVmBase.Injector.GetInstance<IWorkspaceManager>().CloseTransientPane(this));

    public ICommand OnPreviousSection => new DelegateCommand(() => IncrementOrDecrementCurrentCrossSection(false));

    public ICommand OnNextSection => new DelegateCommand(() => IncrementOrDecrementCurrentCrossSection(true));

    /// <summary>
    /// Moves one cut along the ordered list, wrapping at both ends. With 4 cuts, next from index 3
    /// gives 4, which is over 3, so it becomes 0. Previous from index 0 gives -1, which becomes 3.
    /// </summary>
    private void IncrementOrDecrementCurrentCrossSection(bool increment)
    {
        var ordered = CrossSectionCutToy.GetParentCrossSectionAnalysis().GetSectionCutsOrdered();
        var nextIndex = ordered.ToList().IndexOf(CrossSectionCutToy) + (increment ? 1 : -1);
        var maxIndex = ordered.Count - 1;
        if (nextIndex < 0) { nextIndex = maxIndex; }
        else if (nextIndex > maxIndex) { nextIndex = 0; }
        SetToy(ordered[nextIndex]);
    }
    #endregion

    private double GetHighlightedVectorMagnitude()
    {
        // With no highlight, or with a missing vector group, the index is -1. The index check
        // below rejects it, while vector 0 is still reported when it is highlighted.
        var highlightedIndex = CutToyVm.VectorGroupToyViewModel?.VectorHighlightList.DefaultIfEmpty(-1).First() ?? -1;
        // Returns the signed magnitude of the highlighted vector. It returns -1 when no valid
        // index is highlighted or TryGet finds no vector at that index.
        return highlightedIndex >= 0 && CrossSectionCutToy.GetVectorGroup().Vectors.TryGet(highlightedIndex, out var item) ? item.GetSignedMagnitude() : -1;
    }

    /// <summary>
    /// The camera is saved while the pane is still alive, before GraphicsPaneViewModel is disposed.
    /// Then the pane leaves the views manager and every hookup is released.
    /// </summary>
    protected override void OnDispose()
    {
        CutToyVm.GraphicSettings.CameraState = GraphicsPane.GetCameraState();
        CrossSectionCutViewsManager.RemovingCutToyView(this);
        _crossSectionViewEventToken?.Dispose();
        _refreshToken?.Dispose();
        Facade.ViewModelManager.OnToyViewModelAddedToFacade -= OnToyViewModelAddedToFacade;
        _onMouseOverEventToken?.Dispose();
        _onMouseLeaveEventToken?.Dispose();
        GraphicsPaneViewModel.Dispose();
        Facade.SetUIContext(null);
        base.OnDispose();
    }

    /// <summary>
    /// CutPoints has no refreshable attribute, so its change is raised here. The filter is not
    /// reset during a prompt.
    /// </summary>
    public override void ProcessorRefresh()
    {
        base.ProcessorRefresh();
        RaisePropertyChanged(nameof(CutPoints));

        if (!Facade.PromptingManager.PromptingActive)
        { GraphicsPane.SetObjectFilter(CutToyVm.GetItemsForGraphicsDisplay()); }
    }
}
