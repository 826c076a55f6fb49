/*
 * Creates deviation tolerance display properties, adding a lower value, use-lower and use-upper
 * flags and a symmetric value to the upper value from IToleranceDisplayFactory. The multi factory
 * lists single factories, and each single factory holds an ISetToleranceDeviationProvider.
 */
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;

namespace UI.Interfaces;

public interface IToleranceDeviationDisplayFactory : IToleranceDisplayFactory
{
    bool AllowLowTolerance { get; }
    IDoubleDisplayValue CreateLowerDisplayProperty();
    IBoolValue CreateUseLowerDisplayProperty();
    IBoolValue CreateUseUpperDisplayProperty();
    IDoubleDisplayValue CreateSymmetricValueDisplayProperty();
}

public interface IToleranceDeviationDisplayMultiFactory : IToleranceDisplayMultiFactory, IToleranceDeviationDisplayFactory
{
    List<IToleranceDeviationDisplaySingleFactory> Factories { get; }
}

public interface IToleranceDeviationDisplaySingleFactory : IToleranceDeviationDisplayFactory, IToleranceDisplaySingleFactory
{
    ISetToleranceDeviationProvider ToleranceProvider { get; }
}
