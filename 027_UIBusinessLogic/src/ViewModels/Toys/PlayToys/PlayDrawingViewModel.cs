/*
 * Plays a step that shows a chosen drawing in a blocking dialog with a configurable caption and an
 * optional timeout. Caption, timeout flag and duration are written by Serialize in the same order
 * the deserializing constructor reads them. Each display value turns user edits into a
 * SetViewModelPropertyCommand on this view model. GetPlay keeps the open dialog in a field so that
 * CanMovePlayhead can act on it while it is showing.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;

[Blur]
public class PlayDrawingViewModel : PlayToyWithDataViewModel<PlayDrawing, DrawingToy>
{
	private string _windowCaption;

	private ButtonValue _selectDataForPlayToy;
	private TextValue _windowCaptionText;

	private bool _dialogTimeoutEnabled;
	/// <summary>
	/// Starts at 1.0, which is also the duration display's minimum.
	/// </summary>
	private double _dialogTimeoutDuration = 1.0;
	private BoolValue _dialogTimeoutEnabledValue;
	private UnitlessValue _dialogTimeoutDurationValue;


	public PlayDrawingViewModel(PlayDrawing toy, IFacade facade) : base(toy, facade)
	{
		CommonInit();
	}

	protected PlayDrawingViewModel(BlurSerializer s) : base(s)
	{
		_windowCaption = s.ReadString();
		_dialogTimeoutEnabled = s.ReadBool();
		_dialogTimeoutDuration = s.ReadDouble();
		CommonInit();
	}

	public override void Serialize(BlurSerializer s)
	{
		base.Serialize(s);
		s.Write(_windowCaption);
		s.Write(_dialogTimeoutEnabled);
		s.Write(_dialogTimeoutDuration);
	}

	/// <summary>
	/// Also runs after deserialization, so a blank saved caption falls back to the toy's name as
	/// well.
	/// </summary>
	private void CommonInit()
	{
		if (string.IsNullOrWhiteSpace(_windowCaption))
		{
			_windowCaption = Toy.Name;
		}
	}

	protected override bool ShowMessageGroup => false;

	[Property(PreferedTemplate = "CapsuleLabelLeft", Order = 15)]
	public ButtonValue SelectDataForPlayToy => _selectDataForPlayToy ?? (_selectDataForPlayToy =
		GetDefaultPromptForData(() => Strings.Drawing,
			() => PropertyStrings.Select_Drawing,
			() => PropertyStrings.Set_Drawing));

	[Property(Order = 30, Group = Group.None, PreferedTemplate = "ToyGeneralMultiLineTextEntry")]
	public TextValue WindowCaptionText => _windowCaptionText ?? (_windowCaptionText =
		new TextValue(() => Facade, () => Strings.Window_Caption)
		{
			DataSource = () => _windowCaption,
			CommandWhenChanged = val =>
				new SetViewModelPropertyCommand(Facade,
					this.GetPropOrField(nameof(_windowCaption)), Toy, toyVm => toyVm, val,
					() => string.Format(Strings.Set__0_, Strings.Window_Caption)),
			EnabledCheck = () => !Toy.Locked
		});

	[Property(Order = 902, Composite = CompositeGroup.PlayDrawingDuration)]
	public BoolValue DialogTimeoutEnabledValue => _dialogTimeoutEnabledValue ?? (_dialogTimeoutEnabledValue =
		new BoolValue(() => string.Format(PropertyStrings.DialogTimeout,
			PropertyStrings.Timeout_in))
		{
			DataSource = () => _dialogTimeoutEnabled,
			CommandWhenChanged = val =>
				new SetViewModelPropertyCommand(Facade,
					this.GetPropOrField(nameof(_dialogTimeoutEnabled)), Toy,
					toyVm => toyVm, val),
			EnabledCheck = () => !Toy.Locked
		});

	/// <summary>
	/// Shares its Order and composite group with the timeout flag so the two are shown together.
	/// The duration can only be edited while the timeout is enabled and the step is unlocked, and
	/// it cannot go below 1.0.
	/// </summary>
	[Property(Order = 902, Composite = CompositeGroup.PlayDrawingDuration)]
	public UnitlessValue DialogTimeoutDurationValue => _dialogTimeoutDurationValue ?? (
		_dialogTimeoutDurationValue = new UnitlessValue(() => Facade,
			() => string.Format(PropertyStrings.DialogTimeout,
				PropertyStrings.Timeout_in), DisplayPropertyTooltip.None, false,
			-1)
		{
			DataSource = () => _dialogTimeoutDuration,
			CommandWhenChanged = val =>
				new SetViewModelPropertyCommand(Facade,
					this.GetPropOrField(nameof(_dialogTimeoutDuration)), Toy,
					toyVm => toyVm, val),
			EnabledCheck = () => _dialogTimeoutEnabled && !Toy.Locked,
			MinValue = 1.0
		});

	/// <summary>
	/// Without a selected drawing, an error naming this step is shown and an
	/// OperationCanceledException stops playback. Otherwise the dialog gets the drawing, the
	/// timeout settings as a pair, and a caption delegate that reads the current caption.
	/// </summary>
	protected override ICommandBase GetPlay()
	{
		DrawingToy vm = DataToy;
		if (vm == null)
		{
			GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaMessageBoxService>().ShowError(
				PropertyStrings.PlaybackError, PropertyStrings.No_Drawing_Selected,
				string.Format(
					PropertyStrings
						.NoDrawingError, Toy.Name));
			throw new OperationCanceledException();
		}

		_showDwgVm = GarsaliaLightVmBase.Injector.GetInstance<IShowDrawingViewModel>();
		_showDwgVm.LoadFromToy(vm, (_dialogTimeoutEnabled, _dialogTimeoutDuration),
			true);
		_showDwgVm.SetTitle(() => _windowCaption);

		_showDwgVm.Show().Wait(); //This makes it be blocking

		// Clearing the field once the dialog closes means a later CanMovePlayhead finds no dialog;
		// null is returned because showing the drawing records no command.
		_showDwgVm = null;

		return null;
	}

	private IShowDrawingViewModel _showDwgVm;

	/// <summary>
	/// If a drawing dialog is open, its Accept command is started without waiting for it to finish;
	/// the playhead may always move.
	/// </summary>
	public override bool CanMovePlayhead()
	{
		_showDwgVm?.Accept.ExecuteAsync(null);
		return true;
	}
}
