namespace BrasaVel.Actions.PlayActions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using Actions.Base;
    using Data;
    using GARSALIA.Core.Annotations;
    using GARSALIA.Data.Framework;
    using GARSALIA.Data.Metrology;
    using GARSALIA.Data.Metrology.Play_Toys;
    using UI.BusinessLogic.Commands;
    using UI.BusinessLogic.Commands.Instruments;
    using UI.BusinessLogic.Models;
    using UI.BusinessLogic.Scripting;
    using UI.BusinessLogic.ViewModels.Toys.PlayToys;
    using UI.Localization;
    using Strings = UI.Localization.Strings;

    /// <summary>
    /// Scripting command for adding a PlayMeasurePerimetersToy
    /// </summary>
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Add Measure Perimeter action.")]
    public class IN_AddMeasurePerimeterAction : IN_AddActionBase<AddPlayToyCommand<PlayMeasurePerimetersToy>, PlayMeasurePerimetersToy>
    {
        /// <summary>
        /// Override this method that is called after the command is run and the _command member is not null.
        /// </summary>
        /// <param name="cmd">The command.</param>
        protected override void OnSetThisFromCommand(AddPlayToyCommand<PlayMeasurePerimetersToy> cmd)
        {
            // Only the first instruction set and its first scan instruction are read back; any
            // further ones are not reflected in the properties.
            base.OnSetThisFromCommand(cmd);
            var perimeters = new List<string>();
            PlayMeasurePerimetersToyViewModel pmpViewModel = cmd.Facade.ViewModelManager.ViewModelForToy(cmd.NewToy) as PlayMeasurePerimetersToyViewModel;
            if (pmpViewModel != null)
            {
                var vm = pmpViewModel.ScanInstructionsViewModel.Instructions.FirstOrDefault();
                if (vm != null)
                {
                    // A missing instrument gives null, which means none is set when the action is
                    // replayed.
                    Instrument = vm.InstructionSet.Instrument?.GetPath(false);
                    var toy = vm.InstructionSet.GetToy() as ScanInstructionSetToy;
                    var scanInstructions = toy?.GetScanInstructions()?.ToList();
                    if (scanInstructions != null && scanInstructions.Any())
                    {
                        var cubbies = scanInstructions.First().GetPerimeterBucket().Children.ToList();
                        // Perimeters is only replaced when at least one exists, so an empty bucket
                        // keeps any earlier value.
                        if (cubbies != null && cubbies.Any())
                        {
                            cubbies.ForEach(p => { perimeters.Add(p.GetToy().GetPath(false)); });
                            Perimeters = perimeters;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Override this method to specify how to get the command from instructions on this class instance.
        /// Do not run the command, just create it.
        /// Throw and exception if this object's field values are not all valid.
        /// </summary>
        /// <returns>The command created from this class instance</returns>
        protected override AddPlayToyCommand<PlayMeasurePerimetersToy> OnGetCommandFromThis() =>
            new AddPlayToyCommand<PlayMeasurePerimetersToy>(CurrentFacade, Strings.Measure_Perimeters, CurrentFacade.PlayToysManager.ActivePlayList, Strings.Measure_Perimeters);

        /// <summary>
        /// Override this method to specify how to harvest the results of running _command, the next time it runs
        /// </summary>
        protected override void HarvestResults()
        {
            // Runs after the add command, so the toy exists; setup failure aborts the script.
            if (!CommonInit(_command.Facade, _command.NewToy))
            {
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure);
            }

            // Parsed before the view model check so an invalid instrument name fails even if the
            // view model is absent.
            InputValidator.Parse(() => Instrument, out Instrument measurePerimeterInstrument);
            var pmpViewModel = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) as PlayMeasurePerimetersToyViewModel;
            if (pmpViewModel != null)
            {
                // Each run adds a new scan instruction; the instrument and perimeters below target
                // this new one, not an existing one.
                var addScanInstructionCommand = new AddScanInstructionCommand(_command.Facade, _command.NewToy);
                RunSync(addScanInstructionCommand);
                // A null instrument leaves the new instruction at whatever instrument it started
                // with.
                if (measurePerimeterInstrument != null)
                {
                    var instrumentCommand = ScanInstructionViewModel.SetInstrumentCommand(_command.Facade, measurePerimeterInstrument, addScanInstructionCommand.NewToy);
                    RunSync(instrumentCommand);
                }
                InputValidator.Parse(() => Perimeters, out List<PerimeterToy> perimToys);
                // With no perimeters the instruction is left empty rather than failing.
                if (perimToys != null && perimToys.Any())
                {
                    var addScanPoints = new AddScanPointsInstructionCommand(_command.Facade, addScanInstructionCommand.NewToy, perimToys);
                    RunSync(addScanPoints);
                }

                // Both waits come before wrapping so the output reflects the commands just run
                // rather than a stale view model.
                WaitForChanges();
                _command.Facade.WaitForRefreshesToComplete();
                
                // The as-cast yields null if Wrap returns another type, leaving the output empty.
                MeasurementInstructions = pmpViewModel.Wrap() as IN_PerimeterInstructionSet;
            }
        }

        public IN_AddMeasurePerimeterAction()
        {
        }

        /// <summary> </summary>
        /// <param name="messageText">The text to display alongside the GUI interrupt.</param>
        /// <param name="skipDisplay">True: An alert pops up in the app, but does not halt the program.  The script should take in information programmatically.</param>
        /// <param name="automaticallyAdvance">Upon running this action, the UI automatically advances rather than wating for the UI to be revealed by the user.</param>
        /// <param name="showMessage">Show the message on the main UI</param>
        /// <param name="enableMessageTimeout"><c>true</c> to enable message timeout</param>
        /// <param name="timeoutDuration">The duration in seconds before the timeout occurs</param>
        /// <param name="instrument">The target instrument that will detect perimeters</param>
        /// <param name="perimeters">The perimeters lists</param>
        public IN_AddMeasurePerimeterAction(string messageText = "", bool skipDisplay = false,
            bool automaticallyAdvance = false, bool showMessage = false, bool enableMessageTimeout = false,
            double timeoutDuration = 1, string instrument = null, List<string> perimeters = null) : base(
            messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            Instrument = instrument;
            Perimeters = perimeters;
        }

        /// <summary>
        /// Input - The Target Instrument that will detect perimeters
        /// </summary>
        [ToyInput("Target Instrument", typeof(Instrument), null, 6, true, "", ExcludeFromValidation = true)]
        public string Instrument { get; set; }

        /// <summary>
        /// Input - The Perimeters lists
        /// </summary>
        [ListInput("Perimeters list", typeof(string), typeof(PerimeterToy), null, 7, false, "None", ExcludeFromValidation = true)]
        public List<string> Perimeters { get; set; }

        /// <summary>
        /// Wraps the last instruction set added to the measure perimeters toy
        /// </summary>
        [Output("Set of Perimeter Measurement instructions", null, false)]
        public IN_PerimeterInstructionSet MeasurementInstructions { get; private set; }

        /// <summary>
        /// Returns a message describing what the command will do
        /// </summary>
        public override string Description => $"{Strings.Add} {Strings.Measure_Perimeters} {Strings.Action}";
    }
}
