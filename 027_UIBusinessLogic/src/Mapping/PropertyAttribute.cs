using System;
using System.ComponentModel;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Attributes;

namespace UI.BusinessLogic.Mapping
{
    /// <summary>
    /// Attribute for Use on properties that have to do with Feature Properties only on Dimensions Dialog
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class PropertyAttribute : RefreshableAttribute
    {
        /// <param name="group">The lowest level group that the property/field should belong to.</param>
        /// <param name="intersectable">Should creat intersection for left and right part of property</param>
        /// <param name="order">The order or priority that this field should
        /// go. Use integers, but it doesn't really matter since it's only being used to sort fields in relation to each other.
        /// Although, if it has a 'Group', this will be used to sort it within the Group.</param>
        /// <param name="template">Tell the MappingGeneratorView what DataTemplate it should use to format this panel.
        /// This has a key that links to a DataTemplate for you</param>
        public PropertyAttribute(
                                 Group group = Group.None, 
                                 bool intersectable = true, 
                                 int order = 1000, 
                                 [Localizable(false)]string template = null,
                                 CompositeGroup compositeGroup = CompositeGroup.None,
                                 bool hide = false,
                                 bool hideWhenDrillDiscovered = false,
                                 int sortIndex = 1000, int sortOrder = 1000, int priority = 1000, int orderedGroup = 1000, int computeOrder = 1000,
                                 string preferedTemplate = null, string preferredTemplate = null, string templateName = null,
                                 string styleKey = null, string preferredView = null, string labelResource = null,
                                 CompositeGroup composite = CompositeGroup.None, CompositeGroup compositeAssignment = CompositeGroup.None,
                                 bool intersect = true, bool editable = true, bool mapEditable = true, bool isReadOnly = false,
                                 bool canLoad = false, bool canShow = true, bool canSetMultiple = false, bool aggregateResult = true,
                                 bool shouldNotify = false, bool isWaterfallProperty = false, int tabOrder = 1000, int colMinWidth = 0)
        {
            // The other names are aliases the callers use for order, template, composite and intersectable.
            order = new[] { order, sortIndex, sortOrder, priority, orderedGroup, computeOrder }.FirstOrDefault(o => o != 1000, 1000);
            template ??= preferedTemplate ?? preferredTemplate ?? templateName ?? styleKey ?? preferredView ?? labelResource;
            compositeGroup = compositeGroup != CompositeGroup.None ? compositeGroup : composite != CompositeGroup.None ? composite : compositeAssignment;
            intersectable &= intersect;
            Editable = editable && mapEditable && !isReadOnly;
            CanLoad = canLoad;
            CanShow = canShow;
            CanSetMultiple = canSetMultiple;
            AggregateResult = aggregateResult;
            ShouldNotify = shouldNotify;
            IsWaterfallProperty = isWaterfallProperty;
            TabOrder = tabOrder;
            ColMinWidth = colMinWidth;
            // The defaults place the property in no group or composite, let it take part in
            // intersection, and give it a middle sort order of 1000 so explicit orders can come
            // before or after it.
            Order = order;
            Intersectable = intersectable;
            PreferedTemplate = template;
            Group = @group;
            Hide = hide;
            HideWhenDrillDiscovered = hideWhenDrillDiscovered;
            Composite = compositeGroup;


        }

        /// <summary>
        /// The lowest level group that the property/field should belong to.
        /// Must be a 'Self' group in the Group enum.
        /// </summary>
        public Group Group { get; set; }
        
        /// <summary>
        /// The composite group this property is placed in. None by default.
        /// </summary>
        public CompositeGroup Composite { get; set; }

        /// <summary>
        /// Sorts your fields. You're only sorting them within the group so
        /// don't worry about making this numbers 1 - whatever.
        /// </summary>
        public int Order { get; set; }
 
        /// <summary>
        /// Intersection things are based off no. of different property that are being selected. 
        /// 
        /// This bool is for determining if the object isnt involved in the overall intersection and should be evaluated on its own to see what free & overconstrained stuff is.
        /// </summary>
        public bool Intersectable { get; set; }

        /// <summary>
        /// This is if you want something to have a specific DataTemplate.
        /// </summary>
        public string PreferedTemplate { get; set; }
        
        /// <summary>
        /// Checkmarks to hide title, unit, and category.
        /// </summary>
        public bool Hide { get; set; }
        
        /// <summary>
        /// Hides this property when at least 1 feature is discovered.
        /// </summary>
        public bool HideWhenDrillDiscovered { get; set; }

        /// <summary>Whether the property panel may edit the value.</summary>
        public bool Editable { get; set; }

        /// <summary>Whether the value is loaded from a stored template.</summary>
        public bool CanLoad { get; set; }

        /// <summary>Whether the property is shown.</summary>
        public bool CanShow { get; set; }

        /// <summary>Whether a value may be set on several selected items at once.</summary>
        public bool CanSetMultiple { get; set; }

        /// <summary>Whether the value of several selected items is aggregated into one.</summary>
        public bool AggregateResult { get; set; }

        /// <summary>Whether a change raises a notification.</summary>
        public bool ShouldNotify { get; set; }

        /// <summary>Whether the value flows down to the dependent items.</summary>
        public bool IsWaterfallProperty { get; set; }

        /// <summary>Keyboard tab order.</summary>
        public int TabOrder { get; set; }

        /// <summary>Minimal width of the value column.</summary>
        public int ColMinWidth { get; set; }

        /// <summary>Whether the property is browsable in the panel.</summary>
        public bool IsBrowsable { get; set; } = true;

        /// <summary>Whether the property can be picked in a selection.</summary>
        public bool AvailableForSelection { get; set; }

        /// <summary>Event types published when the property's value changes.</summary>
        public Type[] GenerateEvents { get; set; }
    }

}
