/*
 * Builds and maintains the list of view models for the items of one report drawing page, plus the
 * graphics pane that draws its graphical items. LoadFromToy gets the drawing's view model, either
 * at once or through a callback once the toy is wrapped, and then BuildItemList fills two lists.
 * DrawingItems groups each graphic with its callouts for the canvas, and DrawingItemsObservable
 * holds the same items ordered by ZIndex. Unless the drawing is read-only, drawing updates rebuild
 * both lists and ZIndex changes request a refresh. CleanUp disposes those subscriptions and clears
 * the lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Drawings;
using GARSALIA.Graphics;
using UI.BusinessLogic;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Graphics3D;
using UI.Graphics3D.ViewModels;
using UI.Injection;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Reporting.Wpf.ViewModels
{
    public sealed class DrawingViewModel : ViewModelBase
    {
        private DrawingToyViewModel _viewModel;
        /// <summary>
        /// Subscription tokens from the drawing view model's event manager, disposed and cleared on
        /// every reload and on CleanUp so an earlier drawing's handler cannot rebuild this page's
        /// items.
        /// </summary>
        private readonly List<IDisposable> _toks = new();
        private ReusableGraphicsPaneViewModel _sharedGraphicsPaneViewModel;
        /// <summary>
        /// Canvas-ordered list in which each graphical item is directly followed by its callouts,
        /// replaced as a whole on every rebuild.
        /// </summary>
        public List<DrawingItemBaseToyViewModel> DrawingItems { get; set; } = new();

        /// <summary>
        /// Holds the same items as DrawingItems but sorted by descending ZIndex, and it is only
        /// changed through the dispatcher.
        /// </summary>
        public ObservableCollection<DrawingItemBaseToyViewModel> DrawingItemsObservable { get; set; } = new();
        public List<UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels.TextBoxAnnotationViewModel> TextBoxAnnotationViewModelsForReporting { get; } = new();

        public DrawingViewModel() : base(true, true, true, true)
        {
        }

        /// <summary>
        /// A pane passed in here is reused by GetInitializedGraphicsForView instead of a new one
        /// being created.
        /// </summary>
        public DrawingViewModel(int pageNumber, ReusableGraphicsPaneViewModel sharedGraphicsPaneViewModel = null) : base(true, true, true, true)
        {
            PageNumber = pageNumber;
            if (sharedGraphicsPaneViewModel != null)
            {
                _sharedGraphicsPaneViewModel = sharedGraphicsPaneViewModel;
            }
        }

        public DrawingToy Toy { get; set; }

        public DrawingToyViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                if (value != _viewModel)
                {
                    _viewModel = value;
                    RaisePropertyChanged(nameof(ViewModel));
                    RaisePropertyChanged(nameof(DrawingNameForWindowTitle));
                }
            }
        }

        public int PageNumber { get; set; }

        public bool ContainsGraphics => DrawingItems.Any(di => di is DrawingGraphicalBaseToyViewModel);

        /// <summary>
        /// Earlier subscriptions are dropped before the new toy is loaded, so a reload never leaves
        /// two DrawingUpdated handlers active.
        /// </summary>
        public void LoadFromToy(DrawingToy toy, bool readOnly = false)
        {
            //clean previous value
            _toks.ForEach(t => t.Dispose());
            _toks.Clear();
            Toy = toy;
            //We need to create this synchronously unfortunately otherwise views might not show up due to being too late
            ViewModel = toy.GetViewModel(Facade) as DrawingToyViewModel;
            if (ViewModel != null)
            {
                LoadInternal((readOnly));
            }
            else
            {
                // The view model does not exist yet, so loading is deferred until the view model
                // manager reports the toy as wrapped, and the view model is then fetched again
                // inside the callback.
                Facade.ViewModelManager.OnToyWrapped(Toy, tvm =>
                {
                    ViewModel = Toy.GetViewModel(Facade) as DrawingToyViewModel;
                    LoadInternal((readOnly));
                });
            }
        }

        private void LoadInternal(bool readOnly)
        {
            if (ViewModel != null)
            {
                // Only editable drawings listen for DrawingUpdated; a read-only page keeps the
                // items built here and is never rebuilt by itself.
                if (readOnly == false)
                {
                    _toks.Add(ViewModel.EventManager.Register(ToyVmEvent.DrawingUpdated, () => BuildItemList(false)));
                }

                ViewModel.ReadOnly = readOnly;
                RaisePropertyChanged(nameof(ViewModel));
                BuildItemList(readOnly);
            }
        }

        public ReusableGraphicsPaneViewModel SharedGraphicsPaneViewModel => _sharedGraphicsPaneViewModel;

        /// <summary>
        /// Creates the pane on first use and remembers it, and later calls only move the existing
        /// pane to the new attach point, so all graphical items of the page share one pane.
        /// </summary>
        public ReusableGraphicsPaneViewModel GetInitializedGraphicsForView(object attachPoint, DrawingGraphicalBase drawingGraphics)
        {
            if (_sharedGraphicsPaneViewModel == null)
            {
                _sharedGraphicsPaneViewModel = InitializeGraphics(attachPoint, drawingGraphics);
            }
            else
            {
                _sharedGraphicsPaneViewModel.GraphicsPane.SetAttachPoint(attachPoint);
            }

            return _sharedGraphicsPaneViewModel;
        }

        /// <summary>
        /// The pane is registered with the graphics pane manager using the measuring role, the
        /// application's graphics effects profile and the building's units, and it is then handed
        /// back to its own view model through SetPane.
        /// </summary>
        private ReusableGraphicsPaneViewModel InitializeGraphics(object attachPoint, DrawingGraphicalBase drawingGraphics)
        {
            var graphVM = new ReusableGraphicsPaneViewModel(Facade, GraphicViewRole.Measuring, new GraphicSettings(), drawingGraphics);
            var gpf = IoC.GetInstance<IGraphicsProviderFactory>();
            var translatorSet = UI.Graphics3D.GraphicsTranslatorSets.GraphicsTranslatorSetFactory.GetTranslatorSet(graphVM);
            var graphicsPane = Facade.GraphicsPaneMgr.AddPane(true, translatorSet, attachPoint, graphVM,
                OverwriteSettingsProfile<ApplicationSettings>.Instance.GraphicsEffects, Facade.Building.Converter.BuildingUnits, gpf);
            graphVM.SetPane(graphicsPane);
            return graphVM;
        }

        /// <summary>
        /// Undoes LoadFromToy and BuildItemList: both subscription lists are disposed, each item is
        /// told it was unloaded, and the lists are emptied.
        /// </summary>
        public void CleanUp(bool readOnly)
        {
            _toks.ForEach(t => t.Dispose());
            _toks.Clear();
            _zIndexListeners?.ForEach(t => t.Dispose());
            _zIndexListeners?.Clear();
            DrawingItems.ForEach(i => i.OnUnloadedFromView(readOnly));

            DrawingItems.Clear();
            RaisePropertyChanged(nameof(DrawingItems));
            RaisePropertyChanged(nameof(ContainsGraphics));
            // A read-only clean-up leaves the shared pane alive, while an editable one disposes it
            // so the next GetInitializedGraphicsForView builds a fresh pane.
            if (!readOnly)
            {
                _sharedGraphicsPaneViewModel?.Dispose();
                _sharedGraphicsPaneViewModel = null;
            }

            ViewModel = null;
            // Queued on the dispatcher, so the observable collection is emptied later on the
            // dispatcher thread and not during this call.
            Dispatcher.BeginInvoke(() =>
            {
                DrawingItemsObservable.Clear();
            });
            RaisePropertyChanged(nameof(ViewModel));
        }

        public event EventHandler ItemsChanged;

        /// <summary>
        /// Gets one view model per child toy of the drawing, skipping children whose view model is
        /// not a drawing item, and publishes them in two orders.
        /// </summary>
        private void BuildItemList(bool readOnly)
        {
            List<DrawingItemBaseToyViewModel> workingList = new List<DrawingItemBaseToyViewModel>();

            //we've got to order the items on the report properly. Just sending them through in the order they come in from the list doesn't work because of the way the canvas renders things
            //Instead we look for graphical based items, and then look for callouts that go with them. This means that callouts always go above the graphics.
            workingList.AddRange(Toy.GetChildren().Select(t => t.GetToy().GetViewModel(Facade) as DrawingItemBaseToyViewModel).Where(t => t != null).ToList());

            // DrawingItems and ItemsChanged are updated before workingList is sorted, so this
            // canvas order is unaffected by the ZIndex sort.
            DrawingItems = BuildItemListForCanvas(workingList);
            RaisePropertyChanged(nameof(DrawingItems));
            RaisePropertyChanged(nameof(ContainsGraphics));
            ItemsChanged?.Invoke(this, EventArgs.Empty);
            // Sorts in place with the highest ZIndex first; for example, ZIndex values 1, 3 and 2
            // become 3, 2, 1.
            workingList.Sort(new SortByZIndex());
            Dispatcher.BeginInvoke(() =>
            {
                DrawingItemsObservable.Synchronize(workingList);
            });
            //only live drawings are interactable, for all other states the z Index can't be updated anyway so we shouldn't bother listening for that.
            if (!readOnly)
            {
                // Each rebuild replaces the listeners, so the listeners always follow the current
                // DrawingItems.
                UpdateZIndexListeners();
            }
        }

        /// <summary>
        /// Groups the items by graphic. A graphical item becomes a key. A callout is filed under
        /// the graphical view model it refers to, even before that graphic is reached. Any other
        /// item is a key with no list. For example, with G1, C1 (of G2), T and G2, G2's key is made
        /// by C1 and is not added again, and the result holds G1, then T, then G2 followed by C1.
        /// </summary>
        private List<DrawingItemBaseToyViewModel> BuildItemListForCanvas(List<DrawingItemBaseToyViewModel> drawingItems)
        {
            List<DrawingItemBaseToyViewModel> newList = new List<DrawingItemBaseToyViewModel>();
            //first organise the items so that we have a dictionary with lists for each graphic item.
            var d = new Dictionary<DrawingItemBaseToyViewModel, List<DrawingItemBaseToyViewModel>>();
            foreach (var dItem in drawingItems)
            {
                if (dItem is DrawingGraphicalBaseToyViewModel graphicalItem)
                {
                    // The key may already exist because one of its callouts came earlier;
                    // re-adding it would throw.
                    if (!d.ContainsKey(graphicalItem))
                    {
                        d.Add(graphicalItem, new List<DrawingItemBaseToyViewModel>());
                    }
                }
                else if (dItem is DrawingCalloutToyViewModel calloutItem)
                {
                    if (d.ContainsKey(calloutItem.GraphicalViewToyViewModel))
                    {
                        d[calloutItem.GraphicalViewToyViewModel].Add(calloutItem);
                    }
                    else
                    {
                        d.Add(calloutItem.GraphicalViewToyViewModel, new List<DrawingItemBaseToyViewModel>() { calloutItem });
                    }
                }
                else
                {
                    d.Add(dItem, null);
                }
            }

            foreach (var kvp in d)
            {
                newList.Add(kvp.Key);
                if (kvp.Value != null)
                {
                    newList.AddRange(kvp.Value);
                }
            }

            return newList;
        }

        private List<IDisposable> _zIndexListeners;

        /// <summary>
        /// Each item's ZIndex change requests a refresh of the whole drawing view model, since the
        /// order in DrawingItemsObservable depends on ZIndex.
        /// </summary>
        private void UpdateZIndexListeners()
        {
            _zIndexListeners?.ForEach(t => t.Dispose());
            _zIndexListeners?.Clear();
            _zIndexListeners = new List<IDisposable>();
            foreach (var item in DrawingItems)
            {
                var listener = item.ObservePropertyChanged()
                    .Where(args => args.EventArgs.PropertyName == nameof(DrawingItemBaseToyViewModel.ZIndex))
                    .Subscribe(_ =>
                    {
                        Facade.RequestRefresh(ViewModel);
                    });
                _zIndexListeners.Add(listener);
            }
        }

        /// <summary>
        /// Null when no view model is loaded; otherwise it is the localized drawing type wrapped by
        /// ToInParentheses.
        /// </summary>
        public string DrawingNameForWindowTitle => ViewModel?.DrawingType.GetLocalizationKey().Translate()?.ToInParentheses();

        private class SortByZIndex : IComparer<DrawingItemBaseToyViewModel>
        {
            /// <summary>
            /// Higher ZIndex sorts first, and equal ZIndex values compare as equal.
            /// </summary>
            public int Compare(DrawingItemBaseToyViewModel a, DrawingItemBaseToyViewModel b)
            {
                if (a.ZIndex > b.ZIndex)
                {
                    return -1;
                }

                return a.ZIndex < b.ZIndex ? 1 : 0;
            }
        }

        /// <summary>
        /// The title text is translated on every read, so a culture change only needs to notify the
        /// binding.
        /// </summary>
        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            RaisePropertyChanged(nameof(DrawingNameForWindowTitle));
        }
    }
}
