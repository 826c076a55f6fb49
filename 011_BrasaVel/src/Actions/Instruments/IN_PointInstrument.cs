/*
 * Steers an instrument toward a point. The point input is checked, converted to building
 * coordinates, and passed with the resolved instrument to a PointInstrumentCommand.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using System.ComponentModel;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Actions.Instruments;

[Category("Instruments")]
[ExposeToScripting(Description = "Points a steerable instrument (like a laser tracker) at a point.")]
public class IN_PointInstrument : ScriptingCommandWithFacade<PointInstrumentCommand>
{
    public IN_PointInstrument()
    { }

    public IN_PointInstrument(string instrument, IN_NVector point)
    {
        Instrument = instrument;
        Point = point;
    }

    [ToyInput("The steerable instrument to point.", typeof(Instrument))]
    public string? Instrument { get; set; }

    [VectorInput("The point to steer the instrument to.", mappedArgument: nameof(Point))]
    public IN_NVector? Point { get; set; }


    protected override PointInstrumentCommand? OnGetCommandFromThis()
    {
        // A missing point fails early with a Failure-level exception, before the instrument is
        // resolved.
        if (Point == null)
        {
            throw new ScriptCommandException("Invalid point.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
        }

        InputValidator.Parse(() => Instrument, out Instrument instrumentToolResolved);
        // The script vector is converted to building coordinates before it reaches the command.
        NVector3 point = ConvertToBuildingCoordinate(Point.GetVector());
        return new PointInstrumentCommand(CurrentFacade, instrumentToolResolved, point);
    }
}
