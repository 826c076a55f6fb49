/*
 * Presents one measurement cycle of a point group measurement to the UI: its tolerance state,
 * coverage, fit summary and a list of per-nominal result rows, plus buttons to measure, rename
 * actuals, step between cycles, delete and start realignment prompts. The owning
 * PointGroupMeasurement is found once by walking up from the cycle toy, and it is written and read
 * back with the view model's serialized state. Each processor refresh rebuilds the private
 * InputList from the toy's CycleResultItems, then copies it into the bound Results collection on
 * the UI dispatcher and re-evaluates the measure buttons. Buttons are created on first access, and
 * their enable checks are closures that read current state each time they run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using Prism.Commands;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Settings;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur("PointGroupMeasurementCycleViewModel", 0)] // Context: we use Blur here so we can serialize when the processor switches
    public class PointGroupMeasurementCycleViewModel : MeasurementTargetViewModel<PointGroupMeasurementCycle>
    {
        #region Fields

        /// <summary>
        /// Owning point group measurement, resolved once at construction. The button checks and
        /// commands use it, and Serialize writes it so the serialization constructor can restore
        /// it.
        /// </summary>
        private readonly PointGroupMeasurement _pointGroupMeasurement;

        #endregion

        #region Construction and Serialization

        public PointGroupMeasurementCycleViewModel(PointGroupMeasurementCycle toy, IFacade facade)
            : base(toy, facade)
        {
            // Nearest PointGroupMeasurement on the toy's paths to the root. It is not looked up
            // again later, unlike PointGroupMeasurementViewModel, which resolves the group on
            // every access.
            _pointGroupMeasurement = toy.GetFirstInstanceOfTypeInPathsToRoot<PointGroupMeasurement>();
        }

        protected PointGroupMeasurementCycleViewModel(BlurSerializer s)
            : base(s)
        {
            // Reads back the object that Serialize writes after the base state, so the read order
            // must match the write order there.
            _pointGroupMeasurement = (PointGroupMeasurement)s.ReadObject();
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            // Building the input list needs the Facade for the wrappers, the refresh requests and
            // the dispatch into Results, so it first runs once the facade is assigned.
            UpdateInputList();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // Written after the base state so the serialization constructor can read it back in
            // the same position.
            s.Write(_pointGroupMeasurement);
        }

        #endregion

        #region Overrides

        public override string IconResource => "PointGroupMeasurementCycleIcon";


        /// <summary>
        /// Refresh order: the first measurement time, then the input list rebuilt from the current
        /// results, then each row, then visibility and the measure buttons' enabled state.
        /// </summary>
        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();

            RaisePropertyChanged(nameof(FirstMeasurementTime));
            UpdateInputList();

            if (InputList.HasElements())
            {
                foreach (var input in InputList)
                {
                    input.ProcessorRefresh();
                }
            }

            RaisePropertyChanged(nameof(IsVisible));
            SelectionChanged();
        }


        /// <summary>
        /// Gathers the graphic view models this cycle affects: those the base reports plus those of
        /// each direct child toy that has a view model. RecursionSafety guards against loops: the
        /// top-level call creates it, and a view model already seen returns an empty set. This view
        /// model is pushed before its children are walked and popped before returning.
        /// </summary>
        public override HashSet<IToyViewModel> GraphicItemsIAffect(RecursionSafety safety = null)
        {
            if (safety == null)
            {
                safety = new RecursionSafety();
            }
            else if (safety.HaveBeenHereBefore(this))
            {
                return new HashSet<IToyViewModel>();
            }
            safety.Push(this);

            var graphicItems = base.GraphicItemsIAffect(safety);

            var chilldren = Toy.GetDirectChildToys();
            // Children with no view model are skipped; if the toy returns no child list,
            // childModels stays null and only the base items are returned.
            var childModels = chilldren?.Select(toy => Facade.ViewModelManager.ViewModelForToy(toy)).Where(vm => vm != null).SelectMany(vm => vm.GraphicItemsIAffect(safety));

            if (childModels != null)
            {
                graphicItems.UnionWith(childModels);
            }

            safety.Pop();

            return graphicItems;
        }


        /// <summary>
        /// Out of tolerance only when cycle results exist, a group view model exists and the
        /// maximum of the cycle results lies outside the group's tolerance. Any missing piece
        /// counts as in tolerance.
        /// </summary>
        protected override bool InTolerance()
        {
            var measVM = PointGroupMeasurementViewModel;

            if (Toy.CycleResults != null && measVM != null && IsOutsideTolerance(Toy.CycleResults.Max))
                return false; // out of tolerance

            return true; // in tolerance
        }

        /// <summary>
        /// Resolved from the current Toy on each access instead of from _pointGroupMeasurement;
        /// null when there is no Toy or no owning group.
        /// </summary>
        private IPointGroupMeasurementViewModel PointGroupMeasurementViewModel
        {
            get
            {
                var grp = Toy?.GetFirstInstanceOfTypeInPathsToRoot<PointGroupMeasurement>();
                if (grp == null) return null;
                return grp.GetViewModel<IPointGroupMeasurementViewModel>(Facade);
            }
        }

        /// <summary>
        /// Only the tolerance's UseUpper flag decides whether the cycle has a tolerance at all;
        /// with no group view model it has none.
        /// </summary>
        protected override bool HasTolerance()
        {
            var measVM = PointGroupMeasurementViewModel;

            if (measVM == null)
                return false;

            return measVM.GetTolerance().UseUpper;
        }


        /// <summary>
        /// Created on first access around the cycle toy and reused afterwards.
        /// </summary>
        [Refreshable]
        public ObservationsBindable ObservationsBindable => _observationsBindable ?? (_observationsBindable = new ObservationsBindable(Toy));
        private ObservationsBindable _observationsBindable;
        #endregion

        #region Misc UI related

        public string FirstMeasurementTime
        {
            get
            {
                // Item1 of the pair is the earliest descendant observation. The "g" format gives
                // the current culture's short date and short time. Without observations the
                // property is null.
                var earliestOb = Toy.GetEarliestAndLatestDescendentObservation().Item1;
                if (earliestOb == null)
                {
                    return null;
                }
                return earliestOb.TimeStamp.ToString("g");
            }
        }

        #endregion

        #region ButtonValue - Measure All

        /// <summary>
        /// Working list of result rows, one wrapper per nominal in CycleResultItems.
        /// UpdateInputList rebuilds it, and the UI-bound Results collection is synchronized from
        /// it.
        /// </summary>
        private GarsaliaThreadSafeList<PointGroupMeasurementResultItemWrapper> InputList { get; } = new GarsaliaThreadSafeList<PointGroupMeasurementResultItemWrapper>();

        /// <summary>
        /// Re-evaluates only the two measure buttons, whose checks depend on SelectedItem. It reads
        /// the fields, so a button not yet created is not built here.
        /// </summary>
        private void SelectionChanged()
        {
            _onMeasureAll?.ProcessorRefresh();
            _measureSelected?.ProcessorRefresh();
        }


        [Refreshable]
        public ButtonValue OnMeasureAll
        {
            get
            {
                if (_onMeasureAll == null)
                {
                    // Each click builds a new command from the inputs current at that moment; the
                    // enabled check is the shared group-level drive test.
                    _onMeasureAll = new ButtonValue(() => Strings.Measure_All, () => Strings.Measure_All, DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
                    {
                        OnUserClicked = CreateMeasureAllCommand,
                        EnabledCheck = () => CanDriveMeasureSelectedOrMeasureAll(_pointGroupMeasurement, Facade)
                    };
                }
                return _onMeasureAll;
            }
        }
        private ButtonValue _onMeasureAll;

        /// <summary>
        /// Collects every IPointReducible under the group's touchstone bucket, drilling into
        /// containers, and passes their reducible points to one drive-and-measure command for this
        /// cycle. points is null when the group has no bucket.
        /// </summary>
        private ICommandBase CreateMeasureAllCommand()
        {
            var instrument = _pointGroupMeasurement.GetInstrument();
            var bucket = _pointGroupMeasurement.GetTouchstoneBucket();
            var points = bucket?.GetChildToysOfTypeAndDrillContainers<IPointReducible>().Select(pr => pr.GetReduciblePoint());

            return new DriveToPointAndMeasureInCycleCommand(Facade, instrument, points, Toy);
        }

        [Refreshable]
        public ButtonValue MeasureSelected
        {
            get
            {
                if (_measureSelected == null)
                {
                    // Needs a selected row in addition to the group-level drive test.
                    _measureSelected = new ButtonValue(() => Strings.Measure_Selected, () => Strings.Measure_Selected, DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
                    {
                        OnUserClicked = () =>
                        {
                            // Runs the command for the selected nominal, then advances the
                            // selection. With three rows and row 1 selected, index 1 is below 2,
                            // so row 2 becomes selected. Measuring row 2 clears the selection,
                            // which disables this button through SelectionChanged.
                            new DriveToPointAndMeasureInCycleCommand(Facade, _pointGroupMeasurement.GetInstrument(), SelectedItem.Item.Nominal.GetReduciblePoint().YieldList(), Toy).Run();

                            // after the SelectedItem has been measured, automatically move on to the next item in the list:
                            if (SelectedItem != null)
                            {
                                var index = InputList.IndexOf(SelectedItem);
                                SelectedItem = (index < InputList.Count - 1) ? InputList[index + 1] : null;
                            }
                            return null;
                        },
                        EnabledCheck = () => SelectedItem != null && CanDriveMeasureSelectedOrMeasureAll(_pointGroupMeasurement, Facade)
                    };
                }
                return _measureSelected;
            }
        }
        private ButtonValue _measureSelected;

        /// <summary>
        /// Static so the group can be checked without a cycle view model. Each test returns false
        /// at once: no instrument, no instrument view model, a live instrument that is missing or
        /// cannot drive to a point, or no point inputs under the touchstone bucket.
        /// </summary>
        public static bool CanDriveMeasureSelectedOrMeasureAll(PointGroupMeasurement pointGroupMeasurement, IFacade facade)
        {
            var instrument = pointGroupMeasurement.GetInstrument();

            // no instrument?
            if (instrument == null)
                return false;

            // A direct cast, so a view model of another type here throws InvalidCastException
            // instead of returning false.
            var instrumentVM = (IInstrumentToyViewModel)facade.ViewModelManager.ViewModelForToy(instrument);

            // no instrumentVM?
            if (instrumentVM == null)
                return false;

            // instrument can't drive
            if (instrumentVM.LiveInstrument?.CanDriveToPoint != true)
                return false;

            // Has no inputs?
            if (pointGroupMeasurement.GetTouchstoneBucket()
                    ?.GetChildToysOfTypeAndDrillContainers<IPointReducible>().Any() != true)
            {
                return false;
            }

            return true;
        }
        #endregion

        #region ButtonValue - Sync Actual Names with Nominals

        [Refreshable]
        public ButtonValue SyncActualNamesWithNominals
        {
            get
            {
                if (_syncActualNamesWithNominals == null)
                {
                    // Enabled only when the cycle has at least one error, and never while the
                    // group is locked and the SPC control node is active. A missing error set or
                    // error list counts as no errors.
                    _syncActualNamesWithNominals = new ButtonValue(() => Strings.MatchNominalNames, () => Strings.MatchNominalNames, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
                    {
                        OnUserClicked = () => new RenameActualsForMeasurementCycleCommand(Facade, Toy),
                        EnabledCheck = () =>
                        {
                            if (_pointGroupMeasurement.Locked && Facade.SPCManager.ControlNodeIsActive)
                            {
                                return false;
                            }

                            var errorCount = Toy.CycleErrorSet?.ErrorList?.Count;
                            if (errorCount != null)
                            {
                                return errorCount > 0;
                            }

                            return false;
                        }
                    };
                }
                return _syncActualNamesWithNominals;
            }
        }
        private ButtonValue _syncActualNamesWithNominals;

        #endregion

        #region PercentageValue - Coverage Display

        /// <summary>
        /// The percentage reads Toy.CoveragePercent through DataSource each time it is evaluated,
        /// so it needs no rebuild when coverage changes.
        /// </summary>
        [Refreshable]
        public PercentageValue CoverageDisplay => _coverageDisplay ?? (_coverageDisplay = new PercentageValue(() => Facade,
                                                  () => UI.Localization.PropertyStrings.Coverage, DisplayPropertyTooltip.None, true, true) { DataSource = () => Toy.CoveragePercent});
        private PercentageValue _coverageDisplay;

        #endregion

        #region PointGroupMeasurementWrapper

        // This method keeps "Results" IN SYNC with the Toy's children (which they should be). The UI will change a bit, but it's critical 
        // to keep it in sync.
        private void UpdateInputList()
        {
            // #1 remove from IL and update any that were modified
            // #2 add new from CR to IL
            // #3 make sure IL doesn't contain the same item twice
            // #4 sync IL with Results

            // clean up the list.
            // if the list is not synchronized, then the number's don't draw up properly and the Grid's RowH can throw an exception... BAD!
            var resultItems = Toy.CycleResultItems;

            // With results, rows for nominals that are gone are removed, a wrapper is added for
            // each new nominal and duplicates are dropped. Without results the list is emptied.
            if (resultItems != null)
            {
                // this is a delete
                foreach (var input in InputList)
                {
                    if (!resultItems.Select(c => c.Nominal).Contains(input.DesiredNominal))
                    {
                        InputList.Remove(input);
                    }
                }

                // this is a new
                foreach (var child in resultItems)
                {
                    if (!InputList.Select(i => i.DesiredNominal).Contains(child.Nominal))
                    {
                        // The wrapper keeps only the nominal and finds its result item in the
                        // current CycleResultItems when asked, so it reflects later results for
                        // that nominal. It also receives this view model's tolerance test and
                        // removal callback.
                        InputList.Add(new PointGroupMeasurementResultItemWrapper(Facade, child.Nominal,
                          nomToy => Toy.CycleResultItems.FirstOrDefault(c => c.Nominal == nomToy),
                          IsOutsideTolerance,
                          OnRemoveMeasurement));
                    }
                }

                // ensure our own input list is clean
                var distinctInputs = InputList.Distinct().ToList();
                // Distinct uses the wrappers' default equality. The list is refilled in place so
                // that Results, which was seeded from this instance, stays tied to it.
                InputList.Clear();
                InputList.AddRange(distinctInputs);
            }
            else
            {
                InputList.Clear();
            }

            // Results is bound to the UI, so it is only changed through the dispatcher.
            // BeginInvoke queues the work, so Results can lag behind InputList until the UI thread
            // runs it.
            GarsaliaLightVmBase.Dispatcher.BeginInvoke(new Action(() =>
            {
                // this will clear then rebuild the Results on the UI thread! (long operation but fast because it dumps it all at once to the grid).
                Results.Synchronize(InputList);

                // we want the inner VMs of results to refresh
                InputList.ForEach(i => Facade.RequestRefresh(i));
            }));
        }

        /// <summary>
        /// With no group view model, no value is outside tolerance.
        /// </summary>
        private bool IsOutsideTolerance(double val)
        {
            var measurementVM = PointGroupMeasurementViewModel;
            if (measurementVM != null)
            {
                return measurementVM.GetTolerance().IsOutsideTolerance(val);
            }

            return false;
        }

        private PointToy SelectedPointToy { get; set; }

        private PointGroupMeasurementResultItemWrapper _selectedItem;
        /// <summary>
        /// Assigning the current value does nothing. A change re-evaluates the measure buttons
        /// before bindings are notified.
        /// </summary>
        public PointGroupMeasurementResultItemWrapper SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (_selectedItem == value)
                    return;

                _selectedItem = value;
                SelectionChanged();
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// Created on first access and seeded with InputList; later changes reach it only through
        /// Synchronize in UpdateInputList.
        /// </summary>
        public SafeObservableCollection<PointGroupMeasurementResultItemWrapper> Results => _results ?? (_results = new SafeObservableCollection<PointGroupMeasurementResultItemWrapper>(InputList) { NeverOnUiThread = false });
        private SafeObservableCollection<PointGroupMeasurementResultItemWrapper> _results;

        #endregion

        #region Visibility

        /// <summary>
        /// True only when the cycle has at least one result item; a null toy or item list gives
        /// false.
        /// </summary>
        public bool IsVisible => Toy?.CycleResultItems?.Any() == true;

        /// <summary>
        /// True when the cycle's error list has entries; this gates both realignment buttons.
        /// </summary>
        private bool IsCycleEnabled => (Toy.CycleErrorSet?.ErrorList?.Count > 0);

        #endregion

        #region Remove

        /// <summary>
        /// Collects the cubbies holding every entity the result item lists for deletion and deletes
        /// them with a single DeleteCommand. A null item or an empty list does nothing.
        /// </summary>
        private void OnRemoveMeasurement(PointGroupMeasurementResultItem wrapper)
        {
            List<Toy> toysToRemove = wrapper?.EntitiesToDelete;
            if (toysToRemove != null && toysToRemove.Count > 0)
            {
                List<Cubby> cubbies = new List<Cubby>();
                foreach (Toy toy in toysToRemove)
                {
                    cubbies.AddRange(toy.GetCubbiesWhoHoldMe());
                }

                new DeleteCommand(Facade, cubbies, DeletionMode.Default).Run();
            }
        }

        #endregion

        #region FitBridge

        /// <summary>
        /// Created on first access for this cycle and reused afterwards.
        /// </summary>
        [Refreshable]
        public PointGroupMeasurementCycleFitSummaryBridge FitBridge =>
          _fitBridge ?? (_fitBridge = new PointGroupMeasurementCycleFitSummaryBridge(Facade, Toy));
        private PointGroupMeasurementCycleFitSummaryBridge _fitBridge;

        #endregion

        #region Next/Previous Cycles

        /// <summary>
        /// Enabled unless this cycle is last in the group's list. A click selects the following
        /// cycle in the group view model: with cycles A, B, C and B current, index 1 selects C.
        /// </summary>
        [Refreshable]
        public ButtonValue NextCycle => _nextCycle ?? (_nextCycle = new ButtonValue(() => "NextCycle", null, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
        {
          EnabledCheck = () =>
          {
            var measurementCycles = _pointGroupMeasurement.GetMeasurementCycles();
            return measurementCycles != null && measurementCycles.Last() != Toy;
          },
          OnUserClicked = () =>
          {
            var measurementCycles = _pointGroupMeasurement.GetMeasurementCycles();
            var viewModel = _pointGroupMeasurement.GetViewModel<IPointGroupMeasurementViewModel>(Facade);
            var currentIndex = measurementCycles.IndexOf(Toy);
            var nextCycle = measurementCycles[currentIndex + 1];
            viewModel.MeasurementCycleViewModels.SelectedCycle = nextCycle;

            return null;
          }
        });
        private ButtonValue _nextCycle;

        /// <summary>
        /// Mirror of NextCycle: enabled unless this cycle is first, and a click selects the cycle
        /// at index minus one. With A, B, C and B current, A is selected.
        /// </summary>
        [Refreshable]
        public ButtonValue PreviousCycle => _previousCycle ?? (_previousCycle = new ButtonValue(() => "PreviousCycle", null, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
        {
          EnabledCheck = () =>
          {
            var measurementCycles = _pointGroupMeasurement.GetMeasurementCycles();
            return measurementCycles != null && measurementCycles.First() != Toy;
          },
          OnUserClicked = () =>
          {
            var measurementCycles = _pointGroupMeasurement.GetMeasurementCycles();
            var viewModel = _pointGroupMeasurement.GetViewModel<IPointGroupMeasurementViewModel>(Facade);
            var currentIndex = measurementCycles.IndexOf(Toy);
            var previousCycle = measurementCycles[currentIndex - 1];
            viewModel.MeasurementCycleViewModels.SelectedCycle = previousCycle;

            return null;
          }
        });
        private ButtonValue _previousCycle;

        #endregion

        #region Remove Point Group Measurement Cycles

        /// <summary>
        /// A new DelegateCommand is built on each access. It deletes the cubbies that hold this
        /// cycle and can execute only while the group is unlocked.
        /// </summary>
        public ICommand OnRemove => new DelegateCommand(() => new DeleteCommand(Facade, Toy.WhoHoldsMe, DeletionMode.Default).Run(),
                                                        () => !_pointGroupMeasurement.Locked);


        #endregion

        #region AddInstrument Buttons

        /// <summary>
        /// Starts a four-step prompt: add a best-fit realignment, select its inputs, add drift
        /// check reference inputs, then show the new alignment's properties. The holder carries the
        /// alignment from the first step to the later ones, which read holder.Toy only when they
        /// run. It passes false where the scale-free variant passes true, and it is enabled when
        /// the cycle has errors and the group is unlocked.
        /// </summary>
        [Refreshable]
        public ButtonValue AddInstrument
        {
            get
            {
                if (_addInstrument == null)
                {
                    _addInstrument = new ButtonValue(null, () => PropertyStrings.Realign__Scale_Fixed, DisplayPropertyTooltip.None, HorizontalAlignment.Center)
                    {
                        OnUserClicked = () =>
                        {
                            var holder = new ToyHolder<Alignment>();
                            var steps = new List<IPromptStep>
                            {
                                new AddBestFitRealignmentStep(Facade, () => Toy, false, holder),
                                new SelectBestFitInputsStep(Facade, () => holder.Toy.YieldList(), true),
                                new AddDriftCheckReferenceInputsStep(Facade, () => Toy, holder),
                                new ShowToyPropertiesStep(Facade, () => holder.Toy.YieldList())
                            };
                            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => PropertyStrings.Realign__Scale_Fixed, null));
                            return null;
                        },
                        EnabledCheck = () => IsCycleEnabled && !_pointGroupMeasurement.Locked
                    };
                }

                return _addInstrument;
            }
        }
        private ButtonValue _addInstrument;

        /// <summary>
        /// Same prompt workflow and enable rule as AddInstrument, but it passes true to the
        /// realignment step and uses the scale-free label.
        /// </summary>
        [Refreshable]
        public ButtonValue AddInstrumentScaleFree => _addInstrumentScaleFree ??
          (_addInstrumentScaleFree = new ButtonValue(null, () => PropertyStrings.Realign__Scale_Free, DisplayPropertyTooltip.None, HorizontalAlignment.Center)
          {
              OnUserClicked = () =>
              {
                  var holder = new ToyHolder<Alignment>();
                  var steps = new List<IPromptStep>
                  {
                      new AddBestFitRealignmentStep(Facade, () => Toy, true, holder),
                      new SelectBestFitInputsStep(Facade, () => holder.Toy.YieldList(), true),
                      new AddDriftCheckReferenceInputsStep(Facade, () => Toy, holder),
                      new ShowToyPropertiesStep(Facade, () => holder.Toy.YieldList())
                  };
                  Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, () => PropertyStrings.Realign__Scale_Free, null));
                  return null;
              },

              EnabledCheck = () => IsCycleEnabled && !_pointGroupMeasurement.Locked
          });
        private ButtonValue _addInstrumentScaleFree;


        #endregion

        #region Tolerance State

        /// <summary>
        /// hasResults is false when CycleResults is null or empty. Tolerance is evaluated only if
        /// the group sets an upper limit; otherwise the cycle counts as in tolerance. The third
        /// argument is the negation of hasResults.
        /// </summary>
        public override MeasurementTargetToleranceState ToleranceState
        {
            get
            {
                var hasResults = Toy.CycleResults?.Count > 0;

                var hasTol = HasTolerance();
                var isInTolerance = true;

                if (hasTol)
                    isInTolerance = InTolerance();

                return GetToleranceState(hasTol, hasResults, !hasResults, isInTolerance);
            }
        }

        #endregion
    }
}
