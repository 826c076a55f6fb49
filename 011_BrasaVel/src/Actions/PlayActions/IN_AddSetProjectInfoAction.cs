using GARSALIA.Core;
using GARSALIA.Data.Metrology.Play_Toys;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Commands.Base;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using UI.Localization;

namespace BrasaVel.Actions.PlayActions
{
    /// <summary>
    /// Add, Modify, and Execute a Set Project Info Play Toy action.
    /// </summary>
    [Category(@"Play Actions")]
    [ExposeToScripting(Description = "Add Save Project Info action.")]
    public class IN_AddSetProjectInfoAction : IN_AddActionBase<AddPlayToyCommand<PlaySaveProjectInfo>, PlaySaveProjectInfo>
    {
        /// <summary>
        /// Gets the command to add this <see cref="Toy"/> as a <see cref="CommandBase"/> object.
        /// </summary>
        protected override AddPlayToyCommand<PlaySaveProjectInfo> OnGetCommandFromThis() //return a new command that will add a new toy to the active play list:
        {
            // The command name and toy name here are literal English, unlike the localized
            // MultiCommand name used in HarvestResults.
            return new AddPlayToyCommand<PlaySaveProjectInfo>(CurrentFacade, "Set Project Info", CurrentFacade.PlayToysManager.ActivePlayList,
                    "Set Project Info");
        }

        /// <summary>
        /// Give the action an opportunity to harvest properties from the executing action.
        /// </summary>
        protected override void HarvestResults()
        {
            // Initialization failure aborts before any project setting is compared or changed.
            if (!CommonInit(_command.Facade, _command.NewToy))
            {
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            //add results from the action to this object
            var commands = new List<ICommandBase>();

            // If the view model is not the expected type, nothing is applied and the method
            // returns quietly.
            var vm = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) as PlaySetProjectInfoViewModel;
            if (vm is not null)
            {
                // A command is queued only when the flag differs from the view model's current
                // value, so an unchanged flag adds no step.
                if (!PromptForInput.Equals(vm.PromptForInfo.BuildingValue))
                {
                    commands.Add(vm.GetSetPromptUserForInfoCommand(_command.Facade, PromptForInput));
                }

                // When prompting is on, the four text fields are ignored entirely, because the
                // operator will enter them at play time.
                if (!PromptForInput)
                {
                    // Each field is compared against the facade settings, not the view model, and
                    // only differences are queued; a null field differs from a set value and is
                    // written.
                    if (UserName != _command.Facade.Settings.UserName)
                    {
                        commands.Add(vm.GetSetUserNameViewModelCommand(_command.Facade, UserName));
                    }

                    if (JobName != _command.Facade.Settings.JobName)
                    {
                        commands.Add(vm.GetSetJobNameViewModelCommand(_command.Facade, JobName));
                    }

                    // Part and serial number follow the same rule: unchanged values create no
                    // command.
                    if (PartNumber != _command.Facade.Settings.PartNumber)
                    {
                        commands.Add(vm.GetSetPartNumberViewModelCommand(_command.Facade, PartNumber));
                    }

                    if (SerialNumber != _command.Facade.Settings.SerialNumber)
                    {
                        commands.Add(vm.GetSetSerialNumberViewModelCommand(_command.Facade, SerialNumber));
                    }
                }

                //wait, make sure we have something to run:
                if (!commands.Any())
                {
                    // With nothing queued, no MultiCommand is created, so an empty step is never
                    // run.
                    return;
                }

                //combine all the commands into an action:
                MultiCommand projectCommand = MultiCommand.CreateForUnexecutedCommands(commands, Strings.Set_Project_Info);

                //synchronously execute the command
                RunSync(projectCommand);
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IN_AddSetProjectInfoAction"/> class.
        /// </summary>
        public IN_AddSetProjectInfoAction()
        {
        }

        /// <summary>
        /// Add, Modify, and Execute a Set Project Info Play Toy action.
        /// </summary>
        /// <param name="messageText">The message text.</param>
        /// <param name="skipDisplay">if set to <c>true</c> [skip display].</param>
        /// <param name="automaticallyAdvance">if set to <c>true</c> [automatically advance].</param>
        /// <param name="showMessage">if set to <c>true</c> [show message].</param>
        /// <param name="enableMessageTimeout">if set to <c>true</c> [enable message timeout].</param>
        /// <param name="timeoutDuration">Duration of the timeout.</param>
        /// <param name="userName">Name of the user.            
        /// If User Name is set, overwrites User Name for Project Settings.</param>
        /// <param name="jobName">Name of the job.            
        /// If Job Name is set, overwrites Job Name for Project Settings.</param>
        /// <param name="partNumber">The part number.            
        /// If Part Number is set, overwrites Part Number for Project Settings.</param>
        /// <param name="serialNumber">The serial number.            
        /// If Serial Number is set, overwrites Serial Number for Project Settings.</param>
        /// <param name="promptForInput">True or False</param>
        public IN_AddSetProjectInfoAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false,
            bool showMessage = false, bool enableMessageTimeout = false, double timeoutDuration = 1.0,
            string? userName = null, string? jobName = null, string? partNumber = null, string? serialNumber = null, bool promptForInput = true)
            : base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            // Only the user name falls back to the logged-in Windows account; job, part and serial
            // stay null when omitted.
            UserName = userName ?? Environment.UserName;
            JobName = jobName;
            PartNumber = partNumber;
            SerialNumber = serialNumber;
            // The default is true, so omitting the argument turns prompting on and makes the four
            // fields above have no effect.
            PromptForInput = promptForInput;
        }

        #region Parameters

        /// <summary>
        /// Gets or sets the user name.
        /// Only executes when set.
        /// Fills in the User Name field on the Play Project Information page.
        /// Overrides User Name under Project Settings.
        /// </summary>
        /// <value>
        /// The user name.
        /// </value>
        [ViewModelInput("User Name.  If User Name is set, overwrites User Name for Project Settings.", typeof(PlaySetProjectInfoViewModel),
            null, 6, false, "None", MappedArgument = "UserNameDisplay.BuildingValue")]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the job name.  
        /// Only executes when set.
        /// Fills in the Job Name field on the Play Project Information page.
        /// Overrides Job Name under Project Settings.
        /// </summary>
        /// <value>
        /// The job name.
        /// </value>
        [ViewModelInput("Job Name.  If Job Name is set, overwrites Job Name for Project Settings.", typeof(PlaySetProjectInfoViewModel),
            null, 7, false, "None", MappedArgument = "JobNameDisplay.BuildingValue")]
        public string JobName { get; set; }

        /// <summary>
        /// Gets or sets the part number.  
        /// Only executes when set.
        /// Fills in the Part Number field on the Play Project Information page.
        /// Overrides Part Number under Project Settings.
        /// </summary>
        /// <value>
        /// The part number.
        /// </value>
        [ViewModelInput("Part Number.  If Part Number is set, overwrites Part Number for Project Settings.", typeof(PlaySetProjectInfoViewModel),
            null, 8, false, "None", MappedArgument = "PartNumberDisplay.BuildingValue")]
        public string PartNumber { get; set; }

        /// <summary>
        /// Gets or sets the serial number.  
        /// Only executes when set.
        /// Fills in the Serial Number field on the Play Project Information page.
        /// Overrides Serial Number under Project Settings.
        /// </summary>
        /// <value>
        /// The serial number.
        /// </value>
        [ViewModelInput("Serial Number.  If Serial Number is set, overwrites Serial Number for Project Settings.", typeof(PlaySetProjectInfoViewModel),
            null, 9, false, "None", MappedArgument = "SerialNumberDisplay.BuildingValue")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [prompt for input].  
        /// True/False.
        /// Fills in the Prompt for user input field on the Play Project Information page
        /// The default value is true.
        /// True = No project information will saved with the processed part.  
        /// The Representative will be prompted to enter project information at the beginning of of the play.
        /// The other project information fields are ignored when this is True.
        /// False = Project information can be entered freely as normal.
        /// False = When playing on new parts, after the Part Selection page, there is a Project Settings popup 
        /// that will prompt the user to save Jobname and Part information 
        /// If the information fields have text in them, when the automation plays, it overwrites the fields
        /// from Part Selection page.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [prompt for input]; otherwise, <c>false</c>.
        /// </value>
        [ViewModelInput("Prompt for user input", typeof(PlaySetProjectInfoViewModel),
            null, 10, false, "True", MappedArgument = "PromptForInfo.BuildingValue")]
        public bool PromptForInput { get; set; }
        #endregion
    }
}
