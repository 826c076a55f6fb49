using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces;
using System.Text;
using System.Threading.Tasks;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using static UI.Interfaces.GarsaliaMessageBox;
using UI.Interfaces.Settings;
using UI.Localization;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Show reports defined in the building
    /// </summary>
    public class ShowReportUserAction : UserAction
    {
        #region Fields

        /// <summary>
        /// Filled by CanExecute and read by OnExecute, so OnExecute relies on CanExecute having run
        /// first for the same context.
        /// </summary>
        private List<ReportToy> _reportToys;

        #endregion

        #region Constructor

        public ShowReportUserAction( IFacade facade )
            : base( facade )
        { }

        #endregion

        #region Public Methods

        protected override bool CanExecute()
        {
            // The list is rebuilt on every CanExecute call, so a later execution acts on the toys
            // present at the last check rather than at menu creation.
            _reportToys = ContextToys.OfType<ReportToy>().ToList();
            return _reportToys.Any();
        }

        protected override async Task OnExecute()
        {
            await ShowReportForToys( Facade, _reportToys );
        }

        /// <summary>
        /// Warns about alignment mismatches only when an SPC report is among the toys, then builds
        /// and runs one command for all of them. Nothing is run when the sequence is empty.
        /// </summary>
        public static async Task ShowReportForToys( IFacade facade, IEnumerable<ReportToy> reportToys )
        {
            // warn about mismatch between control sample alignment and active sample alignment
            if( reportToys.Any( r => r is SPCReportToy ) )
            {
                StringBuilder mismatchList = new StringBuilder();

                // some reports are tied to the active sample within an SPC analysis context, where reporting against
                // the master sample is also an option. In such cases we need to alert the user if the alignment
                // for the active sample and the control sample are not the same. We do this by getting the 
                // alignment(s) in the control sample and comparing the "frozen" bit with the corresponding
                // alignment in the sample
                foreach( Alignment designAlignment in facade.Building.Root.GetDescendentToysOfType<Alignment>() )
                {
                    // Only alignments under an SPC sample node are compared; alignments elsewhere
                    // in the building are skipped.
                    var sampleNode = designAlignment.GetFirstInstanceOfTypeInPathsToRoot<SPCSampleNode>();

                    if( sampleNode != null )
                    {
                        // get equivalent alignment in master sample. In some cases, we might have imported
                        // a sample with alignments not in the master sample, so just ignore those
                        var masterCubby = facade.Building.GetEquivalentCubbyForContext( designAlignment.GetFirstHolderOfMe(), facade.SPCManager.ControlNode );
                        // A missing control-sample alignment counts as a mismatch too, because a
                        // null IsFrozen never equals a bool.
                        if( ( masterCubby?.GetToy() as Alignment )?.IsFrozen != designAlignment.IsFrozen )
                        {
                            mismatchList.Append( sampleNode.Name + Environment.NewLine );
                            // The loop stops at the first mismatch, so the warning lists at most
                            // one sample name even when several differ.
                            break;
                        }
                    }
                }

                // The warning only informs; the report is still prepared and run afterwards
                // whatever the mismatch result.
                if( mismatchList.Length > 0 )
                {
                    Injector.GetInstance<IGarsaliaMessageBoxService>().ShowWarning(
                        PropertyStrings.Sample_Alignment_Warning,
                        PropertyStrings.Sample_Alignment_Differs_From_Control,
                        PropertyStrings.Sample_Warning_Description + Environment.NewLine + Environment.NewLine + mismatchList );
                }
            }

            var reportCommand = PrepareReportCommand( facade, reportToys );
            if( reportCommand == null )
            {
                return;
            }

            await reportCommand.Run();
        }

        /// <summary>
        /// Open a Save File dialog to get a reasonable filename. Note that we "fudge" the ReportFormat so that it's a relevant suggestion to open with
        /// the selected report
        /// </summary>
        /// <param name="facade"></param>
        /// <param name="reportToy"></param>
        /// <param name="reportFileName"></param>
        /// <param name="overwritePrompt"></param>
        /// <returns></returns>
        public static string GenerateReportFileName( IFacade facade, ReportToy reportToy, string reportFileName = "", bool overwritePrompt = true )
        {
            // A caller-supplied name skips the dialog entirely and is returned unchanged.
            if( string.IsNullOrWhiteSpace( reportFileName ) )
            {
                ISaveFileService saveFileDialog = Injector.GetInstance<ISaveFileService>();
                // With no toy or no view model the format falls back to the enum default, so the
                // dialog still gets an extension.
                ReportFormats reportFormat = reportToy?.GetViewModel<ReportToyViewModel>( facade )?.ReportFormat ?? default;
                saveFileDialog.DefaultExt = EnumHelper.GetAttribute<FileExtensionAttribute, ReportFormats>( reportFormat ).Extension;
                // The inner check is always true inside this branch, so the suggested name is
                // always the localized report name plus the extension, e.g. "Report.pdf".
                saveFileDialog.FileName = string.IsNullOrWhiteSpace( reportFileName ) ? Strings.Report + "." + saveFileDialog.DefaultExt : reportFileName;
                saveFileDialog.Filter = reportFormat + " (*." + saveFileDialog.DefaultExt + ")" + "|" + "*." + saveFileDialog.DefaultExt;
                saveFileDialog.OverwritePrompt = overwritePrompt;
                bool? result = saveFileDialog.ShowDialog();
                if( result != true )
                {
                    // An empty string signals cancellation; callers treat a blank result as "do
                    // not save".
                    return string.Empty;
                }

                return saveFileDialog.FileName;
            }

            return reportFileName;
        }

        /// <summary>
        /// Returns a command marked save-only with its file name set, or null when there are no
        /// toys or the user cancels the dialog. The command is returned, not run.
        /// </summary>
        public static ICommandBase SaveReportForToys( IFacade facade, ReportToy reportToy, ViewModels.Toys.PlayToys.SaveBehaviorOption saveBehavior, string reportFileName = "" )
        {
            var reportCommand = PrepareReportCommand( facade, reportToy.Yield() );
            if( reportCommand == null )
            {
                return null;
            }

            reportCommand.SaveOnly = true;

            if( string.IsNullOrWhiteSpace( reportFileName ) )
            {
                // Overwrite prompting is turned off here because the save behaviour option below
                // decides what happens to an existing file.
                reportFileName = GenerateReportFileName( facade, reportToy, reportFileName, overwritePrompt: false );
            }

            if( string.IsNullOrWhiteSpace( reportFileName ) )
            {
                return null;
            }

            // Overwrite keeps the chosen name as is; any other option lets the name be adjusted
            // for that behaviour.
            if( !saveBehavior.Equals( ViewModels.Toys.PlayToys.SaveBehaviorOption.Overwrite ) )
            {
                reportFileName = ViewModels.Toys.PlayToys.PlayToyExtensions.AugmentFileNameForSaveBehavior( saveBehavior, reportFileName );
            }

            reportCommand.ReportFileName = reportFileName;

            return reportCommand;
        }

        private static ShowReportCommand PrepareReportCommand( IFacade facade, IEnumerable<ReportToy> reportToys )
        {
            // Reuses an existing list to avoid enumerating the sequence twice; other sequences are
            // copied once.
            var toyList = reportToys as IList<ReportToy> ?? reportToys.ToList();
            if( !toyList.Any() )
            {
                return null;
            }

            return new ShowReportCommand( facade, toyList );
        }
        #endregion

        #region Public Properties

        protected override bool IsSupportedInSpcSampleContext => true;

        protected override bool IsSupportedInInspireViewer => true;

        public override string MenuTitle => Strings.Show_Report;

        public override string IconResource => "ReportToyIcon";

        public override int Priority => 950;

        #endregion
    }
}
