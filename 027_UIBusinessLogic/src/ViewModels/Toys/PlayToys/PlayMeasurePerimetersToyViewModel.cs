/*
 * Backs a play toy that scans perimeters from a list of scan instructions. It also holds a nested
 * view model that mirrors the toy's instruction list. CommonInit builds the Create button and the
 * instruction list view model; it runs from the normal constructor and again from
 * OnFacadeAssigned, since the serializing constructor builds neither. The Create button starts a
 * three-step prompt workflow that creates an instruction set, selects its instrument and adds a
 * perimeter. ScanInstructionsViewModel uses a CollectionMirror to keep one
 * ScanInstructionViewModel per instruction set, rebuilt in model order on each refresh.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Commands.Instruments;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Models;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayMeasurePerimetersToyViewModel", 1)]
    public class PlayMeasurePerimetersToyViewModel : PlayToyViewModel<PlayMeasurePerimetersToy>
    {

        public PlayMeasurePerimetersToyViewModel(PlayMeasurePerimetersToy toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }

        /// <summary>
        /// Builds neither the button nor the instruction list; both are created in
        /// OnFacadeAssigned, because both use Facade.
        /// </summary>
        protected PlayMeasurePerimetersToyViewModel(BlurSerializer s) : base(s)
        {
        }

        public override void OnFacadeAssigned()
        {
            CommonInit();
        }

        private void CommonInit()
        {
            AddInstructionButton = CreateAddNewInstruction();
            // Replaces any previous instance; the new view model fills itself from
            // Toy.ScanInstructions in its constructor.
            ScanInstructionsViewModel = new ScanInstructionsViewModel(Facade, Toy);
        }


        /// <summary>
        /// Needs at least one instruction, and every instruction must have an instrument: with two
        /// instructions where one has a null Instrument, the result is false.
        /// </summary>
        public override bool ValidPlay => Toy.ScanInstructions.Count > 0 &&
                                          Toy.ScanInstructions.All(i => i.Instrument != null);

        protected override ICommandBase GetPlay()
        {
            // Passes the toy's own instruction collection rather than a snapshot.
            return new ScanPerimetersCommand(Facade, Toy.ScanInstructions);
        }

        [Property(Group.None, order: 20, preferedTemplate: "CapsuleButtonValueTemplate")]
        public ButtonValue AddInstructionButton { get; private set; }

        [Property(Group.None, order: 30, preferedTemplate: "PlayPerimetersTemplate")]
        public ScanInstructionsViewModel ScanInstructionsViewModel { get; private set; }


        private ButtonValue CreateAddNewInstruction()
        {
            // The label is empty, the button text is Strings.Create, and the button aligns right.
            return new ButtonValue(
                () => "",
                () => Strings.Create,
                DisplayPropertyTooltip.None,
                HorizontalAlignment.Right)
            {
                OnUserClicked =
                    () =>
                    {
                        StartCreateInstructionPrompt();
                        return null;
                    }
            };
        }

        private void StartCreateInstructionPrompt()
        {
            var promptList = new List<IPromptStep>();

            // Starts empty; the create step fills it. Later steps read instructionHolder.Toy
            // through lambdas, so they see the set created at run time and not the empty value
            // present when the prompt is built.
            var instructionHolder = new ToyHolder<ScanInstructionSetToy>();
            // Wraps this view model's toy so the create step knows which perimeters toy gets the
            // new instruction set.
            var perimeterHolder = new ToyHolder<PlayMeasurePerimetersToy> { Toy = Toy };

            var createStep = new CreateScanInstructionStep(Facade, perimeterHolder, instructionHolder);
            var scanInstrumentStep = ScanInstructionViewModel.SelectInstrumentStep(Facade,
                () => instructionHolder.Toy,
                instrument => ScanInstructionViewModel.SetInstrumentCommand(Facade, instrument, instructionHolder.Toy));

            // Uses the first scan instruction of the new set; FirstOrDefault yields null if the
            // set has none.
            var addCylinderStep = new AddPerimeterToInputBucketStep(Facade, instructionHolder, 
                () => instructionHolder.Toy.GetScanInstructions().FirstOrDefault());


            // The order matters: the instrument and perimeter steps both depend on the instruction
            // set made by the create step.
            promptList.Add(createStep);
            promptList.Add(scanInstrumentStep);
            promptList.Add(addCylinderStep);

            var prompt = new PromptWorkflow(Facade, promptList, () => Strings.Create_Scan_Instruction);
            // Hands the workflow to the prompting manager, titled Strings.Create_Scan_Instruction.
            Facade.PromptingManager.BeginPrompt(prompt);
        }

        
    }

    /// <summary>
    /// Keeps an observable list of ScanInstructionViewModel in step with a toy's ScanInstructions,
    /// and acts as the mirror target for a CollectionMirror.
    /// </summary>
    public class ScanInstructionsViewModel : RefreshableVmBase, IMirrorCollection<ScanInstructionSetToy, ScanInstructionViewModel>
    {
        private readonly IFacade _facade;
        private readonly SafeObservableCollection<ScanInstructionViewModel> _instructions;
        private readonly CollectionMirror<ScanInstructionSetToy, ScanInstructionViewModel> _cm;





        public ScanInstructionsViewModel(IFacade facade, PlayMeasurePerimetersToy toy)
        {
            _facade = facade;
            _instructions = new SafeObservableCollection<ScanInstructionViewModel>
            {
               NeverOnUiThread = false
            };
            // The source is a lambda read on every update, so each update sees the toy's current
            // instruction list; the next line does the first fill.
            _cm = new CollectionMirror<ScanInstructionSetToy, ScanInstructionViewModel>(() => toy.ScanInstructions, this);
            _cm.UpdateMirroredCollection();


        }

        public SafeObservableCollection<ScanInstructionViewModel> Instructions => _instructions;


        /// <summary>
        /// Syncs the list first so children for added instruction sets exist, and removed ones are
        /// gone, before each child is refreshed.
        /// </summary>
        public override void ProcessorRefresh()
        {
            _cm.UpdateMirroredCollection();
            Instructions.ForEach(s=>s.ProcessorRefresh());
            
        }

        //IMirrorCollection Overrides

        public ScanInstructionSetToy GetOriginal(ScanInstructionViewModel mirrorObj)
        {
            // Maps a view model back to its instruction set so the mirror can tell which toys are
            // already wrapped.
            return mirrorObj.InstructionSet;
        }

        /// <summary>
        /// Returns a new list each time, so changing it does not alter _instructions.
        /// </summary>
        public IList<ScanInstructionViewModel> MirroredObjects => CreateCachedList();

        public void UpdateMirrored(List<ScanInstructionSetToy> toMirror, IEnumerable<ScanInstructionViewModel> toRemove)
        {
            // The list is cleared and refilled between setting
            // ShutOffCollectionChangedEventsOnUiThread to true and back to false.
            PauseCollectionChangedUpdates();

            var newVms = GetCurrentViewModels(toMirror, toRemove);

            _instructions.Clear();
            _instructions.AddRange(newVms);

            ResumeCollectionChangedUpdates();
        }


        /// <summary>
        /// Example: current [A, B], new toys [C], remove [A] gives [B, C] before sorting. Remove
        /// uses the list's equality and drops only the first match.
        /// </summary>
        private List<ScanInstructionViewModel> GetCurrentViewModels(List<ScanInstructionSetToy> toMirror, IEnumerable<ScanInstructionViewModel> toRemove)
        {
            var currentVms = MirroredObjects.ToList();

            var vmsForNewToys = CreateViewModels(toMirror);

            currentVms.AddRange(vmsForNewToys);

            foreach (var vm in toRemove)
            {
                currentVms.Remove(vm);
            }


            // Sorts by each instruction set's index under its first holder, so the display follows
            // model order whatever order the toys arrived in.
            return currentVms.OrderBy(vm => vm.InstructionSet.GetFirstHolderOfMe().IndexInParent()).ToList();
        }

        private List<ScanInstructionViewModel> CreateViewModels(List<ScanInstructionSetToy> toMirror)
        {
            return toMirror.Select(instruction => new ScanInstructionViewModel(_facade, instruction)).ToList();
        }

        private List<ScanInstructionViewModel> CreateCachedList()
        {
            return _instructions.ToList();
        }

        private void ResumeCollectionChangedUpdates()
        {
            _instructions.ShutOffCollectionChangedEventsOnUiThread = false;
        }

        private void PauseCollectionChangedUpdates()
        {
            _instructions.ShutOffCollectionChangedEventsOnUiThread = true;
        }

        

        

    }
}
