namespace GARSALIA.Core
{
    /// <summary>
    /// The marked value (parameter, return value, property or field) is never null (code annotation only).
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}
