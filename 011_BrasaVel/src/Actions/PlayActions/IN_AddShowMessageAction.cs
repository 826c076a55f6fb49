/*
 * Adds a Show Message play action to the active play list. OnGetCommandFromThis builds an
 * AddPlayToyCommand for a PlayInstruction. HarvestResults then lets CommonInit apply the message
 * settings held by the base, and it fails the script if that initialization reports failure.
 */
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Localization;

namespace BrasaVel.Actions.PlayActions
{
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Add Show Message action.")]
    public class IN_AddShowMessageAction : IN_AddActionBase<AddPlayToyCommand<PlayInstruction>, PlayInstruction>
    {
        public IN_AddShowMessageAction()
        {                   
        }
        
        /// <summary>
        /// Unlike the other add-action commands, showMessage defaults to true here, because the
        /// message is the point of this action.
        /// </summary>
        public IN_AddShowMessageAction(string messageText = "",       
                                    bool skipDisplay = false,                   
                                    bool automaticallyAdvance = false,
                                    bool showMessage = true,
                                    bool enableMessageTimeout = false,
                                    double timeoutDuration = 1.0): base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            
        }
        
        protected override AddPlayToyCommand<PlayInstruction> OnGetCommandFromThis()
        {
            return new AddPlayToyCommand<PlayInstruction>(CurrentFacade, "Show Message", 
                                                          CurrentFacade.PlayToysManager.ActivePlayList, "Show Message");
        }

        protected override void HarvestResults()
        {
            // A false result from CommonInit becomes a failure-level script exception.
            if (!CommonInit(_command.Facade, _command.NewToy))
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        public override string Description => PropertyStrings.Show_Message;
    }
}
