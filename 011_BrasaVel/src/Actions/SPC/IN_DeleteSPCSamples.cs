/*
 * Scripting command that deletes SPC samples: the sample names given as strings are parsed into
 * SPCSampleNode objects, and a DeleteSPCSampleCommand is built from them against the current
 * facade.
 */
using GARSALIA.Data.Metrology;

using System.ComponentModel;

using UI.BusinessLogic.Commands.SPC;
using UI.BusinessLogic.Scripting;
using BrasaVel.Actions.Base;
using BrasaVel.Data;

namespace BrasaVel.Actions.SPC
{
    [Category("SPC")]
    [ExposeToScripting(Description = "Delete sample(s).")]
    public class IN_DeleteSPCSamples : Base.ScriptingCommandWithFacade<DeleteSPCSampleCommand>
    {

        public IN_DeleteSPCSamples() { }
        public IN_DeleteSPCSamples(List<string> samplesToDelete)
        {
            SamplesToDelete = samplesToDelete;
        }

        /// <summary>
        /// Samples are entered as strings but resolved as SPCSampleNode objects, and the list is
        /// bound to the command's NodesToDelete argument.
        /// </summary>
        [ListInput(@"Samples to delete.", typeof(string), typeof(SPCSampleNode), null, 0, true, "", "NodesToDelete")]
        public List<string> SamplesToDelete { get; set; } = null!;

        protected override DeleteSPCSampleCommand OnGetCommandFromThis()
        {
            //nodes to delete
            InputValidator.Parse(() => SamplesToDelete, out List<SPCSampleNode> toDel);

            return new DeleteSPCSampleCommand(CurrentFacade, toDel);
        }
    }
}
