namespace UI.BusinessLogic.Scripting;

/// <summary>
/// The kind of scripting member the deprecation applies to.
/// </summary>
public enum DeprecationType
{
    Command,
    Method,
    Property,
    Constructor
}
