using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using System.ComponentModel;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using GARSALIA.Core.Annotations;
using BrasaVel.Actions.Base;
using GARSALIA.Data.Framework;
using BrasaVel.Data;
using UI.Localization;

namespace BrasaVel.Actions.PlayActions
{
    /// <summary>
    /// Add, Modify, and Execute a Set Measurement Target Play Toy action.
    /// </summary>
    [Category(@"Play Actions")]
    [ExposeToScripting(Description = "Add Set Measurement Target action.")]
    public class IN_AddSetMeasurementTargetAction : IN_AddActionWithDataBase<AddPlayToyWithDataCommand<PlayMeasurementTarget, MetrologyBuildingToy>,
        PlayMeasurementTarget, MetrologyBuildingToy>
    {
        /// <summary>
        /// Gets the command to add this <see cref="Toy"/> as a <see cref="CommandBase"/> object.
        /// </summary>
        protected override AddPlayToyWithDataCommand<PlayMeasurementTarget, MetrologyBuildingToy> OnGetCommandFromThis() //return a new command that will add a new toy to the active play list:
        {
            // The target is resolved before the command is built, because the building toy is
            // passed into the new toy's data; an empty or unresolved string leaves buildingToy
            // null and the command receives null.
            InputValidator.Parse(() => MeasurementTarget, out MetrologyBuildingToy? buildingToy);


            // Description doubles as both the command name and the toy name, so changing the
            // localized strings renames the toy.
            return new AddPlayToyWithDataCommand<PlayMeasurementTarget, MetrologyBuildingToy>(CurrentFacade, Description,
            CurrentFacade.PlayToysManager.ActivePlayList, buildingToy, Description);
        }

        /// <summary>
        /// The actual properties of this action are harvested from the internal command object here:
        /// </summary>
        protected override void HarvestResults()
        {
            // This action applies no settings after initialization; the target is fixed when the
            // command is created in OnGetCommandFromThis.
            if (!CommonInit(_command.Facade, _command.NewToy))
            {
                // Initialization failure is reported at Failure level, which stops the script
                // step.
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IN_AddSetMeasurementTargetAction"/> class.
        /// </summary>
        public IN_AddSetMeasurementTargetAction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IN_AddSetMeasurementTargetAction"/> class.
        /// </summary>
        /// <param name="messageText">The message text.</param>
        /// <param name="skipDisplay">if set to <c>true</c> [skip display].</param>
        /// <param name="automaticallyAdvance">if set to <c>true</c> [automatically advance].</param>
        /// <param name="showMessage">if set to <c>true</c> [show message].</param>
        /// <param name="enableMessageTimeout">if set to <c>true</c> [enable message timeout].</param>
        /// <param name="timeoutDuration">Duration of the timeout.</param>
        public IN_AddSetMeasurementTargetAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false,
                bool showMessage = false, bool enableMessageTimeout = false, double timeoutDuration = 1.0, string? measurementTarget = "")
                : base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            // The default is an empty string, not null, so parsing gets a value even when no
            // target was given.
            MeasurementTarget = measurementTarget;
        }

        #region Parameters

        /// <summary>
        /// Gets or sets the measurement target objects.
        /// </summary>
        [CanBeNull]
        [ViewModelToyInput("Measurement Target.", typeof(PlaySetMeasurementProfileViewModel), typeof(PlayMeasurementTarget), typeof(MetrologyBuildingToy),
            MappedArgument = "NewToy")]
        public string? MeasurementTarget { get; set; }
        #endregion

        #region Properties

        /// <summary>
        /// Gets a plain text description of what this tool does.
        /// </summary>
        public override string Description => $"{Strings.Set} {Strings.Measurement} {PropertyStrings.Target}";

        #endregion
    }
}
