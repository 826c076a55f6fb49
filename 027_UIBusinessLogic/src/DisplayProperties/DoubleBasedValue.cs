using System;
using System.Globalization;
using System.Windows.Input;
using GARSALIA.Data.Metrology;
using Prism.Commands;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.DisplayProperties
{
    /// <summary>
    /// A value made of numbers: kept in building units, shown through the building's display
    /// converter, and copied to or pasted from the clipboard as numbers.
    /// </summary>
    public abstract class DoubleBasedValue<TBldg, TBldgNullable, TDisplay> : TextEntryValue<TBldg, TBldgNullable>, IDoubleBasedValue<TBldg, TBldgNullable>
    {
        protected TDisplay _displayValue;

        protected DoubleBasedValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip, bool readOnly)
            : base(facade, label, tooltip, readOnly)
        { }

        public virtual TDisplay DisplayValue
        {
            get => _displayValue;
            protected set
            {
                _displayValue = value;
                RaisePropertyChanged(nameof(BindableText));
            }
        }

        /// <summary>
        /// The full-precision text shown while the field has focus.
        /// </summary>
        public static string RawValueString(double? rawValue) => rawValue?.ToString("0.#############") ?? DisplayTypeBase.NullText;

        /// <summary>
        /// Shows the new value and runs the change command for its building value.
        /// </summary>
        public virtual void UpdateValue(TDisplay newValue, TBldg bldg)
        {
            DisplayValue = newValue;
            ICommandBase cmd = CommandWhenChanged != null ? CommandWhenChanged(bldg) : OnUserChanged?.Invoke();
            if (cmd == null) return;
            UpdateCommandDescriptionIfNeeded(cmd);
            cmd.Run();
        }

        #region Clipboard

        /// <summary>
        /// The numbers shown, in display units, or null when there is nothing to copy.
        /// </summary>
        protected abstract double[] GetCurrentRawValues();

        protected abstract void HandlePaste(double[] vals);

        protected virtual int[] AcceptableNumberOfClipboardElementsForPaste => new[] { 3 };

        public ICommand CopyCommand => new DelegateCommand(() =>
        {
            var vals = GetCurrentRawValues();
            if (vals != null)
                System.Windows.Clipboard.SetText(string.Join("\t", vals.Select(v => v.ToString(CultureInfo.CurrentCulture))));
        });

        public ICommand PasteCommand => new DelegateCommand(() =>
        {
            if (IsReadOnly || !System.Windows.Clipboard.ContainsText()) return;
            var parts = System.Windows.Clipboard.GetText().Split(new[] { '\t', '\r', '\n', ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);
            var vals = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.CurrentCulture, out vals[i])) return;
            if (AcceptableNumberOfClipboardElementsForPaste.Contains(vals.Length))
                HandlePaste(vals);
        });

        #endregion
    }
}
