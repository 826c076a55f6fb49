using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GARSALIA.Logging;
using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DispProps2.Abstract
{
    /// <summary>
    /// A bindable text field that validates user input and pushes valid changes back to the model.
    /// </summary>
    public class InputField: IRefreshable, ICultureChanged, INotifyPropertyChanged
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(typeof(InputField).Name);

        /// <summary>
        /// Holds the text as it was when focus arrived, and is null whenever the field is not
        /// focused.
        /// </summary>
        private string _originalText;

        // functor to retreive a value from the component bound to this field
        private readonly Func<string> _getComponentValue;

        // the delegate to bind back updated data values with the model. The implementation of this delegate should
        // also update the value of the string in this class that's being bound to
        private readonly UpdateValueDelegate UpdateValue;

        // whether this value is invalid
        private bool _isInvalid;

        // any error message associated with this field
        private string _invalidValueErrorMessage;

        // the bindable text to expose in the UI
        private string _bindableText;

        // if this field has focus
        private bool _hasFocus;

        public InputField(Func<string> getComponentValue, UpdateValueDelegate updateValueDelegate)
        {
            _getComponentValue = getComponentValue;
            UpdateValue = updateValueDelegate;
            // The initial text comes straight from the component, with no validation and no call
            // to UpdateValue.
            _bindableText = _getComponentValue();
        }

        #region Public Methods
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #region Bindable Properties
        public bool IsInvalid
        {
            get => _isInvalid;
            private set
            {
                if (value == _isInvalid) return;
                _isInvalid = value;
                RaisePropertyChanged();
            }
        }

        public string InvalidValueErrorMessage
        {
            get => _invalidValueErrorMessage;
            private set
            {
                if (value == _invalidValueErrorMessage) return;
                _invalidValueErrorMessage = value;
                RaisePropertyChanged();
            }
        }

        public string BindableText
        {
            get => _bindableText;
            set
            {
                _bindableText = value;
                RaisePropertyChanged();

                // Validation runs on every keystroke and also sets IsInvalid and the error message
                // as a side effect.
                if (IsTextInvalid(value))
                {
                    logger.Debug("BindableText setter called with invalid value " + value);
                }
                else
                {
                    logger.Debug("BindableText setter called with valid value " + value + ", updateValue called (not placed on stack)");
                    // Valid text is pushed to the model immediately, but with placeOnUndoStack
                    // false; the undo entry is made once, when focus leaves.
                    UpdateValue(this, _originalText, value, false);
                }
            }
        }

        public bool HasFocus
        {
            get => _hasFocus;
            set
            {
                _hasFocus = value;

                // The focus-gained branch must run before any typing so that _originalText is the
                // value to restore or to record as the undo origin.
                if (value)
                {
                    // store the text in case need to undo
                    _originalText = BindableText;
                }
                else
                {
                    // If the text is unchanged since focus arrived, nothing is written and no undo
                    // entry is made.
                    if (BindableText != _originalText)
                    {
                        // text has changed since control lost focus
                        if (IsInvalid)
                        {
                            // show message
                            IoC.Current.Container.GetInstance<IGarsaliaMessageBoxService>().ShowError("Invalid Value", "Invalid Value Entered",
                                "An invalid value has been entered. Setting back to previous value.", GarsaliaMessageBox.StartupLocation.None);

                            // unset invalid status
                            UpdateValue(this, _originalText, _originalText, false);
                            // The flags are cleared only after UpdateValue has restored the
                            // original text, so the field does not show as valid while it still
                            // holds the rejected text.
                            IsInvalid = false;
                            InvalidValueErrorMessage = null;

                            // don't do anything to undo stack
                        }
                        else
                        {
                            //valid entry. Update undo stack
                            UpdateValue(this, _originalText, BindableText, true);
                        }
                    }

                    // Cleared so a later focus-lost without a focus-gained compares against null
                    // rather than a stale value.
                    _originalText = null;
                }

                logger.Debug("_originalText is now " + _originalText);
            }
        }
        #endregion

        private bool IsTextInvalid(string value)
        {
            // UpdateValue must be a delegate whose target implements IInputFieldHost<string>; a
            // static method or any other target makes this cast fail. A null result means the text
            // is valid.
            InvalidValueErrorMessage = ((IInputFieldHost<string>)UpdateValue.Target).IsComponentValid(value);
            IsInvalid = InvalidValueErrorMessage != null;
            return IsInvalid;
        }

        #region Localization stuff
        public void ProcessorRefresh()
        {
            Refresh();
        }

        public void OnCultureChanged()
        {
            Refresh();
        }

        private void Refresh()
        {
            // The backing field is written directly, so a refresh never triggers validation or
            // UpdateValue.
            _bindableText = _getComponentValue();
            RaisePropertyChanged(nameof(BindableText));
        }
        #endregion

        #region Support Classes

        public delegate void UpdateValueDelegate(InputField field, string originalText, string newText, bool placeOnUndoStack);
        #endregion
    }
}
