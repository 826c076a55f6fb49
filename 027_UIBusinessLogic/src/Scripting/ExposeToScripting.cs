using System;

namespace UI.BusinessLogic.Scripting
{
    /// <summary>
    /// Inherited is true, so subclasses and implementers of a marked interface are exposed as well.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false, Inherited = true)]
    public class ExposeToScripting: Attribute
    {
        /// <summary>
        /// Exposes this class to a script parser, provides some additional information about this
        /// for future use.
        /// </summary>
        /// <param name="description"></param>
        /// <param name="hideFromUI"></param>
        public ExposeToScripting(string? description = null, bool hideFromUI = false)
        {
            Description = description;
            HideFromUI = hideFromUI;
        }

        public string Description { get; set; }
        public bool HideFromUI { get; set; }
    }
}
