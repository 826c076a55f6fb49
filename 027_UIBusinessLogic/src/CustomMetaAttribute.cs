using System;

namespace UI.BusinessLogic
{
    /// <summary>
    /// Using the MEF injection framework, we need a custom attribute to attach to assemblies, and pick up these assemblies to load into the
    /// runtime, such as types and interfaces and such.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class CustomMetaAttribute : Attribute
    {
        public readonly string metaData;
        /// <summary>
        /// The parameterless form stores an empty string rather than null.
        /// </summary>
        public CustomMetaAttribute() : this(string.Empty)
        { }
        public CustomMetaAttribute(string attr)
        {
            // Whatever value is passed is stored unchanged, including null.
            this.metaData = attr;
        }
    }
}
