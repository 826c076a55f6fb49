/*
 * Plays a step that edits an existing data field chosen while authoring, blocking until the user
 * finishes the edit dialog. Both constructors run CommonInit, so the message group is set up the
 * same way after creation or deserialization. The playhead cannot be moved past this step, and no
 * timeout is shown.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur]
public class PlayDataFieldViewModel : PlayToyWithDataViewModel<PlayDataField, DataFieldToy>
{
	private ButtonValue _selectDataForPlayToy;

	public PlayDataFieldViewModel(PlayDataField toy, IFacade facade) : base(toy, facade)
	{
		CommonInit();
	}

	protected PlayDataFieldViewModel(BlurSerializer s) : base(s)
	{
		CommonInit();
	}

	private void CommonInit()
	{
		_showMessage = false;
		MessageGroup = new ContainerDetail { IsExpanded = true, HeaderString = () => PropertyStrings.Message };
	}

	public override bool CanMovePlayhead()
	{
		return false;
	}

	public override bool ShowTimeout => false;

	[Property(PreferedTemplate = "CapsuleLabelLeft", Order = 15)]
	public ButtonValue SelectDataForPlayToy => _selectDataForPlayToy ?? (_selectDataForPlayToy =
		GetDefaultPromptForData(() => PropertyStrings.Data_Field,
			() => PropertyStrings.Select_Data_Field,
			() => Strings.Set_Data_Field_For_Prompt));

	/// <summary>
	/// Waits for the chosen data toy's view model. If none is available, an error naming this step
	/// is shown and an OperationCanceledException stops playback. The dialog receives the current
	/// instruction text, and closing it without a command result also cancels.
	/// </summary>
	protected override ICommandBase GetPlay()
	{
		DataFieldToyViewModel vm;
		vm = (DataFieldToyViewModel)Facade.ViewModelManager.WaitForToyToBeWrapped(DataToy);
		if (vm == null)
		{
			GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(
				PropertyStrings.PlaybackError, PropertyStrings.NoDataFieldSelected,
				string.Format(
					PropertyStrings
						.NoDatafieldError, Toy.Name));
			throw new OperationCanceledException();
		}

		EditDataFieldViewModel datavm = new(vm, () => InstructionTextValue.BuildingValue);


		datavm.Show().Wait();

		if (datavm.CommandResult == null)
		{
			throw new OperationCanceledException();
		}

		return datavm.CommandResult;
	}
}
