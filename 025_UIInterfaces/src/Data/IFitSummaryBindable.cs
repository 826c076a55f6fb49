/*
 * Fit summary values for binding: RMS, maximum absolute value and an editable count.
 */
namespace UI.Interfaces.Data;

public interface IFitSummaryBindable
{
    IDoubleDisplayValue Rms { get; }

    IDoubleDisplayValue MaxAbs { get; }

    IEditableDisplayProperty Count { get; }
}
