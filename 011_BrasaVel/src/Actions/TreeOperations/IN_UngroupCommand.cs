/*
 * Scripting command that ungroups folders in the tree: location strings are resolved to Cubby
 * objects, each of which must hold a Node, and an UngroupCommand is built from them. Reading back
 * from a command turns its cubbies into paths again.
 */
using GARSALIA.Core;

using GARSALIA.Data.Framework;

using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Localization;
using BrasaVel.Actions.Base;
using BrasaVel.Data;

namespace BrasaVel.Actions.TreeOperations
{

    [Category("Tree Operations")]
    [ExposeToScripting(Description = "Ungroup the items.")]
    /// <summary>
    /// IN_UngroupCommand is a scripting command for ungrouping items.
    /// </summary>
    public class IN_UngroupCommand : Base.ScriptingCommandWithFacade<UngroupCommand>
    {
        public IN_UngroupCommand() { }
        public IN_UngroupCommand(List<string> groupLocations)
        {
            GroupLocations = groupLocations;
        }

        [ListInput("Item locations for Ungroup.", typeof(string), typeof(Cubby), null, 0, true, MappedArgument = "CubbiesToUngroup")]
        public List<string> GroupLocations { get; set; } = null!;

        protected override void OnSetThisFromCommand(UngroupCommand cmd)
        {
            // Rebuilds the location strings from each cubby's path. If the command has no cubbies,
            // the list becomes null rather than empty.
            GroupLocations = cmd.CubbiesToUngroup?.Select(c => c.GetPath()).ToList();
        }

        /// <summary>
        /// Implements ScriptingCommandWithFacade.OnGetCommandFromThis
        /// </summary>
        /// <returns></returns>
        protected override UngroupCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => GroupLocations, out List<Cubby> toUngroup);

            //verify that they are really all folders
            if (!toUngroup.All(u => u.GetToy() is GARSALIA.Data.Metrology.Node))
            {
                // If any resolved cubby's toy is not a Node, the command throws before it is
                // created. An empty list passes this check, because All returns true when there
                // are no items.
                throw new Base.ScriptCommandException("All objects to Ungroup must be Folder objects", Base.ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            return new UngroupCommand(CurrentFacade, toUngroup);
        }
    }
}
