/*
 * Extends the fit summary for an alignment with optional fit details and a button for editing the
 * maximum tolerance.
 */
using System;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using UI.BusinessLogic.Bindables.Components;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables;

public class FitSummaryAlignmentBindable: FitSummaryBindable
{
	private readonly IFacade _facade;
	private readonly Alignment _alignment;

	/// <summary>
	/// Exposes the base class's fit details through the interface type. The constructor sets them,
	/// and they may be null.
	/// </summary>
	public new IFitDetailsBindable FitDetails => base.FitDetails;
	public bool HasFitDetails => FitDetails is not null;

	public FitSummaryAlignmentBindable(IFacade facade, Alignment alignment, IFitDetailsBindable fitDetails, Func<FitResults> getResults, Func<double, bool> isOutsideTolerance) 
		: base(facade, alignment, getResults, isOutsideTolerance)
	{
		_facade = facade;
		_alignment = alignment;
		base.FitDetails = fitDetails;
	}

	private EditLinearToleranceButtonViewModel _editTolerance;
	/// <summary>
	/// The button is created on first read and then reused.
	/// </summary>
	[Refreshable]
	public EditLinearToleranceButtonViewModel EditMaxTolerance => _editTolerance ??= new EditLinearToleranceButtonViewModel(_facade, _alignment);

}
