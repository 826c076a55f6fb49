/*
 * Shows a GDT pattern criterion together with one child detail view model per distinct toleranced
 * criterion in the active set of a feature-evaluations provider. Children come from the injected
 * factory delegate; each is hidden from the active display, indented in the FCF and labeled with
 * this item's source name plus its source feature's name. A processor refresh first updates the
 * base labels, then resynchronizes and reorders the child list, raises Updated, and finally
 * refreshes every child.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.UiCollectionManager;

namespace UI.BusinessLogic.ViewModels.Criteria;

public class GDTPatternCriteriaDetailViewModel : GDTCriteriaDetailViewModel, ISynchronizeCriteriaDetails, IItemProvider<ICriteriaDetail>
{
	private readonly Func<ICriteriaDouble, ITolerancedCriteriaSetProvider, ICriteriaDetail> _createInnerEvalCriteriaDetail;
	public List<ICriteriaDetail> FeatureEvaluations { get; } = [];

	private FeatureEvaluationsTolerancedCriteriaSetProvider FeatureEvaluationsTCSP { get; }
	public CriteriaUiCollectionManager UiCollectionManager { get; }

	public GDTPatternCriteriaDetailViewModel(Action<IRefreshable> onRefresh, IFacade facade,
		IGdtCriteriaDisplayFactory gdtCriteriaDisplayFactory, IToleranceDisplayFactory toleranceDisplayFactory,
		Func<ICriteriaDouble, ITolerancedCriteriaSetProvider, ICriteriaDetail> createInnerEvalCriteriaDetail) : base(onRefresh, facade, gdtCriteriaDisplayFactory, toleranceDisplayFactory)
	{
		_createInnerEvalCriteriaDetail = createInnerEvalCriteriaDetail;
		if (gdtCriteriaDisplayFactory is IGdtCriteriaDisplaySingleFactory displayFactory)
			FeatureEvaluationsTCSP = new FeatureEvaluationsTolerancedCriteriaSetProvider(displayFactory.TolerancedCriteriaProvider);
		// Builds the initial child list before UiCollectionManager is created with this instance.
		UpdateFeatureEvaluations();
		UiCollectionManager = new(this);
	}

	private void UpdateFeatureEvaluations()
	{
		FeatureEvaluationsTCSP.ProcessorRefresh();
		var wrapper = new WrapsTolerancedCriteriaDouble(CreateFeatureEvaluationDetailVm);
		var unWrappedRecentToleranceCriteria = FeatureEvaluationsTCSP.ActiveTolerancedCriteriaSet;
		var unWrappedInstanceToleranceCriteria = new List<ITolerancedCriteriaDouble>();
		// Drops duplicates by comparing unwrapped criteria, so each distinct criterion gets
		// exactly one child, kept at its first position.
		foreach (var criteria in unWrappedRecentToleranceCriteria)
			if (!unWrappedInstanceToleranceCriteria.Contains(criteria, wrapper.UnwrappedComparer))
				unWrappedInstanceToleranceCriteria.Add(criteria);
		FeatureEvaluations.SynchronizeBasedOn(unWrappedInstanceToleranceCriteria, wrapper, true);
		// OrderByDescending is a stable sort, so active children move ahead of inactive ones while
		// keeping their provider order within each group.
		var sortedList = FeatureEvaluations.ReorderBasedOn(unWrappedInstanceToleranceCriteria, wrapper)
			.OrderByDescending(c => c.Active).ToList();
		FeatureEvaluations.Reorder(sortedList, wrapper.WrappedComparer);
		OnUpdated();
	}

	private ICriteriaDetail CreateFeatureEvaluationDetailVm(ITolerancedCriteriaDouble tolerancedCriteria)
	{
		var gdtCritDetailVm = (GDTCriteriaDetailViewModel)_createInnerEvalCriteriaDetail(tolerancedCriteria.Criteria, FeatureEvaluationsTCSP);
		// Hiding the child's active display leaves activity to be shown by this pattern item.
		gdtCritDetailVm.ActiveDisplay.VisibilityCheck = () => false;
		((TextValue)gdtCritDetailVm.SourceName).DataSource = () =>
		{
			var sourceFeatureName = ((ICriteriaDisplaySingleFactory)gdtCritDetailVm.CriteriaDisplayFactory)
				.TolerancedCriteriaProvider.Value.Id.Name;
			return SourceName.BindableText + " - " + sourceFeatureName;
		};
		gdtCritDetailVm.IndentFCF = true;
		return gdtCritDetailVm;
	}

	public event EventHandler Updated;

	public IList<ICriteriaDetail> GetCopyOfCriteriaDetails()
	{
		// Returns a new list, so callers cannot change FeatureEvaluations through it.
		return FeatureEvaluations.ToList();
	}

	public IList<ICriteriaDetail> GetCurrentItems()
	{
		return GetCopyOfCriteriaDetails();
	}

	private void OnUpdated([CallerMemberName] string propertyName = null)
	{
		// Through CallerMemberName, the property name passed here is the calling method's name,
		// such as UpdateFeatureEvaluations.
		Updated?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}

	public override void ProcessorRefresh()
	{
		// Runs first so the label factory is rebuilt before the children are resynchronized and
		// refreshed.
		base.ProcessorRefresh();
		UpdateFeatureEvaluations();
		FeatureEvaluations.ForEach(c => c.ProcessorRefresh());
	}

	protected override void OnDispose()
	{
		FeatureEvaluationsTCSP?.Dispose();
		base.OnDispose();
	}
}
