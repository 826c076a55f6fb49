/*
 * Describes one constructor argument by name, description, index, type, whether it is required,
 * string default and current value, plus a separate filter argument index.
 */
using System;

namespace UI.Scripting.Interfaces
{           
    public interface IConstructorArgument
    {
        string ArgumentName { get; set; }
        string ArgumentDescription { get; set; }
        int ArgumentIndex { get; set; }
        Type ArgumentType { get; set; }
        bool IsRequired { get; set; }
        string DefaultValue { get; set; }
        Object ArgumentValue { get; set; }

        int FilterArgIndex { get; set; }
    }
}
