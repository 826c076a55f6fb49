using System;

namespace UI.Scripting.Annotations {
    /// <summary>
    /// Metadata only; marks the method that raises PropertyChanged for the property named by its
    /// argument.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}
