using System;

namespace UI.BusinessLogic.Mapping
{
    /// <summary>
    /// Annotate a field/property to set it where it should appear in the Dimension browser.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ContainerAttribute : Attribute, IEquatable<ContainerAttribute>
    {
        /// <summary>
        /// Annotate a field/property to set it where it should appear in the Dimension browser.
        /// </summary>
        /// <param name="self">The lowest Group
        /// that this class should belong to.</param>
        /// <param name="parent">The group that the <seealso cref="Self"/> group.
        /// should be drilled to (or underneath).</param>
        /// <param name="order">The order or priority that this field should
        /// go. Use integers, but it doesn't really
        /// matter since it's only being used to sort fields in relation to each other.
        /// Although, if it has a 'Group', this will be used to sort it within the Group.</param>
        /// <param name="preferedTemplate">This is to choose when you want something to DataTemplate to make</param>
        public ContainerAttribute(Group self, Group parent = Group.None, int order = 1000, string preferedTemplate = null, bool noExpander = false,
            int priority = 1000, bool isCollapsible = true, bool isDrillableContainer = true)
        {
            Self = self;
            Parent = parent;
            Order = order != 1000 ? order : priority;
            PreferedTemplate = preferedTemplate;
            NoExpander = noExpander || !isCollapsible;
            IsDrillableContainer = isDrillableContainer;
        }

        /// <summary>
        /// The lowest level group that the property/field should belong to.
        /// Must be a 'Self' group in the Group enum.
        /// </summary>
        public Group Self { get; set; }

        /// <summary>
        /// Which one of the Group's that the class should be nested in.
        /// It can only be things with the 'Parent' prefix.
        /// </summary>
        public Group Parent { get; set; }

        /// <summary>
        /// Sorts your fields. You're only sorting them within the group so
        /// don't worry about making this numbers 1 - whatever.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// Tell the MappingGeneratorView what DataTemplate it should use to format this panel.
        /// Currently filling this with the exact name of your template.
        /// </summary>
        public string PreferedTemplate { get; set; }

        /// <summary>
        /// Don't add the container as a thing that can be expanded. This is mainly done because the header is taking care of it.
        /// </summary>
        public bool NoExpander { get; set; }

        /// <summary>Whether the container can be drilled into.</summary>
        public bool IsDrillableContainer { get; set; }

        /// <inheritdoc />
        public bool Equals(ContainerAttribute second)
        {
            // This only overrides the typed Equals; Attribute's Equals(object) and GetHashCode are
            // not overridden here.
            if (second == null)
            {
                return false;
            }

            // All five settings must match for two attributes to be equal.
            return
                this.NoExpander == second.NoExpander &&
                this.Order == second.Order &&
                this.Parent == second.Parent &&
                this.PreferedTemplate == second.PreferedTemplate &&
                this.Self == second.Self;
        }
    }
}
