/*
 * Dialog that collects a new value for a data field and, on Accept, prepares an
 * EditDataFieldCommand for the caller without running it. The text box's edits land in
 * _currentValue, which both the command and Accept's enabling test read. Each valid change
 * re-queries Accept.
 */
using System;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using PropertyStrings = UI.Localization.PropertyStrings;

namespace UI.BusinessLogic.ViewModels
{
    /// <summary>
    /// View Model for editing the value of a data field.
    /// </summary>
    public class EditDataFieldViewModel : ViewBoss
    {
        public DataFieldToyViewModel DataFieldToyViewModel { get; }
        public EditDataFieldViewModel(DataFieldToyViewModel dataFieldToyViewModel, Func<string> userSpecifiedInfo)
            : base(new WindowParameters())
        {
            _userSpecifiedIno = userSpecifiedInfo;
            DataFieldToyViewModel = dataFieldToyViewModel;
            Value = new TextValue(() => DataFieldToyViewModel.Facade, () => DataFieldToyViewModel.TextValue.Label);
            // Starts empty, so Accept is disabled until the user types a non-blank value.
            _currentValue = "";
            Value.DataSource = () => _currentValue;
            Value.OnUserChanged = () =>
            {
                _currentValue = Value.BuildingValue;
                return null;
            };
            Value.ValidChange = currString =>
            {
                _currentValue = currString;
                Accept.RaiseCanExecuteChanged();
                return null;
            };
        }

        private readonly Func<string> _userSpecifiedIno;
        private string _currentValue;

        /// <summary>
        /// Evaluated on each read, so the text can change after construction; blank text hides it
        /// through UserSpecifiedInfoIsVisible.
        /// </summary>
        public string UserSpecifiedInfo => _userSpecifiedIno();
        public bool UserSpecifiedInfoIsVisible => !string.IsNullOrWhiteSpace(UserSpecifiedInfo);
        public TextValue Value { get; }

        /// <summary>
        /// Stays null unless Accept runs, so a null result means the dialog closed without a value.
        /// </summary>
        public ICommandBase CommandResult { get; private set; }

        /// <summary>
        /// Enabled only for a non-blank value. While the SPC manager's control node is active, it
        /// is also enabled only if the field is not locked by the user.
        /// </summary>
        public IAsyncCommand Accept => _accept ?? (_accept = new AsyncDelegateCommand(async _ =>
        {
            CommandResult = new EditDataFieldCommand(DataFieldToyViewModel.Facade,
                DataFieldToyViewModel.Toy, _currentValue);
            ForceClose();
        }, _ => !string.IsNullOrWhiteSpace(_currentValue)
                && (!DataFieldToyViewModel.Facade.SPCManager.ControlNodeIsActive || !DataFieldToyViewModel.LockedByUser)));

        public override string Title => string.Format(PropertyStrings.Set__0__Data_Field, DataFieldToyViewModel.Toy.Name);
        private IAsyncCommand _accept;
    }
}
