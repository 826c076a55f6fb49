/*
 * Extends the nav-tree selection behavior for a play-list tree. Selections are reported with the
 * TreeView source. Whenever the play toys manager's ActivePlayToy changes, the tree scrolls to the
 * first holder of the new active toy once that holder's view model has been wrapped.
 */
using System;
using System.ComponentModel;
using System.Reactive.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic;
using UI.BusinessLogic.Managers;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Navigation.ViewModels.Tree;

namespace UI.WpfCore.Behaviors
{
    public class SelectedItemsForPlayListBindingBehavior : SelectedItemsForNavTreeBindingBehavior
    {
        private IDisposable _selectedChanged;

        protected override SelectionSource SelectionSource => SelectionSource.TreeView;

        protected override void LoadEvents()
        {
            base.LoadEvents();

            if (AssociatedObject.DataContext is PlayListViewModel playListViewModel)
            {
                var facade = (Facade)playListViewModel.Facade;
                var playToysManager = (PlayToysManager)facade.PlayToysManager;

                // Disposes any earlier subscription first, because LoadEvents runs every time
                // SelectedItems is set.
                _selectedChanged?.Dispose();
                _selectedChanged = playToysManager
                    .ObservePropertyChanged()
                    .Where(i => i.EventArgs.PropertyName == "ActivePlayToy")
                    .Subscribe(i =>
                    {
                        // A null active toy or a toy without a holder ends the handler without
                        // scrolling.
                        Cubby cubby = playToysManager?.ActivePlayToy?.GetFirstHolderOfMe();
                        if (cubby == null) return;
                        facade.ViewModelManager.OnCubbyWrapped(cubby, cubbyVm =>
                        {
                            ScrollToSelected(cubbyVm);
                            IoC.Current.Container.GetInstance<IDispatcher>().Wait();
                        });
                    });
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            // Disposing here stops scroll requests once the behavior is detached from the tree.
            _selectedChanged?.Dispose();
        }

        private void ScrollToSelected(ICubbyViewModel node) =>
            IoC.Current.Container.GetInstance<IDispatcher>().BeginInvoke(() =>
            {
                // Layout is refreshed inside the queued dispatcher call, just before the holder's
                // path is brought into view, rather than in the subscription callback.
                AssociatedObject.UpdateLayout();
                string path = node.GetToy().GetFirstHolderOfMe()?.GetPath(true);
                AssociatedObject.BringPathIntoView(path);
            });
    }
}
