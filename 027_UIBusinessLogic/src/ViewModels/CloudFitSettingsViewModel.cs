/*
 * Edits a length tolerance for outlier rejection in a modal dialog; it starts at 0.01 and accepts
 * no negative values. DialogResult becomes OK only through the OK command and otherwise stays
 * Cancel for the caller to read. OK is enabled only while the tolerance text parses.
 */
using Prism.Commands;
using System.Windows.Input;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels
{
    public class CloudFitSettingsViewModel : ViewBoss
    {
        private LengthValue _toleranceValue;
        public IDoubleDisplayValue ToleranceValue
        {
            get
            {
                if (_toleranceValue == null) {
                    _toleranceValue = new LengthValue(() => Facade, null) {
                        DataSource = () => Tolerance,
                        CommandWhenChanged = val => {
                            // Only valid edits reach Tolerance; invalid text leaves the last good
                            // value.
                            Tolerance = val;
                            return null;
                        },
                        MinValue = 0,
                    };
                    // OK is checked again whenever the tolerance text turns valid or invalid.
                    _toleranceValue.PropertyChanged += (_, e) => { if (e.PropertyName == nameof(_toleranceValue.DisplayValueIsInvalid)) _onOkClicked?.RaiseCanExecuteChanged(); };
                    RaisePropertyChanged(nameof(ToleranceValue));
                }

                return _toleranceValue;
            }
        }

        public double Tolerance { get; set; } = 0.01;
        public DialogButton DialogResult { get; set; } = DialogButton.Cancel;

        public CloudFitSettingsViewModel() : base(new WindowParameters(modal: true) { AllowOutOfBoundsMoves = true, IsResizable = true })
        {
        }

        private DelegateCommand _onOkClicked;
        /// <summary>
        /// Created once so the tolerance text field's PropertyChanged handler can raise can-execute
        /// on this same instance.
        /// </summary>
        public ICommand OnOkClicked => _onOkClicked ?? (_onOkClicked = new DelegateCommand(() => { DialogResult = DialogButton.OK; ForceClose(); }, IsDialogValid));

        private bool IsDialogValid()
        {
            // Reading ToleranceValue builds the text field and its handler on first use.
            return !ToleranceValue.DisplayValueIsInvalid;
        }

        public override string Title => PropertyStrings.Outlier_Rejection;
    }
}
