/*
 * Creates the tolerance class selector for nominally defined tolerances and exposes its settings
 * and tolerance table. ToleranceIsNominallyDefined is a nullable bool with three states, and
 * ToleranceTable is marked CanBeNull. The multi factory wraps a list of adapters and the single
 * factory wraps one.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Core.Tolerance;
using UI.Interfaces.Data;

namespace UI.Interfaces;

public interface INominallyDefinedToleranceDisplayPropsFactory : ICheckIfToleranceChanges
{
    bool? ToleranceIsNominallyDefined {get; }
    ISelectableValue<string> CreateToleranceClassDisplayProperty(IFacade facade);
    [CanBeNull]
    IToleranceTable ToleranceTable { get; }
    ISelectableValueSettings<string> ToleranceClassDisplaySettings { get; }
}

public interface INominallyDefinedToleranceDisplayPropsMultiFactory : INominallyDefinedToleranceDisplayPropsFactory
{
    List<IToyWithToleranceSettingsAdapter> ToysWithTolerance{ get; }
}

public interface INominallyDefinedToleranceDisplayPropsSingleFactory : INominallyDefinedToleranceDisplayPropsFactory
{
    IToyWithToleranceSettingsAdapter ToyWithTolerance{ get; }
}
