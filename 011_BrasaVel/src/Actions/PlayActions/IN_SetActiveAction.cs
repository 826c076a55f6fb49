/*
 * Makes one action of the active play list the active one and can then run it. RunTask finds the
 * action by its Name, or by DisplayName plus an index among equal display names. It sets the
 * action active with SetActivePlayToyCommand. If RunAction is true, it then runs the view model's
 * MasterPlay command, followed by the command returned from OnLeaving. Each step waits for the
 * previous one through RunSync.
 */
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using UI.Localization;

#nullable enable

namespace BrasaVel.Actions.PlayActions
{
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Set Play item.")]
    public class IN_SetActiveAction : ScriptingCommand
    {
        /// <summary>
        /// -1 selects lookup by unique Name; any value of 0 or more switches to DisplayName lookup
        /// and picks that position among the matches.
        /// </summary>
        [Input("Action index.  Needed if specifying DisplayName for ActionName. " +
               "Since DisplayName is not unique, ActionIndex is required to pick which " +
               "action having a matching DisplayName is selected", 
                order: 1, false, "", null, -1, false, "ActionWithIndex", ExcludeFromValidation = true)]
        public int ActionIndex { get; set; } = -1;
        
        [Input("True/False if action should be executed after set to Active.  Default value is True.", 
                order: 2, false, "True", MappedArgument = "RunCmd")]
        public bool RunAction { get; set; } = true;
        public IN_SetActiveAction() : base ()
        {
             
        }

        
        /// <summary>
        /// With the default index of -1, playItem is matched against Name, not DisplayName.
        /// </summary>
        public IN_SetActiveAction(string playItem, int actionIndex = -1, bool runAction = true) : base()
        {
            ActionName = playItem;
            ActionIndex = actionIndex;
            RunAction = runAction;
        }
        
        [ToyInput(description: "The unique action Name (or DisplayName) to set active", 
            toyType: typeof(PlayToy) , requiredChildType: null, order: 0, mustNotBeNullOrEmpty: true, 
            MappedArgument = "NewPlayToy")]
        public string ActionName { get; set; }
        protected override async Task RunTask()
        {
            var playToys = CurrentFacade.PlayToysManager.ActivePlayList.GetPlayToys();
            PlayToy playToy = null;
            // For example, with three actions displayed as "Move", index 1 picks the second one,
            // while index 3 finds nothing and leads to the exception below.
            if (ActionIndex > -1)
            {
                var list = playToys.Where(t => t.DisplayName == ActionName).ToList();
                if (ActionIndex <= list.Count - 1 && list.Count > 0)
                {
                    playToy = list[ActionIndex];
                }    
            }
            else
            {
                // Exact match on Name; the first such action wins.
                playToy = playToys.FirstOrDefault(t => t.Name == ActionName);
            }

            // Both a missing name and an index past the matches end here.
            if (playToy == null)
            {
                throw new ScriptCommandException("Action with name \"" + ActionName + "\" is not found.",
                                                 ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            
            // The action is made active first, so running it below acts on the active item.
            var cmd = new SetActivePlayToyCommand(CurrentFacade, playToy);
            RunSync(cmd);

            if (RunAction)
            {
                // This is a direct cast, so a view model that is not an IPlayToyViewModel throws
                // here instead of being skipped.
                var vmBase = (IPlayToyViewModel)CurrentFacade.ViewModelManager.ViewModelForToy(playToy);
                
                if (vmBase.MasterPlay() != null)
                {
                    RunSync(vmBase.MasterPlay());
                }

                // OnLeaving is optional; when it is present and returns a command, that command
                // runs after the main play command.
                var leaveCmd = vmBase.OnLeaving?.Invoke();
                if (leaveCmd != null)
                {
                    RunSync(leaveCmd);
                }
            }
        }
    
        public override string Description => $"{Strings.Set} {Strings.Active} {Strings.Play_Action}";
    }
}
