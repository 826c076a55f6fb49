/*
 * Plain text display property. Outside a refresh, writing BindableText checks the text with
 * ValidChange, stores it, and then builds and runs a change command. Rejected text is kept and
 * shown, with its error message, until focus changes. A refresh pushes the DataSource text through
 * the same setter.
 */
using UI.Interfaces;
using UI.Interfaces.Data;
using System.Diagnostics;
using UI.Interfaces.Commands.Base;
using GARSALIA.Data.Metrology;
using System;
using UI.Localization;

namespace UI.BusinessLogic.DisplayProperties;

[DebuggerDisplay("{BindableText}")]
public class TextValue : TextEntryValue<string, string>, ITextValue
{
    public TextValue(Func<IFacade> facade, Func<string> label, DisplayPropertyTooltip tooltip = DisplayPropertyTooltip.None, bool isReadOnly = false) : base(facade, label, tooltip, isReadOnly)
    {
    }

    private bool _hasFocus;

    public override bool HasFocus
    {
        get => _hasFocus;
        set
        {
            if (_hasFocus == value)
                return;

            _hasFocus = value;
            // Changing focus discards rejected input and its message, so the stored text shows
            // again.
            _proposedValue = null;
            DisplayValueIsInvalid = false;
            InvalidValueText = null;
            RaisePropertyChanged(nameof(HasFocus));
            RaisePropertyChanged(nameof(BindableText));
        }
    }

    public override string BuildingValue => BindableText;

    /// <summary>
    /// Reads as the shown text. A write only stores the text, without checking it or sending a
    /// command; the writer sends OnUserChanged itself (MultiTextValue, the play list's rename).
    /// </summary>
    public string DisplayValue
    {
        get => BindableText;
        set
        {
            _bindableText = value;
            RaisePropertyChanged(nameof(BindableText));
        }
    }

    private string? _proposedValue = null;

    public override string BindableText
    {
        get
        {
            if (RepresentsDifferentValues)
            {
                if (!HasFocus)
                {
                    return DisplayProperty.MultipleWatermark;
                }

                return DataValue<string>.MultipleValuesText;
            }

            if (DisplayValueIsInvalid)
            {
                return _proposedValue;
            }

            return _bindableText;
        }
        set
        {
            // Text equal to the stored text is ignored, so a refresh that returns unchanged text
            // sends no command. The exception is when mixed values or an error are shown.
            if(!RepresentsDifferentValues && !DisplayValueIsInvalid && value == _bindableText)
                return;

            if (!InRefresh)
            {
                InvalidValueText = ValidChange?.Invoke(value);
                if(InvalidValueText != null)
                {
                    _proposedValue = value;
                    DisplayValueIsInvalid = true;
                    RaisePropertyChanged(nameof(BindableText));
                    return;
                }
            }

            DisplayValueIsInvalid = false;
            _bindableText = value;
            RaisePropertyChanged(nameof(BindableText));
            UpdateValue(value);
        }
    }

    /// <summary>
    /// This method is async void, so the setter returns before the command finishes, and the setter
    /// never sees the command's result.
    /// </summary>
    private async void UpdateValue(string newValue)
    {
        if (!InRefresh)
        {
            ICommandBase? command = null;

            // CommandWhenChanged takes priority and receives the new text. OnUserChanged is used
            // only when CommandWhenChanged is null.
            if(CommandWhenChanged != null)
            {
                command = CommandWhenChanged(newValue);
            }
            else if(OnUserChanged != null)
            {
                command = OnUserChanged();
            }

            if (command != null)
            {
                UpdateCommandDescriptionIfNeeded(command);
                await command.Run();
            }
        }
    }

    protected override void OnRefresh()
    {
        base.OnRefresh();
        string value = DataSource();
        // The value goes through the BindableText setter, which clears any invalid state. The
        // setter and UpdateValue skip validation and commands while InRefresh is true.
        BindableText = value;
        RaisePropertyChanged(nameof(DisplayValue));
    }

    public override void OnCultureChanged()
    {
        // The data is refreshed before the base class handles the culture change.
        ProcessorRefresh();
        base.OnCultureChanged();
    }
}
