using System;

namespace UI.BusinessLogic.Mapping
{
    //use this when using Copy Constructor in View Models.
    [AttributeUsage(AttributeTargets.Constructor)]
    public class CopyConstructorAttribute : Attribute
    {
    }
}
