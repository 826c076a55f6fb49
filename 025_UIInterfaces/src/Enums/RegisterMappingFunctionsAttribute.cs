using System;

namespace UI.Interfaces.Enums
{
    /// <summary>
    /// Marks a view model property whose value takes part in the property mapping (its functions are registered with the map).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class RegisterMappingFunctionsAttribute : Attribute
    {
    }
}
