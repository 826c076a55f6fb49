namespace GARSALIA.Core.Annotations
{
    /// <summary>
    /// The marked value (parameter, return value, property or field) may be null. (code annotation only)
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
