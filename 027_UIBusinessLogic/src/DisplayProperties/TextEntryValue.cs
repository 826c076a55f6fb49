using System;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties
{
    /// <summary>
    /// An editable value typed as text; invalid text is kept with a message until corrected.
    /// </summary>
    public abstract class TextEntryValue<TBldg, TBldgNullable> : EditableDataValue<TBldg, TBldgNullable>, ITextEntryValue
    {
        private bool _displayValueIsInvalid;
        private string _invalidValueText;
        protected internal bool _isReadOnly;
        protected string _bindableText;

        protected TextEntryValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip, bool isReadOnly = false)
            : base(label, tooltip)
        {
            Facade = facade;
            _isReadOnly = isReadOnly;
        }

        public Func<IFacade> Facade { get; }

        protected virtual DisplayConverter Converter => Facade?.Invoke()?.Building?.Converter;

        /// <summary>
        /// The building's formatter, also while an own converter is being made.
        /// </summary>
        protected virtual IDisplayFormatter DisplayFormatter => Facade?.Invoke()?.Building?.Converter?.DisplayFormatter;

        public abstract string BindableText { get; set; }

        /// <summary>
        /// Checks a new building value; returns the message to show, or null when it is valid.
        /// </summary>
        public Func<TBldg, string> ValidChange { get; set; }

        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                _isReadOnly = value;
                RaisePropertyChanged(nameof(IsReadOnly));
            }
        }

        public bool DisplayValueIsInvalid
        {
            get => _displayValueIsInvalid;
            set
            {
                _displayValueIsInvalid = value;
                RaisePropertyChanged(nameof(DisplayValueIsInvalid));
            }
        }

        public string InvalidValueText
        {
            get => _invalidValueText;
            set
            {
                _invalidValueText = value;
                RaisePropertyChanged(nameof(InvalidValueText));
            }
        }
    }
}
