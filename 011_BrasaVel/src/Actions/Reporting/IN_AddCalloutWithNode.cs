/*
 * Script action for adding a callout beneath a given node; it is hidden from the UI and maps back
 * to an IN_AddCallout through MappedSetCommand. When it is filled from an
 * AddCalloutWithNodeCommand, it gives that IN_AddCallout a folder name. The name is proposed under
 * the command's parent node, starting from the localised Callouts string.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Commands;
using UI.Localization;

namespace BrasaVel.Actions.Reporting
{
    /// <summary>
    /// Adds a callout using a node as the parent
    /// </summary>
    [ExposeToScripting(Description = "Adds a callout for the given item(s) under a specific node.", HideFromUI = true)]
    public class IN_AddCalloutWithNode : ScriptingCommandWithFacade<AddCalloutWithNodeCommand>
    {
        /// <inheritdoc />
        public override IScriptingCommand MappedSetCommand { get; set; } = new IN_AddCallout();

        /// <inheritdoc />
        public IN_AddCalloutWithNode()
        {
        }

        #region Inputs

        /// <summary>
        /// Same shape as IN_AddCallout.CalloutTargets, and mapped to the same AddCalloutCommand
        /// argument.
        /// </summary>
        [ListInput("Item(s) to be called out.", typeof(string), typeof(Toy),
            MappedArgument = nameof(AddCalloutCommand.CalloutProviders))]
        public List<string> CalloutTargets { get; set; }

        [ToyInput("Name of callout folder. 'None' creates new folder with system-generated name.  If folder name not found, a new folder is created.",
            typeof(Node), order: 1, optional: false, defaultValue: "None", ExcludeFromValidation = true)]
        public string CalloutFolder { get; set; }

        #endregion Inputs

        /// <inheritdoc />
        protected override void OnSetThisFromCommand(AddCalloutWithNodeCommand cmd)
        {
            ((IN_AddCallout)MappedSetCommand).CalloutFolder = IN_AddCallout.GetProposedNodeName(cmd.Facade, cmd.NodeParent.GetToy(), Strings.Callouts);
            // Runs only after the proposed name has been stored on the mapped IN_AddCallout.
            // GetProposedNodeName compares only against child nodes of cmd.NodeParent, so the name
            // differs from every existing child of that node.
            base.OnSetThisFromCommand(cmd);
        }

        /// <inheritdoc />
        protected override AddCalloutWithNodeCommand OnGetCommandFromThis()
        {
            return null;
        }
    }
}
