/*
 * Marks a property or field as visible to scripts. It stores the underlying field name, the name
 * scripts use, a description, and optional data that locates the instance.
 */
using System;

namespace UI.BusinessLogic.Scripting
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ExposeFieldToScriptingAttribute : Attribute
    {
        /// <summary>
        /// instanceVm defaults to an empty string and both types default to null.
        /// CadFeatureBehaviorSettingsViewModel supplies all three.
        /// </summary>
        public ExposeFieldToScriptingAttribute(string fieldName, string scriptFriendlyFieldName, string description, string instanceVm = "", Type instanceType = null, Type instanceToyVmType = null)
        {
            FieldName = fieldName;
            ScriptFriendlyName = scriptFriendlyFieldName;
            Description = description;
            InstanceVm = instanceVm;
            InstanceType = instanceType;
            InstanceToyVmType = instanceToyVmType;
        }

        public string FieldName { get; set; }
        public string ScriptFriendlyName { get; set; }
        public string Description { get; set; }
        public string InstanceVm { get; set; }
        public Type InstanceType { get; set; }
        public Type InstanceToyVmType { get; set; }
    }
}
