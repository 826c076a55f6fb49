/*
 * A view model for a modal dialog that lets the user pick one GDT check from several. Each check
 * is wrapped in a GdtCheckItem, and the first item is preselected. OK is enabled only while an
 * item is selected. WasCancelled starts true and only OK sets it false, so a caller that waits on
 * Show reads SelectedCheck only when WasCancelled is false.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Prism.Commands;
using UI.Interfaces.Data;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;
using System.Windows.Input;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.Prompting.DatumAlignment;

public class SelectGdtCheckDialogViewModel : ViewBoss
{
	/// <summary>
	/// Defaults to true so that closing the dialog through CancelCommand or any other path counts
	/// as a cancel; only OnOk clears it.
	/// </summary>
	public bool WasCancelled { get; private set; } = true;

	public SelectGdtCheckDialogViewModel(IFacade facade, List<GDTCheckToy> checks, IGDTBucket bucket)
		: base(new WindowParameters(null, true, null, true, true), null, true, true, true, true, null)
	{
		var checkItems = checks
			.Select(c => new GdtCheckItem(c, bucket, facade))
			.ToList();

		Checks = new ObservableCollection<GdtCheckItem>(checkItems);

		// With an empty list nothing is preselected, so OK stays disabled.
		if (Checks.Any())
			SelectedItem = Checks.First();

		OkCommand = new DelegateCommand(OnOk, () => SelectedItem is not null);
		CancelCommand = new DelegateCommand(ForceClose);
	}

    public override string Title => PromptingStrings.Select_GD_T_Check;
	public ObservableCollection<GdtCheckItem> Checks { get; }

	private GdtCheckItem selectedItem;

	public GdtCheckItem SelectedItem
	{
		get => selectedItem;
		set
		{
			// The equality guard skips both the notification and the command refresh when the same
			// item is assigned again.
			if (selectedItem == value)
				return;

			selectedItem = value;
			// The OK command's can-execute depends on SelectedItem, so it is re-raised on every
			// change; without this the button could stay disabled after the user picks an item.
			RaisePropertyChanged(nameof(SelectedItem));
			((DelegateCommand) OkCommand).RaiseCanExecuteChangedOnUi();
		}
	}

	public ICommand OkCommand { get; }
	public ICommand CancelCommand { get; }

	// value that the caller wants
	public GDTCheckToy SelectedCheck => SelectedItem?.CheckToy;

	private void OnOk()
	{
		WasCancelled = false;
		ForceClose();
	}
}

/// <summary>
/// Pairs a check with its own GDTViewModel. The view model is built from a one-entry dictionary
/// that maps just this check to the bucket it came from.
/// </summary>
public class GdtCheckItem
{
	public GdtCheckItem(GDTCheckToy checkToy, IGDTBucket bucket, IFacade facade)
	{
		CheckToy = checkToy;
		var gdtCriteria = new Dictionary<GDTCheckToy, IGDTBucket>
		                  {
			                  [checkToy] = bucket,
		                  };

		GdtViewModel = new GDTViewModel(facade, gdtCriteria, null);
	}

	public GDTCheckToy CheckToy { get; }

	public GDTViewModel GdtViewModel { get; }
}
