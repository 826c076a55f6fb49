namespace UI.BusinessLogic.Scripting;

/// <summary>
/// The kind of scripting member the deprecation applies to. The severity names given on commands
/// (Soft, Warning, HardDeprecated) and on properties (PropertyHard) keep the kind of their member.
/// </summary>
public enum DeprecationType
{
    Command,
    Method,
    Property,
    Constructor,
    PropertyGetter,
    ExposureToScripting = Command,
    Soft = Command,
    Warning = Command,
    HardDeprecated = Command,
    PropertySetter = Property,
    PropertyHard = Property,
    variableOrMethod = Property,
    parametersAreOutOfOrder = Constructor,
    ParameterSource = Constructor,
    /// <summary>A constructor that is no longer offered: the constructor service's name for Constructor.</summary>
    DoNotUse = Constructor
}
