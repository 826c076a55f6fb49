/*
 * One stop on a color bar, with its position as a decimal fraction of the bar, a tick mark and an
 * optional working color stop.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core;
using GARSALIA.Core.Annotations;

public interface IColorBarStopInstruction
{
    double DecimalPercentOfBar { get; }
    TickMark TickMark { get; }
    [CanBeNull] WorkingColorStop WorkingColorStop { get; }
    /// <summary>
    /// The position has no setter, so placing the stop elsewhere goes through this method, which
    /// returns an instruction.
    /// </summary>
    IColorBarStopInstruction CloneWithNewDecimalPercentOfBar(double newDecimalPercentOfBar);
}
