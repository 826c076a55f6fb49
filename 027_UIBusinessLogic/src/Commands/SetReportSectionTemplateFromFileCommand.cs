/*
 * Loads a layout template from a serializer as a new drawing toy and makes it a report section's
 * template, using two nested commands. The load command runs first. The set command is created
 * only when the load produced a drawing toy. Undo reverses the two in the opposite order.
 */
using System;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using System.Threading;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Command that will set a report section template by file
    /// </summary>
    public class SetReportSectionTemplateFromFileCommand : CommandBase
    {
        private ReportSectionToy _reportSection;
        private LayoutTemplateSerializer _template;
        /// <summary>
        /// Kept so Undo can reverse the load after the template change.
        /// </summary>
        private LoadLayoutTemplateCommand _loadCustomTemplateCommand;
        private SetReportSectionTemplateCommand _setSectionTemplateCommand;

        public override Exception CanExecuteException
        {
            get
            {
                if (!_reportSection.Locked)
                    return null;

                return new CommandFailureException(Localization.CommandStrings.CommandPreventedToyLocked);
            }
        }

        public SetReportSectionTemplateFromFileCommand(IFacade facade, ReportSectionToy reportSection, LayoutTemplateSerializer template) : base(facade)
        {
            _reportSection = reportSection;
            _template = template;
        }

        #region CommandBase
        public override void Do(CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            // Load the layout template from the LayoutTemplateSerializer object
            _loadCustomTemplateCommand = new LoadLayoutTemplateCommand(Facade,
                _template.DrawingVm,
                _template.DrawingItems,
                _template.Name);
            // NewDrawingToy is read right after this, so the load must finish before the template
            // can be set.
            DoNestedCommand(_loadCustomTemplateCommand, cancelToken);

            // With no loaded drawing toy nothing is set, _setSectionTemplateCommand stays null and
            // no dirt sweep is requested.
            if (_loadCustomTemplateCommand.NewDrawingToy != null)
            {
                _setSectionTemplateCommand = new SetReportSectionTemplateCommand(Facade, _reportSection, _loadCustomTemplateCommand.NewDrawingToy);
                DoNestedCommand(_setSectionTemplateCommand, cancelToken);

                RequestDirtSweep();
            }
        }

        public override void Undo()
        {
            // The set command may never have been created, hence the null check. The load command
            // exists whenever Do got past the lock check.
            _setSectionTemplateCommand?.Undo();
            _loadCustomTemplateCommand.Undo();
        }
        #endregion CommandBase

        /// <summary>
        /// Gets a friendly description of the current command.  This is shown in the executed commands log
        /// and as the title of the undo/redo buttons.
        /// </summary>
        public override string Description { get => Strings.Set_Report_Section_Template; set {} }
    }
}
