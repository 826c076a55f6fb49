using System;
using UI.Interfaces.Attributes;

namespace UI.BusinessLogic.Mapping
{
    /// <summary>
    /// Marks a property or field that can be drilled into under the given group.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class DrillableAttribute : RefreshableAttribute
    {
        /// <summary>
        /// With no group given, it falls back to Group.None.
        /// </summary>
        public DrillableAttribute(Group group = Group.None) => Group = group;

        /// <summary>
        /// The lowest level group that the property/field should belong to.
        /// Must be a 'Self' group in the Group enum.
        /// </summary>
        public Group Group { get; set; }
    }
    
}
