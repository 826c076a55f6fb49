/*
 * Creates a new SPC sample or edits an existing one through name and serial-number text fields.
 * When a sample is passed in, its values seed the private fields; the text fields read those
 * fields as their data source and write user edits back to them. Both the add and save commands
 * require a name that is not blank and is valid. Add calls SPCManager.AddSample, Save runs an
 * EditSPCSampleCommand on EditSample, and both then close the window.
 */
using GARSALIA.Data.Metrology;
using System;
using System.Composition;
using System.Windows.Input;
using GARSALIA.Core;
using Prism.Commands;
using UI.BusinessLogic.Commands.SPC;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.WpfCore.ViewModels
{
    [Export]
    [Export(typeof(ISPCAddEditSampleViewModel))]
    public class SPCAddEditSampleViewModel : ViewBoss, ISPCAddEditSampleViewModel
    {
        TextValue _nameValue;
        TextValue _serialNumberValue;
        string _name;
        string _serialNumber;

        public override string Title => XamlStrings.New_SPC_Sample;

        public SPCSampleNode EditSample { get; private set; }

        /// <summary>
        /// With no sample given, EditSample stays null and both fields start without a value.
        /// </summary>
        public SPCAddEditSampleViewModel() : this(new WindowParameters())
        { }

        public SPCAddEditSampleViewModel(WindowParameters winParams, SPCSampleNode editSample = null) : base (winParams)
        {
            // Null means add mode; otherwise Save edits this sample.
            EditSample = editSample;

            if (EditSample != null)
            {
                _name = EditSample.Name;
                _serialNumber = EditSample.SampleSerialNumber;
            }

            _nameValue = new TextValue(() => Facade, () => Strings.Name) 
            { 
                DataSource = () => _name, 
                ValidChange = input => Facade.SPCManager.IsValidSampleName(input),
                OnUserChanged = () =>
                {
                    _name = NameValue.BuildingValue;
                    return null;
                }
            };
            _serialNumberValue = new TextValue(() => Facade, () => Strings.SerialNum)
            {
                DataSource = () => _serialNumber,
                ValidChange = input => (input.Length > 50) ? string.Format(UI.Localization.Strings.Length_of_value_cannot_exceed__0__characters_, 50) : null ,
                OnUserChanged = () =>
                {
                    _serialNumber = SerialNumberValue.BuildingValue;
                    return null;
                }
            };
        }

        public TextValue NameValue => _nameValue;
        public TextValue SerialNumberValue => _serialNumberValue;

        public ICommand Cancel => new DelegateCommand(ForceClose);

        public ICommand AddSampleCommand => new AsyncDelegateCommand(async _ =>
                    {
                        // If the name is blank or invalid, nothing happens and the window stays
                        // open; the serial number is not checked here.
                        if (!string.IsNullOrWhiteSpace(NameValue.BuildingValue)
                            && !NameValue.DisplayValueIsInvalid)
                        {
                            await Facade.SPCManager.AddSample(NameValue.BuildingValue, SerialNumberValue.BuildingValue);
                            ForceClose();
                        }
                    });

        public ICommand SaveSampleCommand => new AsyncDelegateCommand(async _ =>
                    {
                        if (!string.IsNullOrWhiteSpace(NameValue.BuildingValue)
                            && !NameValue.DisplayValueIsInvalid)
                        {
                            // Passes the original sample together with the edited name and serial
                            // number.
                            var editCommand = new EditSPCSampleCommand(Facade, EditSample, NameValue.BuildingValue, SerialNumberValue.BuildingValue);
                            await editCommand.Run();

                            ForceClose();
                        }
                    });
    }
}
