/*
 * Changes a data field's value as an undoable command and pushes the change into every report text
 * box annotation under the active node that shows the field. Do saves the old value, sets the new
 * one, registers the field with the shared rich-text helper, rewrites affected annotation text and
 * then signals the update. Undo puts back the annotation text recorded by Do, then restores the
 * old value.
 */
namespace UI.BusinessLogic.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using GARSALIA.Data.Metrology;
    using UI.BusinessLogic.Base;
    using UI.BusinessLogic.ViewModels.Toys.Drawings;
    using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
    using UI.Injection;
    using UI.Interfaces.Data;
    using UI.Interfaces.Reports;
    using UI.Localization;

    public class EditDataFieldCommand : CommandBase
    {
        /// <summary>
        /// The helper is resolved once from the IoC container and shared by all instances; it both
        /// registers the field and produces the rewritten annotation text.
        /// </summary>
        private static readonly IGarsaliaRichTextBoxHelper RtbHelper = IoC.Current.Container.GetInstance<IGarsaliaRichTextBoxHelper>();
        private readonly string _newValue;
        private readonly DataFieldToy _fieldToEdit;
        private Dictionary<TextBoxAnnotationViewModel, string> _originalText;
        private string _oldValue;

        /// <summary>
        /// Editing is blocked only when the field is locked and the control node is active; a
        /// locked field can still be edited otherwise.
        /// </summary>
        public override Exception CanExecuteException => (_fieldToEdit.Locked && Facade.SPCManager.ControlNodeIsActive)
            ? new CommandFailureException(CommandStrings.CommandPreventedToyLocked)
            : null;

        public EditDataFieldCommand(IFacade facade, DataFieldToy fieldToEdit, string newValue)
            : base(facade)
        {
            _fieldToEdit = fieldToEdit;
            _newValue = newValue;
        }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            if (CanExecuteException != null)
            {
                throw CanExecuteException;
            }

            // The previous value is captured before the assignment so Undo can restore it.
            _oldValue = _fieldToEdit.Value;
            _fieldToEdit.Value = _newValue;
            RtbHelper.RegisterCustomField(_fieldToEdit);
            ProcessAffectedTextBoxAnnotations();
            Building.OnToyUpdate(_fieldToEdit);
        }

        public override void Undo()
        {
            // The dictionary stays null when Do found no drawing annotations, so there is no text
            // to restore in that case.
            if (_originalText != null)
            {
                foreach (var textBoxAnnotationResult in _originalText)
                {
                    textBoxAnnotationResult.Key.TextSource = textBoxAnnotationResult.Value;
                }
            }

            _fieldToEdit.Value = _oldValue;
            Building.OnToyUpdate(_fieldToEdit);
        }

        public sealed override string Description
        {
            get { return CommandStrings.SetDataFieldValue; }

            // The description is fixed, so assignments are ignored.
            set
            {
            }
        }

        private void ProcessAffectedTextBoxAnnotations()
        {
            /* If the Data Field Changed is in any Text Box Annotation in Reports, that's more work to do. */
            var allDrawingAnnotationsInReports = Facade.SPCManager.ActiveNode.GetDescendentToysOfType<DrawingAnnotation>().Select(da => (DrawingAnnotationToyViewModel) Facade.ViewModelManager.ViewModelForToy(da));
            if (!allDrawingAnnotationsInReports.Any())
            {
                return;
            }
            // A fresh dictionary is created on each Do, so Undo restores only the text changed by
            // the latest Do.
            _originalText = new Dictionary<TextBoxAnnotationViewModel, string>();
            foreach (var tav in allDrawingAnnotationsInReports)
            {
                if (tav.AnnotationVm is TextBoxAnnotationViewModel tbav)
                {
                    string newTextSource;
                    // Only annotations for which the helper reports a change are touched.
                    if (RtbHelper.UpdateField(tbav, _fieldToEdit, out newTextSource))
                    {
                        // The original text is recorded before the overwrite on the next line;
                        // reversing the two would make Undo restore the new text.
                        _originalText.Add(tbav, tbav.TextSource);
                        tbav.TextSource = newTextSource;
                    }
                }
            }
        }
    }
}
