/*
 * View model for a dialog that adds a custom report field. Typing a description builds a key by
 * removing its spaces. The key must be non-blank, must not match a built-in or existing custom
 * key, and the raw description must not match a known description. SaveField registers the field
 * through the rich text box helper, runs AddDataFieldCommand and then closes the window. The value
 * text is optional and is saved as PropertyStrings.Undefined when it is left empty.
 */
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Injection;
using UI.Interfaces.Reports;
using UI.Interfaces.UI;
using UI.Localization;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.ViewModels
{
    public class AddCustomFieldViewModel : ViewBoss
    {
        /// <summary>
        /// Null until SaveField succeeds; after that it holds the registered field.
        /// </summary>
        public DataFieldToy NewField;

        static readonly IGarsaliaRichTextBoxHelper RtbHelper = IoC.Current.Container.GetInstance<IGarsaliaRichTextBoxHelper>();

        /// <summary>
        /// Built-in field keys; the constructor appends the type names of the custom fields that
        /// already exist.
        /// </summary>
        public readonly List<string> ExistingKeys = new() {
            "Page",
            "PageTotal",
            "Date",
            "Time",
            "Username",
            "JobName",
            "PartNumber",
            "SerialNumber",
            "LengthUnits",
            "AngleUnits",
        };

        /// <summary>
        /// Built-in descriptions in the same order as ExistingKeys; the constructor appends the
        /// descriptions of existing custom fields.
        /// </summary>
        public readonly List<string> ExistingDescriptions = new() {
            PropertyStrings.Page_Number,
            PropertyStrings.Page_Total,
            Strings.Date,
            Strings.Time,
            PropertyStrings.User_Name,
            PropertyStrings.Job_Name,
            PropertyStrings.Part_Number,
            PropertyStrings.Serial_Number,
            PropertyStrings.Length_Units,
            PropertyStrings.Angle_Units,
        };

        private string? _descriptionString;
        private TextValue? _description = null;

        private string? _valueString;
        private TextValue? _value = null;

        private string? _key = null;

        public AddCustomFieldViewModel(IFacade facade, IGarsaliaWindow? parentWindow = null)
            : base(new WindowParameters(parent: parentWindow))
        {
            _facade = facade;
            // The custom fields are fetched once for the keys and again for the descriptions on
            // the next line.
            ExistingKeys.AddRange(RtbHelper.GetAllCustomFields(facade).Select(f => f.FieldTypeName));
            ExistingDescriptions.AddRange(RtbHelper.GetAllCustomFields(facade).Select(f => f.Description));
        }

        /// <summary>
        /// Save is allowed only when a non-blank key exists and the description passes validation.
        /// </summary>
        public bool Valid => !string.IsNullOrWhiteSpace(_key) && !Description.DisplayValueIsInvalid;

        public TextValue Description => _description ??= new TextValue(() => _facade, () => PropertyStrings.Description)
        {
            DataSource = () => _descriptionString,

            ValidChange = input =>
            {
                // The key is updated on every validation, even for rejected input; for example,
                // "Serial Number" becomes "SerialNumber", which is a built-in key and is rejected.
                _key = input.Replace(" ", "");
                if (string.IsNullOrWhiteSpace(_key) || ExistingKeys.Contains(_key) || ExistingDescriptions.Contains(input))
                    return string.IsNullOrWhiteSpace(_key) ? PropertyStrings.PleaseEnterDescription : PropertyStrings.InvalidDescription;
                return null;
            },
            OnUserChanged = () =>
            {
                // The accepted text is copied into the backing string that DataSource reads back.
                _descriptionString = _description.BuildingValue;
                // Valid depends on the description, so the UI is told to check it again.
                RaisePropertyChanged(nameof (Valid));
                return null;
            }
        };

        private readonly IFacade _facade;

        public TextValue Value => _value ??= new TextValue(() => _facade, () => PropertyStrings.Value)
        {
            DataSource = () => _valueString,

            OnUserChanged = () =>
            {
                // The value needs no validation and is simply mirrored into the backing string.
                _valueString = _value.BuildingValue;
                return null;
            }
        };

        public ICommand SaveField => new AsyncDelegateCommand(async _ =>
        {
            // The description is checked again at execution time, because the command can run
            // without reading Valid.
            if (!Description.DisplayValueIsInvalid)
            {
                // The key comes from the last validation, and an empty value is saved as the
                // undefined placeholder.
                NewField = RtbHelper.WrapAndRegisterCustomField(_key, _descriptionString, _valueString ?? PropertyStrings.Undefined);
                await new AddDataFieldCommand(_facade, NewField, true).Run();
                // The window closes only after the add command has finished.
                ForceClose();
            }
        });

        public override string Title => PropertyStrings.Add_New_Field;
    }
}
