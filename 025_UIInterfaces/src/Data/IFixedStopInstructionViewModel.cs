/*
 * View model for a color bar stop whose position along the bar can be edited and whose tick
 * alignment is read-only.
 */
namespace UI.Interfaces.Data;

public interface IFixedStopInstructionViewModel
{
    double DecimalPercentOfBar { get; set; }
    TickMarkVerticalAlignment VerticalAlignment { get; }
}
