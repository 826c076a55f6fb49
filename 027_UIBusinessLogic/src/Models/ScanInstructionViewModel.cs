/*
 * Presents one ScanInstructionSetToy to the UI: instrument selection, deletion, adding scan-points
 * instructions, and the ATS600/ATS800 action parameters. Only the parameter panel whose list the
 * set's ScanParameters refers to is shown. Child ScanPointsInstructionViewModels follow
 * InstructionSet.GetScanInstructions() through a CollectionMirror, which uses this class as its
 * target through GetOriginal, MirroredObjects and UpdateMirrored. ProcessorRefresh first
 * re-evaluates visibility, then re-syncs the mirror, and finally refreshes each child. The buttons
 * start prompt workflows or commands through the facade instead of changing the toy directly.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Media;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using GARSALIA.Geometry;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.Models
{
    public class ScanInstructionViewModel : RefreshableVmBase, IMirrorCollection<ScanInstructionToy, ScanPointsInstructionViewModel>
    {
        public ScanInstructionSetToy InstructionSet { get; }
        private readonly IFacade _facade;
        private bool _isExpanded = true;

        /// <summary>
        /// The bound collection of child view models. In this class it is changed only in
        /// UpdateMirrored, where it is cleared and refilled as a whole.
        /// </summary>
        private readonly SafeObservableCollection<ScanPointsInstructionViewModel> _scanPointsInstructions;
        /// <summary>
        /// Its source delegate re-reads the set's scan instructions on every
        /// UpdateMirroredCollection call, so newly added or deleted instructions are picked up
        /// during a refresh.
        /// </summary>
        private readonly CollectionMirror<ScanInstructionToy, ScanPointsInstructionViewModel> _cm;

        public ScanInstructionViewModel(IFacade facade, ScanInstructionSetToy instruction)
        {
            _facade = facade;
            InstructionSet = instruction;
            _scanPointsInstructions = new SafeObservableCollection<ScanPointsInstructionViewModel>{NeverOnUiThread = false};
            ActionDisplayPropertiesATS600 = InstrumentActionParameterBuilder.CreateDisplayProperties(_facade, instruction.ScanParametersATS600);
            ActionDisplayPropertiesATS800 = InstrumentActionParameterBuilder.CreateDisplayProperties(_facade, instruction.ScanParametersATS800);
            // Both parameter view models must exist before this call, because it sets their
            // IsVisible.
            UpdateActionDisplayVisibility();

            SelectInstrument = CreateSelectInstrumentButton(_facade,() => Strings.Instrument,
                () => Instrument?.Name,
                () => Strings.Select_Instrument);

            DeleteThisInstructionSet = CreateDeleteThisInstructionSet(_facade);

            AddNewScanPointsInstruction = CreateNewScanPointsInstructionButton(_facade);

            _cm = new CollectionMirror<ScanInstructionToy, ScanPointsInstructionViewModel>(() => InstructionSet.GetScanInstructions().ToList(), this);
            // The initial sync fills ScanPointsInstructions at construction, so the children are
            // present before the first ProcessorRefresh.
            _cm.UpdateMirroredCollection();
        }


        private Instrument Instrument => InstructionSet.Instrument;

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                // Returns early on an equal value, so no redundant PropertyChanged is raised.
                if (_isExpanded == value)
                    return;

                _isExpanded = value;
                RaisePropertyChanged(nameof(IsExpanded));
            }
        }

        [Refreshable]
        public ActionParametersViewModel ActionDisplayPropertiesATS600 { get; }
        [Refreshable]
        public ActionParametersViewModel ActionDisplayPropertiesATS800 { get; }

        [Refreshable]
        public ButtonValue SelectInstrument { get; }
        [Refreshable]
        public ButtonValue DeleteThisInstructionSet { get; }
        [Refreshable]
        public ButtonValue AddNewScanPointsInstruction { get; }

        public SafeObservableCollection<ScanPointsInstructionViewModel> ScanPointsInstructions => _scanPointsInstructions;

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            UpdateActionDisplayVisibility();
            _cm.UpdateMirroredCollection();
            // Children are refreshed after the mirror update, so view models created in that
            // update get refreshed as well.
            _scanPointsInstructions.ForEach(s => s.ProcessorRefresh());
        }

        private void UpdateActionDisplayVisibility()
        {
            // Visibility is decided by reference equality between ScanParameters and each
            // instrument-specific list. A null ScanParameters, or a list that is neither of the
            // two, hides both panels.
            List<IActionParameter> scanParameters = InstructionSet.ScanParameters;
            bool hasScanParams = scanParameters != null;
            ActionDisplayPropertiesATS600.IsVisible = hasScanParams && scanParameters == InstructionSet.ScanParametersATS600;
            ActionDisplayPropertiesATS800.IsVisible = hasScanParams && scanParameters == InstructionSet.ScanParametersATS800;
        }

        private ButtonValue CreateSelectInstrumentButton(IFacade facade, Func<string> label,
            Func<string> buttonLabel,
            Func<string> promptString)
        {
            // Instrument?.Name yields null while no instrument is assigned, so the button text
            // falls back to Strings.Pick.
            return new ButtonValue(label,
                () => buttonLabel() ?? Strings.Pick, DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
            {
                OnUserClicked = () =>
                {
                    // A single-step prompt. The step receives a factory that turns the chosen
                    // instrument into a SetInstrumentForScanInstructionCommand for the current
                    // InstructionSet.
                    var prompt = new List<IPromptStep>
                    {
                        SelectInstrumentStep(facade, () => InstructionSet,
                            (Instrument instrument) => SetInstrumentCommand(facade, instrument, InstructionSet))
                    };
                    _facade.PromptingManager.BeginPrompt(new PromptWorkflow(_facade, prompt, promptString, null));
                    return null;
                }
            };
        }

        private ButtonValue CreateDeleteThisInstructionSet(IFacade facade)
        {
            return new ButtonValue(null, null, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
            {
                OnUserClicked = () =>
                {
                    // The deletion targets the set's first holder rather than the set itself,
                    // passed to DeleteCommand as a sequence through Yield().
                    new DeleteCommand(facade, InstructionSet.GetFirstHolderOfMe().Yield())
                        .Run();
                    return null;
                }
            };
        }

        private ButtonValue CreateNewScanPointsInstructionButton(IFacade facade)
        {
            return new ButtonValue(null, () => PropertyStrings.Add_Scan_Instruction, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
            {
                OnUserClicked = () =>
                {
                    var prompt = new List<IPromptStep>();
                    // This holder starts empty. The perimeter step reads scanPointsInstruction.Toy
                    // lazily through its lambda, so it can see a toy that the earlier add step
                    // placed there in the same workflow.
                    var scanPointsInstruction = new ToyHolder<ScanInstructionToy>();
                    var scanInstructionSetHolder = new ToyHolder<ScanInstructionSetToy> { Toy = InstructionSet };
                    prompt.Add(new AddNewScanPointsInstructionStep(facade, scanInstructionSetHolder, scanPointsInstruction, new List<PerimeterToy>()));

                    prompt.Add(new AddPerimeterToInputBucketStep(facade, scanInstructionSetHolder, () => scanPointsInstruction.Toy));

                    _facade.PromptingManager.BeginPrompt(new PromptWorkflow(facade, prompt, () => Strings.Create_Scan_Instruction));
                    return null;
                }
            };
        }

        public static SelectInstrumentCustomCommandStep SelectInstrumentStep(IFacade facade, Func<ScanInstructionSetToy> instruction, Func<Instrument, ICommandBase> getCommand)
        {
            // forceSelection is false, and instruments are filtered by the predicate built below.
            return new SelectInstrumentCustomCommandStep(facade, getCommand, CannotSelectAlreadySelectedOrLockedInstrument(instruction), forceSelection: false);
        }

        private static Func<Instrument, bool> CannotSelectAlreadySelectedOrLockedInstrument(
            Func<ScanInstructionSetToy> instruction)
        {
            // Only instruments that are unlocked and are not the set's current instrument pass the
            // filter. The set is re-read through the delegate on each call, so the check follows
            // later instrument changes.
            return inst => !inst.Locked && inst != instruction().Instrument;
        }

        public static ICommandBase SetInstrumentCommand(IFacade facade, Instrument instrument, ScanInstructionSetToy instruction)
        {
            return new SetInstrumentForScanInstructionCommand(facade, instrument, instruction);
        }

        protected override void OnDispose()
        {
            ActionDisplayPropertiesATS600.Dispose();
            ActionDisplayPropertiesATS800.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Maps a mirrored child back to the ScanInstructionToy it wraps, which lets the mirror
        /// relate existing view models to source items.
        /// </summary>
        public ScanInstructionToy GetOriginal(ScanPointsInstructionViewModel mirrorObj)
        {
            return mirrorObj.ScanInstruction;
        }

        public void UpdateMirrored(List<ScanInstructionToy> toMirror,
            IEnumerable<ScanPointsInstructionViewModel> toRemove)
        {
            // Collection-changed events on the UI thread are switched off for the Clear and
            // AddRange below, then switched back on once the new list is in place.
            PauseCollectionChangedUpdates();
            List<ScanPointsInstructionViewModel> currentViewModels = GetCurrentViewModels(toMirror, toRemove);
            _scanPointsInstructions.Clear();
            _scanPointsInstructions.AddRange(currentViewModels);
            ResumeCollectionChangedUpdates();
        }

        /// <summary>
        /// Each access returns a fresh copy of the current children, so GetCurrentViewModels can
        /// work on it while the bound collection is being replaced.
        /// </summary>
        public IList<ScanPointsInstructionViewModel> MirroredObjects => CreateCachedList();

        private List<ScanPointsInstructionViewModel> GetCurrentViewModels(List<ScanInstructionToy> toMirror, IEnumerable<ScanPointsInstructionViewModel> toRemove)
        {
            // The result is the existing children plus new ones for toMirror, minus toRemove.
            var viewModels = MirroredObjects.ToList();
            viewModels.AddRange(CreateViewModels(toMirror));
            foreach (var vm in toRemove)
            {
                // List.Remove drops only the first equal entry and ignores a view model that is
                // not in the list.
                viewModels.Remove(vm);
            }
            // Sorting by each instruction holder's index in its parent keeps the UI order equal to
            // the model order. Example: children at indexes 0 and 2 plus a new instruction at
            // index 1 end up ordered 0, 1, 2.
            return viewModels.OrderBy(vm => vm.ScanInstruction.GetFirstHolderOfMe().IndexInParent()).ToList();
        }

        private List<ScanPointsInstructionViewModel> CreateViewModels(List<ScanInstructionToy> toMirror)
        {
            // One new view model is created for each instruction to mirror. Existing children are
            // kept as they are, not rebuilt.
            return toMirror.Select(instruction => new ScanPointsInstructionViewModel(_facade, instruction)).ToList();
        }

        private List<ScanPointsInstructionViewModel> CreateCachedList()
        {
            return _scanPointsInstructions.ToList();
        }

        private void ResumeCollectionChangedUpdates()
        {
            _scanPointsInstructions.ShutOffCollectionChangedEventsOnUiThread = false;
        }

        private void PauseCollectionChangedUpdates()
        {
            _scanPointsInstructions.ShutOffCollectionChangedEventsOnUiThread = true;
        }
    }
}
