namespace UI.Interfaces.Data;

/// <summary>
///     An interface to facade.  Added in order to avoid circular reference in dll's.
/// </summary>
public interface IManipulateCommandsToProvideUserExperience
{
    bool AutomaticFeatureGroupingEnabled { get; }
}
