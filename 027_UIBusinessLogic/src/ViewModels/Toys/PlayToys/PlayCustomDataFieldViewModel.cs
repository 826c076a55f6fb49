/*
 * Lets a play step add a custom data field in one of two ways: from a description and value
 * entered in advance, or through the add-custom-field dialog at play time when prompting is on.
 * The three backing fields are edited through display values, and each user change becomes a
 * SetViewModelPropertyCommand. The Blur serializer writes and reads these fields in one fixed
 * order. ValidPlay gates GetPlay, which then either blocks on the dialog and returns null, or
 * registers the field and returns an AddDataFieldCommand.
 */
using System;
using System.Threading.Tasks;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Injection;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur]
public class PlayCustomDataFieldViewModel : PlayToyViewModel<PlayCustomDataField>
{
	private string _dataFieldDescription = string.Empty;

	private TextValue _dataFieldDescriptionDisplay;

	private string _fieldValue = string.Empty;

	private TextValue _fieldValueDisplay;

	private bool _promptForDataFieldEntry;

	private BoolValue _promptForDataFieldEntryDisplay;

	public PlayCustomDataFieldViewModel(PlayCustomDataField toy, IFacade facade) : base(toy, facade)
	{
	}

	/// <summary>
	/// Reads the description, then the value, then the prompt flag; this order must match
	/// Serialize, or saved steps load values into the wrong fields.
	/// </summary>
	protected PlayCustomDataFieldViewModel(BlurSerializer s) : base(s)
	{
		_dataFieldDescription = s.ReadString();
		_fieldValue = s.ReadString();
		_promptForDataFieldEntry = s.ReadBool();
	}

	public override void Serialize(BlurSerializer s)
	{
		base.Serialize(s);
		s.Write(_dataFieldDescription);
		s.Write(_fieldValue);
		s.Write(_promptForDataFieldEntry);
	}

	/// <summary>
	/// With prompting on, the step is always valid because the field is supplied at play time.
	/// Otherwise the description and value must both be non-blank. A fresh AddCustomFieldViewModel
	/// supplies the current keys and descriptions: the description with spaces removed is checked
	/// against the keys, and the original text against the descriptions. For example, "Lot Number"
	/// is rejected if the key "LotNumber" or the description "Lot Number" already exists.
	/// </summary>
	public override bool ValidPlay
	{
		get
		{
			if (!_promptForDataFieldEntry)
			{
				if (string.IsNullOrWhiteSpace(_dataFieldDescription) || string.IsNullOrWhiteSpace(_fieldValue))
				{
					return false;
				}

				AddCustomFieldViewModel addCustomFieldViewModel = new(Facade);
				string _ = _dataFieldDescription.Replace(" ", "");
				if (string.IsNullOrWhiteSpace(_) || addCustomFieldViewModel.ExistingKeys.Contains(_) ||
				    addCustomFieldViewModel.ExistingDescriptions.Contains(_dataFieldDescription))
				{
					return false;
				}
			}

			return true;
		}
	}

	protected override ICommandBase GetPlay()
	{
		// When the step is invalid, a change notification for ValidPlay lets the view show the
		// failure, and no command is produced.
		if (!ValidPlay)
		{
			RaisePropertyChanged("ValidPlay");
			return null;
		}

		DataFieldToy dataFieldToy = null;

		if (_promptForDataFieldEntry)
		{
			// The dialog is created and shown on a pool thread while the caller blocks until it
			// closes; this path returns null, so the step itself issues no command.
			Task.Run(() =>
			{
				AddCustomFieldViewModel addCustomFieldViewModel = new(Facade);
				addCustomFieldViewModel.Show().Wait();
			}).Wait();
		}
		else
		{
			// The description is passed as both the first and second argument, and the returned
			// toy is handed to the command along with true.
			dataFieldToy = IoC.Current.Container.GetInstance<IGarsaliaRichTextBoxHelper>()
				.WrapAndRegisterCustomField(_dataFieldDescription, _dataFieldDescription,
					_fieldValue);
			return new AddDataFieldCommand(Facade, dataFieldToy, true);
		}

		return null;
	}

	/// <summary>
	/// Editing is disabled while the step is locked or prompting is on, and CheckIfFieldDescExists
	/// screens each proposed change.
	/// </summary>
	[Property(Order = 30, PreferedTemplate = "TextEntryLabelLeft")]
	public ITextValue DataFieldDescriptionDisplay =>
		_dataFieldDescriptionDisplay ?? (_dataFieldDescriptionDisplay = new TextValue(() => Facade,
			() => PropertyStrings.Description)
		{
			DataSource = () => _dataFieldDescription,
			OnUserChanged = () =>
				GetSetDataFieldDescriptionViewModelCommand(Facade,
					_dataFieldDescriptionDisplay.BuildingValue),
			EnabledCheck = () => !Toy.Locked && !_promptForDataFieldEntry,
			ValidChange = CheckIfFieldDescExists
		});

	/// <summary>
	/// Applies the same clash rules as ValidPlay to a single input. It returns the localized
	/// invalid-description message when the input is blank once spaces are removed or matches an
	/// existing key or description, and null when the change is acceptable.
	/// </summary>
	private string CheckIfFieldDescExists(string input)
	{
		AddCustomFieldViewModel addCustomFieldViewModel = new(Facade);
		string _ = input.Replace(" ", "");
		bool desc = !(addCustomFieldViewModel.ExistingKeys.Contains(_) ||
		              addCustomFieldViewModel.ExistingDescriptions.Contains(input));
		return string.IsNullOrWhiteSpace(_) || !desc ? PropertyStrings.InvalidDescription : null;
	}

	[Property(Order = 40, Group = Group.None, PreferedTemplate = "ToyGeneralMultiLineTextEntry")]
	public TextValue DataFieldValueDisplay => _fieldValueDisplay ?? (_fieldValueDisplay = new TextValue(() => Facade, () => PropertyStrings.Value)
	{
		DataSource = () => _fieldValue,
		OnUserChanged = () =>
			GetSetDataFieldValueViewModelCommand(Facade, _fieldValueDisplay.BuildingValue),
		EnabledCheck = () => !Toy.Locked && !_promptForDataFieldEntry
	});

	[Property(PreferedTemplate = "BoolEntryLabelLeft", Order = 50)]
	public BoolValue PromptForDataFieldEntry => _promptForDataFieldEntryDisplay ?? (_promptForDataFieldEntryDisplay =
		new BoolValue(() => PropertyStrings.Prompt_for_Data_Field)
		{
			DataSource = () => _promptForDataFieldEntry,
			OnUserChanged = () =>
				GetSetPromptForDataFieldEntryViewModelCommand(Facade,
					_promptForDataFieldEntryDisplay.BuildingValue),
			EnabledCheck = () => !Toy.Locked
		});

	/// <summary>
	/// Description changes also run ProcessorRefresh after the command, so dependent displays
	/// update; value changes in the next method do not.
	/// </summary>
	public ICommandBase GetSetDataFieldDescriptionViewModelCommand(IFacade facade, string fieldName)
	{
		return new SetViewModelPropertyCommand(facade,
			this.GetPropOrField(nameof(_dataFieldDescription)), Toy,
			toyVm => toyVm, fieldName) { ExtraRefreshAction = ProcessorRefresh };
	}

	public ICommandBase GetSetDataFieldValueViewModelCommand(IFacade facade, string fieldDescription)
	{
		return new SetViewModelPropertyCommand(facade,
			this.GetPropOrField(nameof(_fieldValue)), Toy,
			toyVm => toyVm, fieldDescription);
	}

	/// <summary>
	/// Both text displays are refreshed here, and ProcessorRefresh runs again after the command,
	/// because their EnabledCheck reads the prompt flag.
	/// </summary>
	public ICommandBase GetSetPromptForDataFieldEntryViewModelCommand(IFacade facade,
		bool promptForDataEntry)
	{
		DataFieldDescriptionDisplay.ProcessorRefresh();
		DataFieldValueDisplay.ProcessorRefresh();
		return new SetViewModelPropertyCommand(facade,
			this.GetPropOrField(nameof(_promptForDataFieldEntry)), Toy, toyVm => toyVm,
			promptForDataEntry) { ExtraRefreshAction = ProcessorRefresh };
	}
}
