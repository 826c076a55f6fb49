/*
 * Presents the fit errors of a toy as bindable UI properties: the rows of the error list, the
 * upper and lower tolerance bounds, the visibility of the error chart and delete commands for
 * rows. Each concrete subclass chooses where the error set comes from and whether the toy is
 * valid, and some subclasses change how rows are wrapped. CurrentErrors reads the error set again
 * on every evaluation, either reduced to the chart resolution or cut to the worst rows, and wraps
 * each item with callbacks for the tolerance test, deletion and removal. Opening the error chart
 * publishes an event once, and the bindable remembers that until the chart is closed or the toy is
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using GARSALIA.Fitting.Geometry;
using GARSALIA.Instruments;
using GARSALIA.Logging;
using Prism.Commands;
using Prism.Events;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Settings;
using UI.Interfaces.UI;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.BusinessLogic.Bindables;

public abstract class FitDetailsBindable<TToy, TErrorItem>(IFacade facade, TToy toyWithErrorSet) : RefreshableVmBase, IFitDetailsBindable
    where TToy : IExposeToy, IToleranceProvider<IToleranceDeviation>
    where TErrorItem : ErrorItem
{
	/// <summary>
	/// Hides the inherited member of the same name. InitErrorItems passes this value when it asks
	/// the error set for a reduced resolution for the chart.
	/// </summary>
	protected new const int DESIRED_CHART_DATA_BINS = 500;
    protected readonly TToy _toy = toyWithErrorSet;

    /// <summary>
    /// Keeps the open event from being published twice. OpenErrorChart sets it, and assigning
    /// ClosedErrorChartDialog clears it.
    /// </summary>
    private bool _errorChartOpened;

    public abstract ErrorSet ErrorSet { get; }

    public abstract bool IsToyValid { get; }

    /// <summary>
    /// Every EnabledCheck in this class reads this, so a locked toy shows all its displays
    /// disabled.
    /// </summary>
    public bool IsEnabled => !_toy.GetToy().Locked;

    /// <summary>
    /// The name of the fitted item; the error chart's title.
    /// </summary>
    public string Name => _toy.GetToy().Name;
    public IFacade Facade { get; } = facade;

#region UI Elements
    [Refreshable]
    protected CollectionValue<ErrorItemWrapper> _errors;

    [Refreshable]
    private ButtonValue _showSettings;

    public bool FilterWorst { get; set; }

    [Refreshable]
    public IButtonValue ShowSettings => _showSettings ??= new ButtonValue(() => null, 
	    () => string.Format(PropertyStrings.FitDetailsBindable_ShowSettings_Showing_worst__0__magnitudes__Click_to_change__, OverwriteSettingsProfile<ApplicationSettings>.Instance.MaxRowsPerTable),
	    DisplayPropertyTooltip.None, HorizontalAlignment.Center)
	    {
		    VisibilityCheck = () => FilterWorst && ErrorSet?.ErrorList?.Count > OverwriteSettingsProfile<ApplicationSettings>.Instance.MaxRowsPerTable,
		    EnabledCheck = () => IsEnabled,
		    OnUserClicked = () =>
		    {
			    // Opens the application options on the tolerance page for this facade. The facade
			    // is set before the view is shown.
			    var viewModel = Injector.GetInstance<IApplicationOptionsViewModel>();
			    viewModel.SetFacade(Facade);
			    viewModel.SelectedOption = Options.ToleranceOptions;
			    viewModel.ShowAndForget();

			    return null;
		    }
	    };

    /// <summary>
    /// The computed properties below have no setters, so their change notifications are raised here
    /// by hand after the base refresh.
    /// </summary>
    public override void ProcessorRefresh()
    {
	    base.ProcessorRefresh();
        RaisePropertyChanged(nameof(ShowErrorChart));
        RaisePropertyChanged(nameof(HasErrors));
        RaisePropertyChanged(nameof(ShowAxisLabels));
        RaisePropertyChanged(nameof(IsToyValid));
        RaisePropertyChanged(nameof(HasErrorNames));
        RaisePropertyChanged(nameof(MaxErrorTolerance));
        RaisePropertyChanged(nameof(IsEnabled));
    }

    public override void OnCultureChanged()
    {
	    base.OnCultureChanged();
	    // Refreshes the error collection after the culture changes.
	    Errors.ProcessorRefresh();
    }

    [Refreshable]
    public IDisplayProperty NoErrorsLabel => _noErrorsLabel ??= new LabelValue(() => PropertyStrings.No_Data)
    {
        EnabledCheck = () => IsEnabled,
        VisibilityCheck = () => !HasErrors
    };

    /// <summary>
    /// The getter builds a new command on each read. Because the flag is shared, repeated
    /// executions publish only once until the chart is closed again.
    /// </summary>
    public ICommand OpenErrorChart => new DelegateCommand(() =>
    {
	    if (!_errorChartOpened)
	    {
            Aggregator.GetEvent<OnFacadeOpenReportErrorSet>().Publish(this);
            _errorChartOpened = true;
        }
    });

    /// <summary>
    /// This can be null. The tolerance displays and IsOutsideTolerance all handle the null case.
    /// </summary>
    public IToleranceDeviation MaxErrorTolerance => _toy.GetTolerance();

    /// <summary>
    /// An unused upper bound is shown as double.MaxValue, and an unused lower bound as
    /// double.MinValue. A null tolerance gives a null value.
    /// </summary>
    [Refreshable]
    public LengthValue HighToleranceDisplay => _highToleranceDisplay ??= new LengthValue(() => Facade, () => Strings.Tolerance, DisplayPropertyTooltip.None, true)
    {
        DataSource = () => MaxErrorTolerance is null ? null : (!MaxErrorTolerance.UseUpper ? double.MaxValue : MaxErrorTolerance.Upper),
        EnabledCheck = () => IsEnabled
    };

    [Refreshable]
    public LengthValue LowToleranceDisplay => _lowToleranceDisplay ??= new LengthValue(() => Facade, () => Strings.Tolerance, DisplayPropertyTooltip.None, true)
    {
        DataSource = () => MaxErrorTolerance is null ? null : (!MaxErrorTolerance.UseLower ? double.MinValue : MaxErrorTolerance.Lower),
        EnabledCheck = () => IsEnabled
    };

    public bool HasErrors => ErrorSet?.ErrorList?.Any() == true;
    /// <summary>
    /// Only the first item is checked, so the names of the other items are assumed to follow it.
    /// </summary>
    public bool HasErrorNames => ErrorSet?.ErrorList?.FirstOrDefault()?.Name is not null;

    public bool ShowAxisLabels => !HasErrors;

    /// <summary>
    /// The command targets the holder of the row's source entity (WhoHoldsMe), not the entity
    /// itself. Rows without a source entity get no command.
    /// </summary>
    protected DeleteCommand GetDeleteItem(ErrorItemWrapper errorItem)
    {
        if (errorItem?.ErrorItem?.SourceEntity is not null)
        {
	        return new DeleteCommand(Facade, (errorItem.ErrorItem.SourceEntity as Toy).WhoHoldsMe);
        }

        return null;
    }

    private LabelValue _noErrorsLabel;
    private LengthValue _highToleranceDisplay;
    private LengthValue _lowToleranceDisplay;

    /// <summary>
    /// The list is rebuilt on every read. Each wrapper's index is its position in the reduced or
    /// filtered list, so with FilterWorst set and a limit of 10, the indexes run from 0 to 9.
    /// </summary>
    public List<ErrorItemWrapper> CurrentErrors
    {
        get
        {
            if (InitErrorItems(out var errorItems, out var localErrorList))
            {
                return errorItems;
            }

            for (var i = 0; i < localErrorList.Count; i++)
            {
                errorItems.Add(CreateNewErrorItemWrapper(localErrorList[i], i));
            }

            return errorItems;
        }
    }

    /// <summary>
    /// A null tolerance counts as inside tolerance.
    /// </summary>
    protected bool IsOutsideTolerance(double val)
    {
	    return MaxErrorTolerance?.IsOutsideTolerance(val) == true;
    }
    
    /// <summary>
    /// Subclasses override this to build specialised wrappers. Each wrapper receives the tolerance
    /// test, the delete factory and a remover for the displayed collection.
    /// </summary>
    protected virtual Func<TErrorItem, int, ErrorItemWrapper> CreateNewErrorItemWrapper =>
	    (errorItem, i) => new ErrorItemWrapper(Facade, errorItem, i, IsOutsideTolerance, GetDeleteItem, RemoveItem());

    /// <summary>
    /// Returns true when there is nothing to show, either because the set is null or because the
    /// list is empty. In that case the caller returns the empty list, and localErrorList may be
    /// null. Cast throws if an item is not a TErrorItem.
    /// </summary>
    protected bool InitErrorItems(out List<ErrorItemWrapper> errorItems, out IList<TErrorItem> localErrorList)
    {
        errorItems = [];

		localErrorList = !FilterWorst
            ? ErrorSet?.GetLimitedResolutionForChart(DESIRED_CHART_DATA_BINS)?.Cast<TErrorItem>().ToList()
            : ErrorSet?.ErrorListWorstSubset(OverwriteSettingsProfile<ApplicationSettings>.Instance.MaxRowsPerTable)?.Cast<TErrorItem>().ToList();

        if (localErrorList is null || localErrorList.Count == 0)
        {
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// The items, the selection (the first item) and the visibility each read CurrentErrors
    /// separately, so each one builds a fresh list.
    /// </summary>
    [Refreshable]
    public IRefreshable Errors => _errors ??=
		new CollectionValue<ErrorItemWrapper>(() => CurrentErrors, 
			() => CurrentErrors?.FirstOrDefault(), 
				() => IsEnabled, PropertyStrings.Errors)
		{
			MergeOnRefresh = false,
			VisibilityCheck =
				() => CurrentErrors?.Count > 0,
			EnabledCheck = () => IsEnabled
		};

    /// <summary>
    /// The wrapper is removed from the displayed collection only, and ErrorSet is not touched.
    /// _errors is read when the action runs, not when it is created.
    /// </summary>
    protected Action<ErrorItemWrapper> RemoveItem() => wrapper =>
    {
	    _errors.Items.Remove(wrapper);
    };

    public Func<bool> ErrorChartVisibility { get; set; }
    /// <summary>
    /// A visibility function supplied by the caller takes precedence. Without one, the chart shows
    /// whenever there are errors.
    /// </summary>
    public bool ShowErrorChart => ErrorChartVisibility?.Invoke() ?? HasErrors;
    
    #endregion


#region IFacadeCommunication

    /// <summary>
    /// Close events meant for other bindables are ignored.
    /// </summary>
    private void OnCloseErrorChart(IFitDetailsBindable obj)
    {
        if (obj != this)
        {
            return;
        }
        
        ClosedErrorChartDialog = true;
    }

    /// <summary>
    /// Write-only. Any assigned value clears the flag, so the chart can be opened again.
    /// </summary>
    public bool ClosedErrorChartDialog
    {
        set => _errorChartOpened = false;
    }

    /// <summary>
    /// Runs only while the chart is open: it publishes the close event and then clears the flag.
    /// </summary>
    public void OnDeleted()
    {
	    if (_errorChartOpened)
	    {
            Aggregator.GetEvent<OnFacadeCloseReportErrorSet>().Publish(this);
            OnCloseErrorChart(this);
        }
    }
#endregion
}

public class ConstructionFitDetailsBindable(IFacade facade, Construction toyWithErrorSet)
	: FitDetailsBindable<Construction, ErrorItem>(facade, toyWithErrorSet)
{
	public override ErrorSet ErrorSet => _toy.LastErrorSet;

	public override bool IsToyValid => _toy.InvalidComputationReason is null;
}

public class VectorGroupFitDetailsBindable(IFacade facade, VectorGroupToy toyWithErrorSet)
	: FitDetailsBindable<VectorGroupToy, ErrorItem>(facade, toyWithErrorSet)
{
    public override ErrorSet ErrorSet => _toy.LastErrorSet;

	/// <summary>
	/// Vector groups are always treated as valid.
	/// </summary>
	public override bool IsToyValid => true;
}

public class ComparisonFitDetailsBindable(IFacade facade, ComparisonToy toyWithErrorSet)
	: FitDetailsBindable<ComparisonToy, ErrorItem>(facade, toyWithErrorSet)
{
    /// <summary>
    /// For comparisons, the error set comes from GetErrorSet rather than a stored last set.
    /// </summary>
    public override ErrorSet ErrorSet => _toy.GetErrorSet();
    
    public override bool IsToyValid => _toy.InvalidComputationReason is null;
}

/// <summary>
/// Keeps a reference to the alignment, typed as TAlignment, for subclasses that need the alignment
/// itself.
/// </summary>
public abstract class AlignmentFitDetailsBaseBindable<TAlignment, TErrorItem> :
	FitDetailsBindable<TAlignment, TErrorItem>
	where TAlignment : Alignment
	where TErrorItem : ErrorItem
{
	protected readonly TAlignment _alignment;

	public AlignmentFitDetailsBaseBindable(IFacade facade, TAlignment toyWithErrorSet)
		: base(facade, toyWithErrorSet)
	{
		_alignment = toyWithErrorSet;
	}

	public override bool IsToyValid => _toy.InvalidComputationReason is null;

    public override ErrorSet ErrorSet
    {
        get
        {
	        // An alignment with best-fit behaviour reports its best-fit results. Any other
	        // alignment reports its last error set.
	        if (_toy.Behavior is AlignmentBestFit alignmentBestFit)
	        {
		        return alignmentBestFit.BestFitResults;
	        }

	        return _toy.LastErrorSet;
        }
    }
}

public class AlignmentFitDetailsBindable(IFacade facade, Alignment toyWithErrorSet)
	: AlignmentFitDetailsBaseBindable<Alignment, ErrorItem>(facade, toyWithErrorSet);

public class AlignmentNetworkNominalFitDetailsBindable(IFacade facade, AlignmentNetwork toyWithErrorSet)
	: AlignmentFitDetailsBaseBindable<AlignmentNetwork, ErrorItem>(facade, toyWithErrorSet)
{
	public override bool IsToyValid => _toy.InvalidComputationReason is null;

    /// <summary>
    /// Overrides the base choice and always uses the nominal error set.
    /// </summary>
    public override ErrorSet ErrorSet => _toy.NominalErrorSet;
}


/// <summary>
/// Rows for a vector best fit get the alignment passed into their wrappers. Four statistics blocks
/// cover X, Y, Z and the magnitude.
/// </summary>
public class ErrorSetVecBestFitBindable(IFacade facade, Alignment toyWithErrorSet) : AlignmentFitDetailsBaseBindable<Alignment, ErrorItemVecBestFit>(facade, toyWithErrorSet)
{
	protected override Func<ErrorItemVecBestFit, int, ErrorItemWrapper> CreateNewErrorItemWrapper => 
		(errorItem, i) => new ErrorItemVecBestFitWrapper(Facade, _alignment, errorItem, i, IsOutsideTolerance, GetDeleteItem, RemoveItem());

	private StatisticsBindable _statisticsBindableX;

	private StatisticsBindable _statisticsBindableY;

	private StatisticsBindable _statisticsBindableZ;

	private StatisticsBindable _statisticsBindableMag;

	/// <summary>
	/// The statistics are read lazily from the behaviour and are null unless the alignment is a
	/// best fit. The tolerance test matches IsOutsideTolerance.
	/// </summary>
	[Refreshable]
	public StatisticsBindable StatisticsBindableX => 
		_statisticsBindableX ??= new StatisticsBindable(Facade, () => (_toy.Behavior as AlignmentBestFit)?.LastFitStatsX, val => MaxErrorTolerance?.IsOutsideTolerance(val) == true);

	[Refreshable]
	public StatisticsBindable StatisticsBindableY =>
		_statisticsBindableY ??= new StatisticsBindable(Facade, () => (_toy.Behavior as AlignmentBestFit)?.LastFitStatsY, val => MaxErrorTolerance?.IsOutsideTolerance(val) == true);

	[Refreshable]
	public StatisticsBindable StatisticsBindableZ =>
		_statisticsBindableZ ??= new StatisticsBindable(Facade, () => (_toy.Behavior as AlignmentBestFit)?.LastFitStatsZ, val => MaxErrorTolerance?.IsOutsideTolerance(val) == true);

	[Refreshable]
	public StatisticsBindable StatisticsBindableMag =>
		_statisticsBindableMag ??= new StatisticsBindable(Facade, () => (_toy.Behavior as AlignmentBestFit)?.LastFitStatsMag, val => MaxErrorTolerance?.IsOutsideTolerance(val) == true);
}

public class AlignmentNetworkErrorItemsWithItemsBindable(IFacade facade, AlignmentNetwork toyWithErrorSet)
	: AlignmentFitDetailsBaseBindable<AlignmentNetwork, ErrorItemWithItems>(facade, toyWithErrorSet)
{

	/// <summary>
	/// Deleting a row targets the first holder of each toy among the row's sub-items. Sources that
	/// are not a Toy are skipped.
	/// </summary>
	protected override Func<ErrorItemWithItems, int, ErrorItemWrapper> CreateNewErrorItemWrapper =>
		(errorItem, i) => new ErrorItemWithItemsWrapper(Facade, _toy, errorItem, i, IsOutsideTolerance, wrapper =>
		{
            var toys = ((ErrorItemWithItemsWrapper)wrapper).ErrorItem.ErrorList.Select(ei => ei.SourceEntity).OfType<Toy>();

	        return new DeleteCommand(Facade, toys.Select(t => t.GetFirstHolderOfMe()));
		}, RemoveItem());
}
