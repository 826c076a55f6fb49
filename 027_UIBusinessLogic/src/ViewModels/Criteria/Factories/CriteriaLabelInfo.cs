using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Criteria.Factories;

/// <summary>
/// One labelled raw value of a criteria row; the value is null when there is none to show.
/// </summary>
public class CriteriaLabelInfo(CriteriaLabel label, double? nullableRawDisplayValue)
{
    public CriteriaLabel Label { get; } = label;

    public double? NullableRawDisplayValue { get; } = nullableRawDisplayValue;
}
