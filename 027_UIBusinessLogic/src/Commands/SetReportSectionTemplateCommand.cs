using System;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Framework;
using UI.Interfaces.Data;
using UI.BusinessLogic.Base;

namespace UI.BusinessLogic.Commands
{
    /// <summary>
    /// Command that will set the template of a report section
    /// </summary>
    public class SetReportSectionTemplateCommand : CommandBase
    {
        /// <summary>
        /// Swaps the section template with another one; the same swap serves both Do and Undo.
        /// </summary>
        private readonly ReportSectionToy _reportSection;
        /// <summary>
        /// Holds the template to apply next; after each swap it holds the one that was replaced.
        /// </summary>
        private DrawingToy _otherTemplate;

        public override Exception CanExecuteException
        {
            get
            {
                if (!_reportSection.Locked)
                    return null;

                return new CommandFailureException(Localization.CommandStrings.CommandPreventedToyLocked);
            }
        }

        public SetReportSectionTemplateCommand(IFacade facade, ReportSectionToy reportSection, DrawingToy newTemplate) : base(facade)
        {
            _reportSection = reportSection;
            _otherTemplate = newTemplate;
        }

        public override void Do(System.Threading.CancellationToken cancelToken = default)
        {
            if (CanExecuteException != null)
                throw CanExecuteException;

            SwapTemplate();
        }

        public override void Undo()
        {
            SwapTemplate();
        }

        /// <summary>
        /// Just swaps the template out for the other template.  Can be used for do/undo.
        /// </summary>
        private void SwapTemplate()
        {
            //make sure that the template that this template is holding is the same as the other template in the command
            DrawingToy reportTemplate = _reportSection.GetSectionTemplateToy();
            // If the section already uses this template, nothing changes and the result is marked
            // as failed.
            if (reportTemplate == _otherTemplate)
            {
                LastResult = false;
                return;
            }

            // A null template means remove: the template cubby is detached instead of being set to
            // null.
            if(_otherTemplate == null && reportTemplate != null)
            {
                _reportSection.RemoveChild(_reportSection.GetSectionTemplateCubby());
            }
            else
            { 
                _reportSection.SetSectionTemplateToy(_otherTemplate);
            }

            // Keeping the replaced template is what lets the next swap undo this one.
            _otherTemplate = reportTemplate;
            Building.OnToyUpdate(_reportSection);
            RequestDirtSweep();
        }


        /// <summary>
        /// Gets a friendly description of the current command.  This is shown in the executed commands log
        /// and as the title of the undo/redo buttons.
        /// </summary>
        public override string Description { get => Strings.Set_Report_Section_Template; set { } }
    }
}
