/*
 * Scripting command that renames one tree item: a string is resolved to a Toy, and a
 * RenameToyCommand is built from that Toy and the new name.
 */
using GARSALIA.Data.Framework;

using GARSALIA.Data.Metrology;

using System.ComponentModel;

using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
namespace BrasaVel.Actions.TreeOperations
{
    [Category("Tree Operations")]
    [ExposeToScripting(Description = "Rename an item in the tree.")]
    /// <summary>
    /// IN_Rename is a scripting command for renaming an object in the tree.
    /// </summary>
    public class IN_Rename : Base.ScriptingCommandWithFacade<RenameToyCommand>
    {

        [ToyInput("The item in the tree to be renamed.", typeof(Toy), null, 0, true, MappedArgument = "Toy")]
        public string DataItem { get; set; } = null!;

        /// <summary>
        /// Second positional input, bound to the command's NewName argument.
        /// </summary>
        [Input("The new name for the object.", 1, true, MappedArgument = "NewName")]
        public string NewName { get; set; } = null!;

        public IN_Rename() { }
        public IN_Rename(string dataItem, string newName)
        {
            DataItem = dataItem;
            NewName = newName;
        }

        /// <summary>
        /// Implements ScriptingCommandWithFacade.OnGetCommandFromThis
        /// </summary>
        /// <returns></returns>
        protected override RenameToyCommand? OnGetCommandFromThis()
        {
            InputValidator.Parse(() => DataItem, out Toy? tI);
            // When the string does not resolve to a Toy, no command is built and null is returned.
            // NewName is passed on here without any check, so an empty or null name reaches
            // RenameToyCommand unchanged.
            if (tI != null)
            {
                return new RenameToyCommand(CurrentFacade, tI, NewName);
            }

            return null;
        }
    }
}
