namespace GARSALIA.Core.Annotations
{
    /// <summary>
    /// The marked method raises PropertyChanged for the property whose name it is given. (code annotation only)
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}
