using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GARSALIA.Data.Framework;
using UI.Interfaces.Commands.Base;

namespace UI.Interfaces.Data
{
    /// <summary>
    /// Editable text bound to a view; BindableText is what the view writes and reads.
    /// </summary>
    public interface ITextValue : IDisplayProperty, IRefreshable, INotifyPropertyChanged
    {
        bool HasFocus { get; set; }

        /// <summary>
        /// Shown in place of the value when DisplayValueIsInvalid is true.
        /// </summary>
        string InvalidValueText { get; }
        /// <summary>
        /// Redeclared with new so implementers must supply their own text form.
        /// </summary>
        new string ToString();
        string BindableText { get; set; }

        /// <summary>
        /// Holds the text being edited before it is committed.
        /// </summary>
        string BuildingValue { get; }

        string Label { get; }

        /// <summary>
        /// The caller's member name is filled in automatically when propName is omitted.
        /// </summary>
        void RaisePropertyChanged([CallerMemberName] string propName = null);

        bool DisplayValueIsInvalid { get; set; }

        /// <summary>
        /// For GarsaliaTextBox (and friends) when the TextBox is empty, the TextBlock behind it can display watermark text
        /// telling the user what belongs in the textBox, with styling which appears different from normal text
        /// </summary>        
        string WatermarkText { get; }

        /// <summary>
        /// This is because the command is dependent upon the value. 
        /// This is where the command gets implemented. If the value is not 
        /// text, or cannot be returned as a string, use null.
        /// </summary>
        Func<string, ICommandBase> CommandWhenChanged { get; set; }

        /// <summary>
        /// This is the function called when the bindable text is modified but unchanged
        /// </summary>
        Func<ICommandBase> OnUserChanged { get; set; }
    }
}
