/*
 * Exposes a cross-section criteria tolerance length for the selected checks. Its value comes from
 * each check's cross-section criteria. An edit becomes a command against the checks, and
 * enablement and visibility follow the checks' capabilities.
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

public class GDTCrossSectionCriteriaToleranceWrapper : NonDimensionRefreshableGDTBase
{
	public GDTCrossSectionCriteriaToleranceWrapper(IFacade facade, Func<System.Collections.Generic.IList<GDTCheckToy>> getChecks) : base(facade, getChecks)
	{
		CrossSectionCriteriaTolerance = this.CreateCrossSectionCriteriaTolerance();
	}
	#region Cross Section Criteria Tolerance section

	[Refreshable]
	public LengthValue CrossSectionCriteriaTolerance { get; }

	private LengthValue CreateCrossSectionCriteriaTolerance()
	{
		LengthValue crossSectionCriteriaTolerance = new (() => this.Facade, () => PropertyStrings.Cross_Section_Tolerance, DisplayPropertyTooltip.None);
		// Checks that lack cross-section criteria contribute null to the projected sequence. The
		// value object itself is passed alongside the values.
		crossSectionCriteriaTolerance.DataSource = () => this.GetDataSourceAndCheckDiffValues(this.CheckToys.Select(c => (c as IHaveGDTCrossSectionCriteria)?.CrossSectionCriteria), crossSectionCriteriaTolerance);
		crossSectionCriteriaTolerance.CommandWhenChanged = (val) =>
		{
			// The checks are fetched fresh from the supplier when the command is built, not taken
			// from an earlier snapshot.
			return new SetGDTCrossSectionCriteriaToleranceCommand(this.Facade, this._getChecks.Invoke(), val);
		};
		crossSectionCriteriaTolerance.EnabledCheck = () =>
		{
			// The field is enabled only when there is at least one check and every check accepts
			// cross-section criteria under the evaluation method in the current GDT profile. So it
			// can be visible but disabled.
			return this.CheckToys.Any() && this.CheckToys.All(c => c.IsCrossSectionCriteriaValidForEvaluationMethod(this.Facade.Settings.GDTProfile.GDTEvaluationMethod));
		};
		crossSectionCriteriaTolerance.VisibilityCheck = () =>
		{
			return this.CheckToys.Any() && this.CheckToys.All(c => c is IHaveGDTCrossSectionCriteria);
		};
		return crossSectionCriteriaTolerance;
	}
	#endregion
}
