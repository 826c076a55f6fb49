/*
 * Exposes an opposed-points criteria tolerance length for the selected checks. Its value is read
 * from each check's opposed-points criteria, and an edit becomes a command against the currently
 * supplied checks.
 */
using System;
using System.Linq;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.GDT;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.BusinessLogic.Bindables.Components.GDT;

namespace UI.BusinessLogic.Bindables.Components;

public class GDTOpposedPointsCriteriaToleranceWrapper : NonDimensionRefreshableGDTBase
{
	public GDTOpposedPointsCriteriaToleranceWrapper(IFacade facade, Func<System.Collections.Generic.IList<GDTCheckToy>> getChecks) : base(facade, getChecks)
	{
		OpposedPointsCriteriaTolerance = this.CreateOpposedPointsCriteriaTolerance();
	}
	#region Opposed Points Criteria Tolerance section

	[Refreshable]
	public LengthValue OpposedPointsCriteriaTolerance { get; }

	private LengthValue CreateOpposedPointsCriteriaTolerance()
	{
		LengthValue opposedPointsCriteriaTolerance = new (() => this.Facade, () => PropertyStrings.Opposed_Points_Tolerance, DisplayPropertyTooltip.None);
		// Checks that do not implement the opposed-points interface contribute null values to the
		// projection.
		opposedPointsCriteriaTolerance.DataSource = () => this.GetDataSourceAndCheckDiffValues(this.CheckToys.Select(c => (c as IHaveGDTOpposedPointsCriteria)?.OpposedPointsCriteria), opposedPointsCriteriaTolerance);
		opposedPointsCriteriaTolerance.CommandWhenChanged = (val) =>
		{
			// Each edit builds its command over a freshly fetched list of checks.
			return new SetGDTOpposedPointsCriteriaToleranceCommand(this.Facade, this._getChecks.Invoke(), val);
		};
		opposedPointsCriteriaTolerance.EnabledCheck = () =>
		{
			// The enabled and visible tests are identical: at least one check, all implementing
			// the opposed-points interface. So whenever the field is shown it is also editable.
			return this.CheckToys.Any() && this.CheckToys.All(c => c is IHaveGDTOpposedPointsCriteria);
		};
		opposedPointsCriteriaTolerance.VisibilityCheck = () =>
		{
			return this.CheckToys.Any() && this.CheckToys.All(c => c is IHaveGDTOpposedPointsCriteria);
		};
		return opposedPointsCriteriaTolerance;
	}
	#endregion
}
