namespace GARSALIA.Core.Annotations
{
    /// <summary>
    /// The marked enumerable parameter is not enumerated by the method. (code annotation only)
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NoEnumerationAttribute : Attribute
    {
    }
}
