/*
 * Lets the user choose which criteria a criteria window shows by moving fields between
 * AvailableFields and UsedFields. CriteriaWatchList mirrors the used fields. After each move it is
 * cleared and refilled from UsedFields. When a toy and a window view model were passed in, it is
 * also pushed to the toy's WindowCriteriaList and used to rebuild the window's filtered display,
 * so changes show while the dialog is open. Save keeps the result and sets DialogResult to OK, and
 * Cancel pushes the copy taken at construction back to the window.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using Prism.Commands;
using System.Collections;
using System.Collections.ObjectModel;
using System.Composition;
using System.Windows.Input;
using UI.BusinessLogic.Bindables.Instruments;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Criteria;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;
using UI.Settings;

namespace UI.BusinessLogic.ViewModels.Dialogs;

using Criteria = GARSALIA.Data.Metrology.Criteria;

[Export]
public class CriteriaFormatEditorViewModel : ViewBoss
{
	public ObservableCollection<CriteriaFieldValue> AvailableFields { get; set; }

	public ObservableCollection<CriteriaFieldValue> UsedFields { get; set; }

	public HashSet<Criteria> CriteriaWatchList { get; private set; }

	private HashSet<Criteria>? _origCriteriaList;
	private IDisposable _usedFieldsToken;

	public DialogButton DialogResult { get; set; } = DialogButton.Cancel;
	private readonly CriteriaWindowToy? _criteriaToy;
	private readonly CriteriaWindowViewModel? _criteriaWindowVm;

    #region Constructors


	public CriteriaFormatEditorViewModel()
		: base (new WindowParameters(null, true, null, true, true), null, true, true, true, true)
	{
		// Every criteria the program makes (each has a behavior) except the enum default is
		// offered, one field per value, in value order.
		AvailableFields = new ObservableCollection<CriteriaFieldValue>(CriteriaBehavior.CriteriaBehaviors.Keys.Where(i => i != default).Order().Select(i => new CriteriaFieldValue(i)));
		UsedFields = new ObservableCollection<CriteriaFieldValue>();
		CriteriaWatchList = new HashSet<Criteria>();
		// Each change notification adds every used value to the watch list but never removes one,
		// so removals reach the list only through SyncUsedFieldsWithCriteriaList.
		_usedFieldsToken = UsedFields.ObserveCollectionChanged().Subscribe(_ =>
                                                                           {
	                                                                           foreach (var current in UsedFields)
	                                                                           {
		                                                                           CriteriaWatchList.Add(current.Value);
	                                                                           }
                                                                           });
	}
	public CriteriaFormatEditorViewModel(HashSet<Criteria> criteriaList, CriteriaWindowToy toy, CriteriaWindowViewModel vm)
		: this()
	{
		// Copied before the caller's set is adopted below, because every sync clears and refills
		// that set.
		_origCriteriaList = criteriaList.ToHashSet();
		CriteriaWatchList = criteriaList; // Current existing criteria selected by the user
		// Because this() has already subscribed, each Add here also re-adds its value to the watch
		// list, which the set ignores as a duplicate.
		CriteriaWatchList!.ForEach(c => UsedFields.Add(new CriteriaFieldValue(c)));
        _criteriaToy = toy;
        _criteriaWindowVm = vm;

        // Remove - already selected/used criteria from `AvailableFields` source, so the user can't select it again
        var usedFields = new List<CriteriaFieldValue>();
		foreach (var crit in criteriaList!)
		{
			// First throws if a criterion has no field, such as the enum default that the
			// parameterless constructor leaves out.
			var fld = AvailableFields.First(fld => fld.Value == crit);
			usedFields.Add(fld);
		}
		usedFields.ForEach(f => AvailableFields.Remove(f));
	}

	#endregion


	#region Commands

	/// <summary>
	/// Each get builds a new command. The selection is copied with ToList so the loop runs over a
	/// fixed sequence while both collections change.
	/// </summary>
	public ICommand OnAddToUsedFields { get { return new DelegateCommand<IList>(fields =>
	{
		foreach (var current in fields.OfType<CriteriaFieldValue>().ToList())
		{
			UsedFields.Add(current);
			AvailableFields.Remove(current);
		}
		SyncUsedFieldsWithCriteriaList();
	});}}


	public ICommand OnRemoveFromUsedFields { get { return new DelegateCommand<IEnumerable>(fields =>
	{
		foreach (var current in fields.OfType<CriteriaFieldValue>().ToList())
		{
			UsedFields.Remove(current);
			AvailableFields.Add(current);
		}
		SyncUsedFieldsWithCriteriaList();
	});}}

	/// <summary>
	/// A null argument does nothing, not even a sync.
	/// </summary>
	public ICommand OnRemoveOneFromUsedFields { get { return new DelegateCommand<CriteriaFieldValue>(fieldVar =>
	{
		if (fieldVar != null)
		{
			UsedFields.Remove(fieldVar);
			AvailableFields.Add(fieldVar);
			SyncUsedFieldsWithCriteriaList();
		}
	});}}


	public ICommand OnSave { get { return new DelegateCommand(() =>
	{
		SyncUsedFieldsWithCriteriaList();
		DialogResult = DialogButton.OK;
		ForceClose();
	});}}
	public ICommand OnCancel { get { return new DelegateCommand(() =>
	{
		// Cancel leaves DialogResult at its default value, Cancel.
		CriteriaWatchList = _origCriteriaList!;
		UpdateCriteriaWindow(CriteriaWatchList); // Reset back to the previous selected criteria only
		ForceClose();
	});}}



	#endregion

	#region OVERRIDES

	protected override void OnDispose()
	{
		_usedFieldsToken.Dispose();
		base.OnDispose();
	}

	#endregion

	#region PRIVATE METHODS

	private void SyncUsedFieldsWithCriteriaList()
	{
		// An empty UsedFields leaves the list empty and skips the refresh, but the empty list is
		// still pushed to the window below.
		CriteriaWatchList.Clear();
		if (UsedFields!.Any())
		{
            UsedFields.ForEach(uf => CriteriaWatchList.Add(uf.Value)); // Add the current select or fields to "display", ignore the unselected/removed
            Facade.RequestRefresh(this);
		}

        UpdateCriteriaWindow(CriteriaWatchList);

    }

    private void UpdateCriteriaWindow(HashSet<Criteria> criteria)
    {
		if (_criteriaToy != null && _criteriaWindowVm != null)
		{
            // Looks up the view model of the window's measurement target. The toy's list is set
            // before the null check, so it changes even when no view model is found.
            var vm = Facade!.ViewModelManager.ViewModelForToy((Toy)_criteriaWindowVm.MeasurementTarget);

			_criteriaToy.WindowCriteriaList = criteria.ToList();
            if (vm == null ) { return; }
            // The display shows only criteria that are in WindowCriteriaList and orders them by
            // their index there.
            _criteriaWindowVm!.CriteriaItemForDisplay = CriteriaSetViewModel.ThatFiltersCriteria((ICriteria)vm, Facade, Facade.RequestRefresh, _criteriaToy.WindowCriteriaList.Contains, d => _criteriaToy.WindowCriteriaList.IndexOf(d.Tag));
        }
	}

    #endregion
}


public class CriteriaFieldValue(Criteria value)
{
	public Criteria Value { get; } = value;

	/// <summary>
	/// Translated from the criterion's localization key on every read.
	/// </summary>
	public string Description { get { return EnumHelper.GetLocalizationKey(Value).Translate(); } }
}
