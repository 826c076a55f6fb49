/*
 * Script command that builds a SetMeasurementTargetCommand from an instrument name, a target name
 * and a sync flag. It first resolves both names to toys and refuses an instrument whose view model
 * reports it as not connected. Target and SyncWithAction map to the command's NewTarget and
 * SyncWithPlayToy arguments.
 */
using UI.BusinessLogic.Commands;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using System.ComponentModel;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using UI.BusinessLogic;
using UI.Interfaces.Managers;

namespace BrasaVel.Actions.Instruments
{
    [Category("Instruments")]
    [ExposeToScripting(Description = "Set Measurement Target for an Instrument.")]
    public class IN_SetMeasurementTarget : ScriptingCommandWithFacade<SetMeasurementTargetCommand>
    {
        public IN_SetMeasurementTarget() { }

        public IN_SetMeasurementTarget(string instrument, string measurementTarget, bool syncWithPlayToy = false)
        {
            Instrument = instrument;
            Target = measurementTarget;
            SyncWithAction = syncWithPlayToy;
        }

        [ToyInput("The instrument on which the measurement target should be set.", typeof(Instrument),
            position: 0)]
        public string Instrument { get; set; }

        /// <summary>
        /// Target may be null, and per the input description the name 'None' clears the target.
        /// </summary>
        [ToyInput("The measurement target. Use 'None' to clear.", typeof(IMeasurementTarget),
             "Measurement target not found or is not a valid measurement target.",
            position: 1, MappedArgument = nameof(SetMeasurementTargetCommand.NewTarget))]
        [CanBeNull]
        public string Target { get; set; }

        [Input("Synchronize with play item.", 2,
            isRequired: false, defaultValue: "False",
            MappedArgument = nameof(SetMeasurementTargetCommand.SyncWithPlayToy))]
        public bool SyncWithAction { get; set; }

        protected override SetMeasurementTargetCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => Instrument, out Instrument instrumentToy);

            InputValidator.Parse(() => Target, out IMeasurementTarget target);

            // make sure the instrument is connected.
            var instrumentViewModel = (InstrumentToyViewModel)instrumentToy.GetViewModel(CurrentFacade);
            // The view model is obtained by a direct cast, so a view model that is not an
            // InstrumentToyViewModel raises InvalidCastException instead of this script error.
            if (!instrumentViewModel.Connected)
            {
                throw new ScriptCommandException("Instrument is not connected.");
            }

            // The instrument and target are passed as resolved toys, in that order, with
            // SyncWithAction last.
            return new SetMeasurementTargetCommand(
                CurrentFacade,
                instrumentToy,
                target,
                SyncWithAction);
        }
    }
}
