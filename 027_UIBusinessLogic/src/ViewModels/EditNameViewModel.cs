/*
 * Dialog for entering a name. The caller supplies the title, the apply-button text, the starting
 * text and the action that applies the result. Edits are kept in the text field through the Name
 * value's change callback. Apply passes that text to the callback and closes, and Cancel closes
 * without calling it.
 */
using System;
using System.Windows.Input;
using Prism.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels
{
    /// <summary>
    /// View Model for editing a name. The caller will need to apply the changes via a callback action.
    /// Apply and Cancel
    /// </summary>
    public class EditNameViewModel : ViewBoss
    {
        private readonly IFacade _facade;
        private readonly Func<string> _dialogTitle;
        private readonly Func<string> _applyButtonText;
        private string text;
        private string TextValue { get; set; }
        private readonly Action<string> _onApplyNewName;
        /// <summary>
        /// Created on first read of Name and reused after that.
        /// </summary>
        private TextValue _name;
        [Refreshable]
        public ITextValue Name => _name ?? (_name = new TextValue(() => _facade, () => "Preset Name") { DataSource =() => text, CommandWhenChanged = newVal => {
            // This only stores the new text; nothing is applied until Apply.
            text = newVal;
            return null;
        }});

        public EditNameViewModel(IFacade facade, Func<string> dialogTitle, Func<string> applyButtonText, string startingText, Action<string> onApplyNewName)
            : base(new WindowParameters())
        {
            _facade = facade;
            text = startingText;
            _dialogTitle = dialogTitle;
            _applyButtonText = applyButtonText;
            TextValue = startingText;
            _onApplyNewName = onApplyNewName;
        }

        public string ApplyText => _applyButtonText();

        public ICommand Apply => new DelegateCommand(() =>
        {
            // The callback receives the latest stored text, which is the starting text if the user
            // changed nothing.
            _onApplyNewName(text);
            ForceClose();
        });

        public ICommand Cancel => new DelegateCommand(() =>
        {
            ForceClose();
        });

        public override string Title => _dialogTitle();

        public override void ProcessorRefresh()
        {
            base.ProcessorRefresh();
            // The apply text comes from a delegate, so a refresh re-raises it in case the delegate
            // now returns different text.
            RaisePropertyChanged(nameof(ApplyText));
        }
    }
}
