/*
 * Scripting command that shows or hides tree objects: item strings are resolved to Toys and
 * wrapped in a SetVisibilityCommand with either a Visible or a Hide state. When the inputs are
 * read back from an existing command, the flag is derived from that command's state.
 */
using GARSALIA.Data.Framework;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
namespace BrasaVel.Actions.TreeOperations
{
    [Category("Tree Operations")]
    [ExposeToScripting(Description = "Set Visibility of Specified Objects.")]
    /// <summary>
    /// This is a scripting command for making objects visible or invisible.
    /// </summary>
    public class IN_SetVisibility : Base.ScriptingCommandWithFacade<SetVisibilityCommand>
    {
        public IN_SetVisibility() { }
        public IN_SetVisibility(List<string> items, bool makeVisible)
        {
            Items = items;
            Visible = makeVisible;
        }

        [ListInput("Objects to set visibility state.", typeof(string), typeof(Toy), null, 0, MappedArgument = "Toys")]
        public List<string> Items { get; set; } = null!;

        [Input("Is visible?", 1, ExcludeFromValidation = true)]
        public bool Visible { get; set; }

        /// <summary>
        /// Implements ScriptingCommandWithFacade.OnGetCommandFromThis
        /// </summary>
        /// <returns></returns>
        protected override SetVisibilityCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => Items, out List<Toy> toys);
            // The flag maps to only two states: true gives Visible and false gives Hide. No input
            // produces PartiallyVisible.
            var visState = Visible ? VisibilityState.Visible : VisibilityState.Hide;
            return new SetVisibilityCommand(CurrentFacade, [.. toys], visState);
        }

        protected override void OnSetThisFromCommand(SetVisibilityCommand cmd)
        {
            base.OnSetThisFromCommand(cmd);
            // Read-back treats both Hide and PartiallyVisible as false. A command built with false
            // therefore reads back as false. A partially visible state also reads as false, so
            // rebuilding from it would produce Hide.
            Visible = cmd.DesiredVisibilityState != VisibilityState.Hide && cmd.DesiredVisibilityState != VisibilityState.PartiallyVisible;
        }
    }
}
