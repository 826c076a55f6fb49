namespace GARSALIA.Geometry.Interfaces
{
    /// <summary>
    /// The marked symbol is used through reflection or binding, so it is not unused. (code annotation only)
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }
}
