using System;

namespace UI.BusinessLogic.Scripting
{
    /// <summary>
    /// Use this attribute on any method that accepts an enumerable type.
    /// The accompanying service will automatically state the valid values
    /// in the autocomplete help class for the user.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class AutoCompleteAttribute : Attribute
    {
        public AutoCompleteAttribute()
        {
        }
    }
    
    /// <summary>
    /// Use this attribute on any method that accepts an enumerable type.
    /// The accompanying service will automatically state the valid values
    /// in the autocomplete help class for the user.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class AutoCompleteEnumAttribute : Attribute
    {
        public AutoCompleteEnumAttribute()
        {
        }
    }

    /// <summary>
    /// Marker only; it carries no data, and whatever reads it decides what filtering means.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class AutoCompleteFilteredAttribute : Attribute
    {
        public AutoCompleteFilteredAttribute()
        {
        }
    }
}
