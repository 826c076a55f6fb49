namespace GARSALIA.Core.Annotations
{
    /// <summary>
    /// The marked parameter is supplied by the dependency-injection container. (code annotation only)
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class InjectedAttribute : Attribute
    {
    }
}
