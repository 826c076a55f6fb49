using System;

namespace UI.BusinessLogic.Scripting
{

    /// <summary>
    /// When this attribute is applied to a method, it causes the scripting system to include the method in the list of
    /// supported commands, so the script can call the supported method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class ScriptableMethodAttribute: Attribute
    {
        /// <summary>
        /// Exposes this method to a script parser, provides some additional information about this
        /// for future use.
        /// </summary>
        /// <param name="description"></param>
        public ScriptableMethodAttribute(string description, bool hideFromUi = false)
        {
            Description = description;
            HideFromUI = hideFromUi;
        }

        public string Description { get; set; }
        /// <summary>
        /// Null means no explicit order was given.
        /// </summary>
        public int? Order { get; set; } = null;
        public bool HideFromUI { get; set; }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public class RunAttribute : Attribute
    {
        public RunAttribute(string description = null)
        {
            Description = description;
        }

        public string Description { get; set; }
    }
}
