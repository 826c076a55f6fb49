/*
 * Creates tolerance display properties: an upper value, a double display factory, and the command
 * that applies a new IHighTolerance. A multi factory holds a list of single factories, each with
 * its own ISetToleranceProvider.
 */
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Tolerance;
using UI.Interfaces.UI;

namespace UI.Interfaces;

public interface IToleranceDisplayFactory : IHaveToleranceLabel, ICheckIfToleranceChanges
{
    IDoubleDisplayValue CreateUpperDisplayProperty();
    IDoubleDisplayTolFactory DoubleDisplayFactory { get; }
    ICommandBase CreateSetToleranceCommand(IHighTolerance newTolerance);
}

public interface IToleranceDisplayMultiFactory : IToleranceDisplayFactory
{
    List<IToleranceDisplaySingleFactory> Factories { get; }
}

public interface IToleranceDisplaySingleFactory : IToleranceDisplayFactory
{
    ISetToleranceProvider ToleranceProvider { get; }
}
