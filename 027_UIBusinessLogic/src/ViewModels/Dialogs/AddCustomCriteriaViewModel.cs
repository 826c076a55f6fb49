/*
 * Collects a selection and a name for a new custom criterion and, on Apply, turns them into a
 * criterion and runs the command that the caller's factory builds for it. Both bound values read
 * and write the same _selectableValueSettings object, so it holds all dialog state until Apply
 * reads it.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Dialogs.CustomCriteria.Settings;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Dialogs;

public class AddCustomCriteriaViewModel : ViewBoss
{
	/// <summary>
	/// Caller-supplied factory that receives the finished criterion and returns the command that
	/// adds it.
	/// </summary>
	private readonly Func<ICriteriaDouble, AddCustomTolerancedCriteriaCommand> _getCommandOnAccept;
	private readonly AddCustomCriteriaSelectableValueSettings _selectableValueSettings = new();

	public AddCustomCriteriaViewModel(Func<ICriteriaDouble, AddCustomTolerancedCriteriaCommand> getCommandOnAccept)
		: base(new WindowParameters(null, true, null, true, true), null, true, true, true, true)
	{
		_getCommandOnAccept = getCommandOnAccept;
		// Built from the shared settings, and each new selection is passed back to them so
		// CreateNewCriteria sees it.
		LengthOrAngleSelectableValue = SelectableValueBuilder.Create(_selectableValueSettings, newSelection => _selectableValueSettings.OnSelectionChanged(newSelection));
		NameDisplayValue = CreateNameDisplayValue();
		Apply = CreateApplyAction();
	}

    #region PUBLIC PROPERTY
    public override string? Title { get { return CommandStrings.Add_Custom_Criteria; } }

	[Refreshable]
	public SelectableValue<CustomCriteriaSelection> LengthOrAngleSelectableValue { get; }

	[Refreshable]
	public ITextValue NameDisplayValue { get; }

	public AsyncDelegateCommand Apply { get; }
	public ICommand Cancel => new DelegateCommand(ForceClose);

	#endregion

	#region PRIVATE METHODS
	private TextValue CreateNameDisplayValue()
	{
		return new TextValue(() => Facade, () => Strings.Name, DisplayPropertyTooltip.None, false)
		{
			DataSource = () => _selectableValueSettings.NewName,
			CommandWhenChanged = newName =>
			{
				_selectableValueSettings.NewName = newName;
				// Returning null stores the typed name without issuing any command.
				return null;
			}
		};
	}

	private AsyncDelegateCommand CreateApplyAction()
	{
		return new AsyncDelegateCommand(async _ =>
		{
			await AddCustomCriteria();
			// The dialog closes only after the add command finishes, so if it throws, the close is
			// skipped.
			ForceClose();
		});
	}

	private async Task AddCustomCriteria()
	{
		var newCriteria = _selectableValueSettings.CreateNewCriteria();
		await _getCommandOnAccept(newCriteria).Run();
	}

	#endregion
}
