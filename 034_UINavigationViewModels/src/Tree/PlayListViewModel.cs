/*
 * Presents the active play list's steps as Items and keeps bindings current as the play list, its
 * children, the SPC context or the license state change. The constructor subscribes to license and
 * SPC context events and starts watching the current play list. WatchActivePlayList moves the
 * PropertyChanged handler whenever the context changes, and OnDispose detaches every handler.
 * Selection changes from the view go straight to the selection manager. A command selects a
 * projection plane built either from the current selection or from the clicked plane alone.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Data.Metrology;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Interfaces.UI;

namespace UI.Navigation.ViewModels.Tree;

public class PlayListViewModel : PaneViewModelBase, IPlayListViewModel, ISelectionChanged
{
    #region Construction

    public IPlayListView PlayListView => (IPlayListView)View;

    private ICubbyViewModel _watchedPlayList;

    public PlayListViewModel(IFacade facade)
        : base(facade, false, false, false)
    {
        Inspire.OnLicenseStateChanged += InspireOnOnLicenseStateChanged;
        // A new SPC context brings its own play list.
        facade.SPCManager.SPCContextChanged += OnSPCContextChanged;
        WatchActivePlayList();

        // The plane's first construction decides the case. If it is among the selected
        // constructions, a new plane is built from all selected constructions; otherwise the
        // clicked plane is used as is. For example, with A and B selected and a clicked plane over
        // A, the command runs on a plane over A and B.
        SelectProjectionPlaneForSelected = new DelegateCommand<ProjectionPlaneBindable>(projPlaneBindable =>
        {
            var firstConstruction = projPlaneBindable.Toys.First();
            var selectedConstructions
                = Facade.SelectionManager.SelectedToys.OfType<PlayMeasurementTarget>().Select(pmt => pmt.GetMeasurementTarget()).OfType<Construction>().ToList();
            ProjectionPlaneBindable replacementPlane;
            if (selectedConstructions.Contains(firstConstruction))
            {
                replacementPlane = new ProjectionPlaneBindable(Facade, selectedConstructions);
            }
            else
            {
                replacementPlane = projPlaneBindable;
            }

            replacementPlane.SelectProjectionPlane.ExecuteCommand.Execute(null);
        });
    }

    protected override void OnDispose()
    {
        Inspire.OnLicenseStateChanged -= InspireOnOnLicenseStateChanged;
        Facade.SPCManager.SPCContextChanged -= OnSPCContextChanged;
        if (_watchedPlayList != null)
            _watchedPlayList.PropertyChanged -= OnActivePlayListPropertyChanged;
        base.OnDispose();
    }

    private void OnSPCContextChanged(object sender, System.EventArgs e)
    {
        WatchActivePlayList();
        // ActivePlayList and Items both read through the facade, so one notice for each is enough
        // for bindings to pick up the new play list.
        RaisePropertyChanged(nameof(ActivePlayList));
        RaisePropertyChanged(nameof(Items));
    }

    /// <summary>
    /// The play list's cubby view model replaces its Children on every insert, remove, move and
    /// merge, so Items follows that change of the active play list only.
    /// </summary>
    private void WatchActivePlayList()
    {
        // The previous play list is unhooked first, so a replaced play list no longer raises Items
        // notices here.
        if (_watchedPlayList != null)
            _watchedPlayList.PropertyChanged -= OnActivePlayListPropertyChanged;
        _watchedPlayList = ActivePlayList;
        if (_watchedPlayList != null)
            _watchedPlayList.PropertyChanged += OnActivePlayListPropertyChanged;
    }

    private void OnActivePlayListPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(ICubbyViewModel.Children))
            RaisePropertyChanged(nameof(Items));
    }

    private void InspireOnOnLicenseStateChanged(bool islicensed)
    {
        RaisePropertyChanged(nameof(IsLicensed));
    }

    #endregion Construction

    #region Bindables

    public bool IsLicensed => Inspire.IsLicensed;

    public ICubbyViewModel ActivePlayList => Facade.ActivePlayList;

    /// <summary>
    /// The steps of the active play list.
    /// </summary>
    public IList<ICubbyViewModel> Items => ActivePlayList?.Children;

    #endregion Bindables

    public async Task ExpandItemIntoView(ICubbyViewModel objects, bool selectItem)
    {
        // The view call is marshalled through the dispatcher; when no IPlayListView is attached,
        // nothing happens.
        await Dispatcher.BeginInvoke(async () =>
                                     {
                                         if (View is IPlayListView playListView)
                                         {
                                             await playListView.ExpandItemIntoView(objects, selectItem);
                                         }
                                     });
    }

    public void SelectionChanged(List<ICubbyViewModel> addedNodes, List<ICubbyViewModel> removedNodes, SelectionSource selectionSource, bool controlKeyDown)
    {
        Facade.SelectionManager.SelectionChanged(addedNodes, removedNodes, selectionSource);
    }

    public ICommand SelectProjectionPlaneForSelected { get; }
}
