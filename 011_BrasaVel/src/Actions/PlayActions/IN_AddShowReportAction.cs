/*
 * Adds a Show Report play action that points at a report toy in the active play list.
 * OnGetCommandFromThis parses the Report path into a ReportToy and builds an
 * AddPlayToyWithDataCommand. HarvestResults applies the common message settings through CommonInit
 * and throws if that fails. When properties are filled back from an existing command, a blank
 * report or the Pick placeholder text becomes null.
 */
using System.ComponentModel;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.Localization;

namespace BrasaVel.Actions.PlayActions
{
    [Category("Play Actions")]
    [ExposeToScripting(Description = "Add Show Report action.")]
    public class IN_AddShowReportAction : IN_AddActionWithDataBase<AddPlayToyWithDataCommand<PlayReport, ReportToy>, PlayReport, ReportToy>
    {
        public IN_AddShowReportAction()
        {                   
        }
        
        public IN_AddShowReportAction(string messageText = "",       
                                    bool skipDisplay = false,                   
                                    bool automaticallyAdvance = false,
                                    bool showMessage = false,
                                    bool enableMessageTimeout = false,
                                    double timeoutDuration = 1.0, 
                                    string report = ""): base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            Report = report;
        }

        /// <summary>
        /// The base fills the common fields first; a report that is empty, whitespace or equal to
        /// Strings.Pick is treated as no report chosen.
        /// </summary>
        protected override void OnSetThisFromCommand(AddPlayToyWithDataCommand<PlayReport, ReportToy> cmd)
        {
            base.OnSetThisFromCommand(cmd);
            if (string.IsNullOrWhiteSpace(Report) || Report.Equals(Strings.Pick))
            {
                Report = null;
            }
        }
        
        /// <summary>
        /// Resolved to a ReportToy in OnGetCommandFromThis and stored as the new PlayReport's data.
        /// </summary>
        [ViewModelToyInput(description: "Report path.", viewModelType: typeof(UI.BusinessLogic.ViewModels.Toys.PlayToys.PlayReportViewModel),  
            toyType: typeof(PlayReport), dataType: typeof(ReportToy), requiredChildType: PrescribedChild.Report, null, 6, true,
            MappedArgument = "NewToy")]
        public string Report { get; set; }
        
        protected override AddPlayToyWithDataCommand<PlayReport, ReportToy> OnGetCommandFromThis()
        {
            InputValidator.Parse(() => Report, out ReportToy report);
            return new AddPlayToyWithDataCommand<PlayReport, ReportToy>(CurrentFacade, 
                                                          Strings.Show_Report, 
                                                          CurrentFacade.PlayToysManager.ActivePlayList, report);
        }

        protected override void HarvestResults()
        {
            // A false result from CommonInit becomes a failure-level script exception, and the
            // action stays in the list.
            if (!CommonInit(_command.Facade, _command.NewToy))
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        public override string Description => $"{Strings.Add} {Strings.Show_Report} {Strings.Action}";
    }
}
