namespace BrasaVel.Actions.PlayActions
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using Base;
    using UI.BusinessLogic.Commands;
    using UI.BusinessLogic.Scripting;
    using UI.Interfaces.Commands;
    using UI.Localization;

    /// <summary>
    /// Scripting command for adding inputs to a Export QDAS Play Toy
    /// </summary>
    [ExposeToScripting(Description = "Add Export QDAS action.", HideFromUI = true)]
    public class IN_AddInputsToExportQDASPlayToyCommand : ScriptingCommandWithFacade<AddInputsToNewPlayExportQDASToyCommand>
    {
        /// <inheritdoc />
        public override IScriptingCommand MappedSetCommand { get; set; } = new IN_AddExportQDASAction();

        /// <summary>
        /// This command is not created from this class instance; the mapped set command is used instead.
        /// </summary>
        /// <returns>Never returns.</returns>
        protected override AddInputsToNewPlayExportQDASToyCommand OnGetCommandFromThis() =>
            throw new NotSupportedException();
    }
}
