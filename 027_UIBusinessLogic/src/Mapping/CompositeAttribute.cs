using System;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Attributes;

namespace UI.BusinessLogic.Mapping
{
    /// <summary>
    /// Annotate a field/property to set it where it should appear in the Dimension browser.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public class CompositeAttribute : RefreshableAttribute
    {
        /// <summary>
        /// Annotate a field/property to set it where it should appear in the Dimension browser.
        /// </summary>
        /// <param name="group">The highest Group
        /// that this class should belong to.
        /// </param>
        /// <param name="overriddenTemplate">
        /// This is to choose when you want something to DataTemplate to make
        /// </param>
        /// <param name="order">The order or priority that this field should
        /// go. Use integers, but it doesn't really
        /// matter since it's only being used to sort fields in relation to each other.
        /// Although, if it has a 'Group', this will be used to sort it within the Group.
        /// </param>
        public CompositeAttribute(CompositeGroup group = CompositeGroup.None, string overriddenTemplate = null, int order = 1000, bool intersectable=true,
            int sortIndex = 1000, int relativeOrder = 1000, string template = null, bool isTransient = false, bool liveUpdate = false,
            bool major = false, bool addSeparatorOnTop = false)
        {
            Group = group;
            order = order != 1000 ? order : sortIndex != 1000 ? sortIndex : relativeOrder;
            overriddenTemplate ??= template;
            IsTransient = isTransient;
            LiveUpdate = liveUpdate;
            Major = major;
            AddSeparatorOnTop = addSeparatorOnTop;
            // When no template is given, the template is read from the TemplateAttribute key on
            // the group's enum member. It may stay null if that member has none.
            Template = overriddenTemplate ?? Helpers.EnumHelper.GetAttribute<TemplateAttribute, CompositeGroup>(group)?.Key;
            Order = order;
            Intersectable = intersectable;
        }

        /// <summary>
        /// The lowest level group that the property/field should belong to.
        /// Must be a 'Innermost' group in the CompositeGroup enum.
        /// </summary>
        public CompositeGroup Group { get; set; }
        
        /// <summary>
        /// Tell the MappingGeneratorView what DataTemplate it should use to format this panel.
        /// This has a key that links to a DataTemplate for you
        /// </summary>
        private string _template = null;

        public string Template
        {
            // If the template is null, the group's template key is looked up again on every read,
            // so changing Group later also changes the template.
            get => _template!=null? _template : Helpers.EnumHelper.GetAttribute<TemplateAttribute, CompositeGroup>(Group)?.Key;

            set => _template = value;
        }
        
        /// <summary>
        /// Sorts your fields. You're only sorting them within the group so don't worry about making this numbers 1 - whatever.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Intersection things are based off the classname to identify them.
        /// So you don't evaluate every individual class appart, but only the minimum number.
        /// 
        /// This bool is for determining if the object isnt involved in the overall intersection and should be evaluated on its own to see what free & overconstrained stuff is.
        /// </summary>
        public bool Intersectable { get; set; }

        /// <summary>Whether the composite is rebuilt each time instead of kept.</summary>
        public bool IsTransient { get; set; }

        /// <summary>Whether edits apply while typing.</summary>
        public bool LiveUpdate { get; set; }

        /// <summary>Whether this is the main composite of its group.</summary>
        public bool Major { get; set; }

        /// <summary>Whether a separator is drawn above the composite.</summary>
        public bool AddSeparatorOnTop { get; set; }
    }

}
