/*
 * An exported data holder for one constructor argument: its name, description, position, type,
 * required flag, default text and supplied value.
 */
using System;
using System.Composition;
using UI.Scripting.Interfaces;

namespace UI.Scripting.Wpf.Models;

[Export(typeof(IConstructorArgument))]
public class ConstructorArgument : IConstructorArgument
{
    public string ArgumentName {get; set;}
    public string ArgumentDescription { get; set; }
    public int ArgumentIndex { get; set; }
    /// <summary>
    /// It starts at -1 rather than 0, so an unassigned instance can be told apart from index 0.
    /// </summary>
    public int FilterArgIndex { get; set; } = -1;
    public Type ArgumentType { get; set; }
    public bool IsRequired { get; set; }
    public string DefaultValue { get; set; }
    public object ArgumentValue { get; set; }
}
