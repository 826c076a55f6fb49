/*
 * Shows the criteria of the toys currently loaded into a panel and offers buttons to add datums,
 * add custom criteria, and edit or delete the selected criteria. Item changes arrive as packets on
 * a queue, and the queue's handler rebuilds the display, so loads, removals and lock changes are
 * processed in the order they were enqueued. Rebuild picks a single-set view for one item or a
 * multi-set view for several, and keeps the last loaded list to skip needless rebuilds. Buttons
 * are created lazily and re-evaluated on refresh. Event handlers hooked in the constructor are
 * unhooked in OnDispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Prism.Events;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using GARSALIA.Core.Interfaces;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Tolerance;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Factory;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Criteria.Factories;
using UI.BusinessLogic.ViewModels.Dialogs;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Injection;
using UI.Interfaces.UiCollectionManager;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Criteria
{
    public class CriteriaPanelViewModel : PaneViewModelBase, ICriteriaPanelViewModel
    {
        private const string SelectionManagerName = "CriteriaSelectionManager";
        /// <summary>
        /// Packet queue whose handler, HandlePackets, is the only code that calls Rebuild, so item
        /// changes are applied one packet at a time.
        /// </summary>
        private readonly NQueueAdvanced<object> _queue;
        private SelectionManagerBase<ICriteriaDetail> _criteriaSelectionManager;
        private ButtonValue _editCriteriaButton;
        private ButtonValue _addDatum;
        private ButtonValue _deleteCriteria;

        private ButtonValue _addCustomCriteriaButton;
        private ICriteriaSetViewModel _criteriaItemForDisplay;
        private IUiCollectionManager<ICriteriaDetail> _uiCollectionManager;

        private bool _suppressRefreshes; // processing multi edits with the tolerance dlg
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("CriteriaPanelViewModel");
        private readonly IDisposable _selectionChangedObserver;
        private readonly IDisposable _toyRenamedObserver;
        /// <summary>
        /// Replaced as a whole by Rebuild rather than edited in place. Most button checks and
        /// titles read it each time they are evaluated.
        /// </summary>
        private List<ICriteria> Items { get; set; } = new List<ICriteria>();
        public ICriteriaPanelIcon PanelIcon { get; } = new CriteriaPanelIconViewModel();

        public CriteriaPanelViewModel(IFacade facade)
            : base(facade, false, false, false)
        {
            // This and the subscriptions below are released in OnDispose. A dispose that skips
            // them would keep this instance reachable from those sources.
            Inspire.OnLicenseStateChanged += OnApplicationLicenseStateChanged;
            var eventsToIgnore = new HashSet<Type>()
            {
                typeof(RebuildPacket), typeof(LockStateChangedPacket)
            };

            _queue = new NQueueAdvanced<object>(HandlePackets, "CriteriaPanelQueue", eventsToIgnore);

            // Any add, remove or clear of the selected criteria re-evaluates the edit and delete
            // buttons, because both buttons' enabled checks read the selection.
            _selectionChangedObserver = CriteriaSelectionManager.SelectedItems
                .ObserveCollectionChanged()
                .Subscribe(_ =>
                {
                    EditCriteriaButton.ProcessorRefresh();
                    DeleteCriteria.ProcessorRefresh();
                });

            _toyRenamedObserver = facade.EventAggregator.GetEvent<ToyRenamedEvent>().Subscribe(OnToyRenamed);

            facade.SPCManager.SPCContextChanged += OnContextChanged;
            facade.BuildingChangeHandler.OnToyViewModelSwapped += UpdateForToySwap;


            ReportingFrameViewModel = new ReportingFrameViewModel(this.Facade, null);
        }

        private void OnToyRenamed(Toy renamedToy)
        {
            // The title names the toy only when exactly one item is shown, so a rename matters
            // here only in that case.
            if (Items.Count == 1 && Items[0].GetToy() == renamedToy)
            {
                RaisePropertyChanged(nameof(TitleForCriteriaWindow));
            }

            if (Items.Any(i => i.Toy.ReportingFrame == renamedToy))
            {
                RaisePropertyChanged("FrameName");
            }
        }

        private void OnApplicationLicenseStateChanged(bool isLicensed)
        {
            Facade.RequestRefresh(this);
        }

        private void HandlePackets(List<object> packets)
        {
            // Each packet has its own try block, so a failing packet is logged and the rest of the
            // batch still runs.
            foreach (var p in packets)
            {
                try
                {
                    switch (p)
                    {
                        case RebuildPacket rp:
                            Rebuild(rp.NewItems.ToList());
                            break;
                        case RemoveObjectsPacket rop:
                            {
                                // Except also drops duplicates. With Items [A, B, C] and ToRemove
                                // {B}, newList is [A, C]; count 3 differs from 2, so the panel
                                // rebuilds. When nothing matches, the counts are equal and no
                                // rebuild happens.
                                var count = Items.Count;
                                var newList = Items.Except(rop.ToRemove.OfType<ICriteria>()).ToList();
                                if (newList.Count != count)
                                {
                                    Rebuild(newList);
                                }
                            }
                            break;
                        case LockStateChangedPacket:
                            OnLockStateChanged();
                            break;
                    }
                }
                catch (Exception ex)
                {
                    logger.Error(ex.Message);
                }
            }
        }

        public ICriteriaSetViewModel CriteriaItemForDisplay
        {
            get { return _criteriaItemForDisplay; }
            set
            {
                if (value == _criteriaItemForDisplay)
                {
                    return;
                }

                // The icon is updated from a copy of the current items before the old display is
                // disposed.
                PanelIcon.Update(Items.ToList());
                // The outgoing display is disposed here, so callers must not keep using a display
                // once they have replaced it.
                _criteriaItemForDisplay?.Dispose();
                _criteriaItemForDisplay = value;

                ReportingFrameViewModel.SetCriteriaSetVm(value);
                // A new collection manager is built over each new display; clearing the display
                // also clears the manager.
                UiCollectionManager = value != null ? new CriteriaUiCollectionManager(value) : null;

                RaisePropertyChanged(nameof(CriteriaItemForDisplay));
            }
        }

        [Refreshable]
        public ReportingFrameViewModel ReportingFrameViewModel
        {
            get;
            set;
        }

        [CanBeNull]
        public IUiCollectionManager<ICriteriaDetail> UiCollectionManager
        {
            get => _uiCollectionManager;
            private set
            {
                if (Equals(value, _uiCollectionManager))
                {
                    return;
                }

                _uiCollectionManager = value;
                RaisePropertyChanged(nameof(UiCollectionManager));
            }
        }

        public void OnLockStateChanged()
        {
            Facade.RequestRefresh(this);
        }

        public bool CriteriaAvailable { get { return Items.Any(); } }

        public string TitleForCriteriaWindow
        {
            get
            {
                var baseTitle = Strings.Criteria;

                switch (Items.Count)
                {
                    case 0:
                        return baseTitle;
                    // With one item, the title includes its name only when that item is also a toy
                    // view model. With three items, the base title is followed by the formatted
                    // count text for 3.
                    case 1 when Items[0] is IToyViewModel itemVm:
                        return $"{baseTitle} [{itemVm.Name.BindableText}]";
                    case 1:
                        return baseTitle;
                    default:
                        return $"{baseTitle} " + string.Format(PropertyStrings.__0__items_, Items.Count);
                }
            }
        }

        public void LoadCriteriaItems(IEnumerable<ICriteria> items)
        {
            // Loading only enqueues a packet, so Items and the display change later, when the
            // queue handles it. WaitForRebuildToFinish blocks until that has happened.
            _queue.Enqueue(new RebuildPacket(items));
        }

        private static bool SupportsGDTChecks(ICriteria criteria)
        {
            return criteria.Toy is IGDTBucket bucket && bucket.CanAddChecks();
        }

        [Refreshable]
        public ButtonValue AddDatum => _addDatum ?? (_addDatum = new ButtonValue(() => PropertyStrings.Add_Datum, () => PropertyStrings.Add_Datum)
        {
            VisibilityCheck = () => Items.Any(SupportsGDTChecks),
            OnUserClicked = () =>
            {
                // The dialog receives only the GDT buckets that can currently take checks, the
                // same filter that the visibility and enabled checks use.
                new GDTAddViewModel(Facade, Items.Where(SupportsGDTChecks).Select(i => i.GetToy()).OfType<IGDTBucket>().ToList()).ShowAndForget();
                return null;
            },
            EnabledCheck = () => Inspire.IsLicensed && Items.Any(SupportsGDTChecks)
        });

        [Refreshable]
        public ButtonValue EditCriteriaButton => _editCriteriaButton ?? (_editCriteriaButton = new ButtonValue(() => Strings.Edit, () => Strings.Edit)
        {
            OnUserClicked = () =>
            {
                // Distinct removes repeated selections. When more than one criterion remains, they
                // are merged into one multi-item detail, so the dialog edits them all together.
                var classesToEdit = CriteriaSelectionManager.SelectedItems.Cast<ICriteriaDetail>().Distinct().ToList();
                ICriteriaDetail criteriaVm = classesToEdit[0];
                if (classesToEdit.Count > 1)
                {
                    criteriaVm = CriteriaDetailViewModelMultiBuilder.Create(Facade, classesToEdit);
                }

                // The accept action wraps the dialog's commands under the set-tolerance
                // description.
                EditCriteriaDialogBuilder.Create(criteriaVm, Facade, AcceptAction.WrapCommands(SetToleranceCommand.GetDescription())).ShowAndForget();

                return null;
            },
            EnabledCheck = () => Inspire.IsLicensed && EditCriteriaHelper.CanEdit(CriteriaSelectionManager.SelectedItems.Where(c => c != null).ToList())
        });

        [Refreshable]
        public ButtonValue AddCustomCriteriaButton => _addCustomCriteriaButton ?? (_addCustomCriteriaButton = new ButtonValue(() => Strings.Add, () => Strings.Add)
        {
            OnUserClicked = () =>
            {
                // The command receives a new list copied from the eligible toys when the button is
                // clicked, together with the building's default tolerances.
                var viewModel = new AddCustomCriteriaViewModel(
                    newCustomCriteria => new AddCustomTolerancedCriteriaCommand(Facade, new List<IHaveCustomTolerancedCriteriaSet>(ItemsThatCanHaveCustomCriteria), newCustomCriteria,
                        Facade.Building.SettingsBucket.DefaultTolerances));
                viewModel.ShowAndForget();
                return null;
            },
            VisibilityCheck = drc,
            EnabledCheck = () => Inspire.IsLicensed && drc() && !IsInMultiIntersectionMode
        });

        /// <summary>
        /// Toys that do not implement the custom-criteria interface are silently left out.
        /// </summary>
        private List<IHaveCustomTolerancedCriteriaSet> ItemsThatCanHaveCustomCriteria => Items.Select(item => item.Toy).OfType<IHaveCustomTolerancedCriteriaSet>().ToList();

        /// <summary>
        /// True only when the display is a multi-set view whose current filter is Intersect. It is
        /// false for a single-set view or a null display.
        /// </summary>
        private bool IsInMultiIntersectionMode => CriteriaItemForDisplay is MultiCriteriaSetViewModel { CurrentFilter: FilterCriteriaItems.Intersect };

        [Refreshable]
        public ButtonValue DeleteCriteria => _deleteCriteria ?? (_deleteCriteria = new ButtonValue(() => Strings.Delete, () => Strings.Delete, DisplayPropertyTooltip.None, HorizontalAlignment.Center)
        {
            OnUserClicked = () => DeleteCriteriaHelper.CreateDeleteCriteriaCommand(Facade, CriteriaSelectionManager.SelectedItems.OfType<ICriteriaDetail>(), Items.Select(item => item.Toy).ToList()),
            EnabledCheck = () => Inspire.IsLicensed && DeleteCriteriaHelper.CanCriteriaBeRemoved(CriteriaSelectionManager.SelectedItems.OfType<ICriteriaDetail>())
        });

        public void SuppressMultiEditRefreshes()
        {
            // While this flag is set, Rebuild returns at once and discards the list it was given.
            // Skipped rebuilds are not replayed later.
            _suppressRefreshes = true;
        }

        public void EnableMultiEditRefreshes()
        {
            _suppressRefreshes = false;
            // Clears the flag and then requests a refresh for each shown item, not for the panel
            // itself.
            Items.ForEach(Facade.RequestRefresh);
        }

        public void RemoveItemsFromPanel(HashSet<IToyViewModel> toyVmsToRemove)
        {
            // The set is copied, so changes the caller makes after this call do not alter the
            // queued packet.
            _queue.Enqueue(new RemoveObjectsPacket(new HashSet<IToyViewModel>(toyVmsToRemove)));
        }

        public override void OnCultureChanged()
        {
            base.OnCultureChanged();
            ((ICultureChanged)CriteriaItemForDisplay)?.OnCultureChanged();
        }

        private void Rebuild(List<ICriteria> items)
        {
            if (_suppressRefreshes)
            {
                return;
            }

            // Assigned before the display is chosen, because the display logic and the checks
            // below read Items.
            Items = items;

            var oldDisplay = CriteriaItemForDisplay;
            if (Items.Count == 0)
            {
                CriteriaItemForDisplay = null;
            }
            else if (Items.Count == 1)
            {
                var firstItem = Items[0];
                var canReuseExistingDisplay = false;

                // The single-item branch acts only when the previous load was not exactly this
                // same one item. Then it keeps the current display if it is a single-set view that
                // already represents the item, and otherwise creates a new one. Loading the same
                // single item again leaves the display as it is.
                if (_previousCriteria.Count != 1)
                {
                    canReuseExistingDisplay = true;
                }
                else if (_previousCriteria[0] != firstItem)
                {
                    canReuseExistingDisplay = true;
                }

                if (canReuseExistingDisplay)
                {
                    if (!(CriteriaItemForDisplay is CriteriaSetViewModel singleCriteria && singleCriteria.RepresentsToyVm(firstItem)))
                    {
                        CriteriaItemForDisplay = new CriteriaSetViewModel(firstItem, Facade, Facade.RequestRefresh);
                    }
                }
            }
            else
            {
                // For several items, a new multi-set view of per-item sets is built only when the
                // helper reports any mismatch against the previous load.
                if (ClrExtensions.FindMismatchedElements(_previousCriteria, Items.ToList()).Any())
                {
                    var criteriaListToReportOn = new List<CriteriaSetViewModel>(Items.Select(i => new CriteriaSetViewModel(i, Facade, Facade.RequestRefresh))).ToList();
                    CriteriaItemForDisplay = new MultiCriteriaSetViewModel(criteriaListToReportOn, Facade, Facade.RequestRefresh);
                }
            }


            // The selection is reset only when the display object actually changed, so the
            // selection survives a rebuild that kept the same view.
            if (CriteriaItemForDisplay != oldDisplay)
            {
                CriteriaSelectionManager.SelectionChanged(null, null, true);
            }

            // A copy is stored, so later comparisons use the list as it stood at this rebuild.
            _previousCriteria = Items.ToList();
            Facade.RequestRefresh(this);

        }

        private void OnContextChanged(object sender, EventArgs e)
        {
            // Maps each item to the view model of its equivalent in the new SPC context. OfType
            // drops results that are not criteria. The sequence is lazy, so it is evaluated only
            // when the queue handles the packet.
            var itemViewModels = Items.Select(i => Facade.ViewModelManager.ViewModelForToy(Facade.Building.GetEquivalentCubbyForContext(i.GetToy().GetFirstHolderOfMe())?.GetToy()));
            LoadCriteriaItems(itemViewModels.OfType<ICriteria>());
        }

        private void UpdateForToySwap(IToyViewModel oldtoyvm, IToyViewModel newtoyvm)
        {
            // Ignores swaps of toys this panel is not showing.
            if (!Items.Contains(oldtoyvm as ICriteria))
            {
                return;
            }

            // Keeps item order and replaces only the swapped entry. Like the context mapping, it
            // is evaluated when the packet is processed.
            var updatedCriteriaVms = Items.Select(crit => crit == oldtoyvm ? newtoyvm as ICriteria : crit);
            LoadCriteriaItems(updatedCriteriaVms);
        }

        public SelectionManagerBase<ICriteriaDetail> CriteriaSelectionManager => _criteriaSelectionManager ?? (_criteriaSelectionManager = new SelectionManagerBase<ICriteriaDetail>(SelectionManagerName));

        public void SelectCheckAsync(GDTCheckToy check)
        {
            // Runs as a fire-and-forget task, so the method returns before the selection changes.
            // The task waits for the dispatcher, the queue and pending refreshes before searching.
            Task.Run(async () =>
            {
                //be really super sure that selection isn't undone
                IoC.Current.Container.GetInstance<IDispatcher>().Wait();
                WaitForRebuildToFinish();
                Facade.WaitForRefreshesToComplete();
                IoC.Current.Container.GetInstance<IDispatcher>().Wait();

                ICriteriaDetail matchingCriteriaItem = null;
                // The lookup, the clear and the add each run through the dispatcher, and the task
                // awaits each step in turn. When no GDT criterion for the check is found, the
                // selection is left as it is.
                await IoC.Current.Container.GetInstance<IDispatcher>().BeginInvoke(() =>
                {
                    matchingCriteriaItem = UiCollectionManager?.Items?.FirstOrDefault(c =>
                        c.CriteriaDisplayFactory is GdtCriteriaDisplayFactory gdtDisp && gdtDisp.CheckToy == check);
                });

                if (matchingCriteriaItem != null)
                {
                    await IoC.Current.Container.GetInstance<IDispatcher>().BeginInvoke(() =>
                    {
                        CriteriaSelectionManager.SelectedItems.Clear();
                    });

                    await IoC.Current.Container.GetInstance<IDispatcher>().BeginInvoke(() =>
                    {
                        CriteriaSelectionManager.SelectedItems.Add(matchingCriteriaItem);
                    });
                }
            });
        }

        /// <summary>
        /// False as soon as any shown toy is locked; with no items it is true.
        /// </summary>
        public bool NotLocked => !Items.Any(item => item.GetToy().Locked);

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // These values are computed from Items, so they are re-announced on every refresh.
            RaisePropertyChanged(nameof(NotLocked));
            RaisePropertyChanged(nameof(CriteriaAvailable));
            RaisePropertyChanged(nameof(TitleForCriteriaWindow));
        }

        protected override void OnDispose()
        {
            Inspire.OnLicenseStateChanged -= OnApplicationLicenseStateChanged;
            Facade.SPCManager.SPCContextChanged -= OnContextChanged;
            Facade.BuildingChangeHandler.OnToyViewModelSwapped -= UpdateForToySwap;
            // The queue is disposed before the display and the collection manager, so no packet
            // can rebuild while they are being released.
            _queue.Dispose();
            _selectionChangedObserver.Dispose();
            _toyRenamedObserver.Dispose();
            _criteriaSelectionManager?.Dispose();
            CriteriaItemForDisplay?.Dispose();
            UiCollectionManager?.Dispose();
            ReportingFrameViewModel?.Dispose();
            PanelIcon?.Dispose();

            base.OnDispose();
        }

        public void WaitForRebuildToFinish()
        {
            // Blocks until the queue has handled every packet enqueued so far.
            _queue.WaitForQueueToCatchUp();
        }

        private class RemoveObjectsPacket
        {
            public HashSet<IToyViewModel> ToRemove { get; }
            public RemoveObjectsPacket(HashSet<IToyViewModel> toRemove)
            {
                ToRemove = toRemove;
            }
        }

        private class LockStateChangedPacket
        {

        }

        private class RebuildPacket
        {
            public IEnumerable<ICriteria> NewItems { get; }
            public RebuildPacket(IEnumerable<ICriteria> newItems)
            {
                NewItems = newItems;
            }
        }

        /// <summary>
        /// True only when there is at least one item and every item's toy supports custom criteria;
        /// an empty panel gives false.
        /// </summary>
        private bool drc()
        {
            if (Items.Any())
            {
                return Items.All(item => item.Toy is IHaveCustomTolerancedCriteriaSet);
            }

            return false;
        }

        /// <summary>
        /// Holds the item list from the last completed rebuild and is compared against each new
        /// load.
        /// </summary>
        private List<ICriteria> _previousCriteria = new List<ICriteria>();
    }
}
