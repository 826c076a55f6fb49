namespace GARSALIA.Core.Annotations
{
    /// <summary>
    /// The marked method has no side effects; its result is all it gives. (code annotation only)
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PureAttribute : Attribute
    {
    }
}
