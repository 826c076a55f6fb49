/*
 * Bundles a fit summary with a displayed form value and its GD&T criterion type.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Data.Metrology;

public interface IFitAndForm
{
    IFitSummaryBindable FitSummaryBindable { get; }
    IDoubleDisplayValue FormDisplay { get; }
    CriteriaGDT FormType { get; }
}
