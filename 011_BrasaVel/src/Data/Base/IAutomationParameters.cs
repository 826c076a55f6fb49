/*
 * Describes the data carried for one automated command: its string and type, input attributes and
 * their names, returned and native values, and output attributes keyed by name.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core.Annotations;
using UI.BusinessLogic.ViewModels;

namespace BrasaVel.Data.Base
{
    public interface IAutomationParameters
    {
        string CommandString { get; set; }
        Type CommandType { get; set; }
        Dictionary<string, string> ReturnedValues { get; set; }
        List<InputAttribute> AttributesList { get; set; }
        List<string> AttributesNames { get; set; }
        Dictionary<string, object> NativeValues { get; set; }
        Dictionary<string, OutputAttribute> OutputNames { get; set; }
    }
}
