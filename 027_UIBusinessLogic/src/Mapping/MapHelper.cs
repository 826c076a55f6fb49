/*
 * Builds a ContainerMap that lays out one or more objects for display by reading Container,
 * Property and Drillable attributes from their properties through reflection. CreateMap gathers
 * class-level Composite attributes from every item, fills the map through FillMap, then calls
 * Cleanup with the item count. For each item, FillMap places containers first, then ordinary
 * properties, then recurses into non-null drillable values with drilling set. One map is passed by
 * reference through every recursion level, so all levels add to the same result.
 */
using System.Reflection;
using UI.BusinessLogic.Helpers;

namespace UI.BusinessLogic.Mapping;

public static class MapHelper
{        
    public static ContainerMap CreateMap<T>(IList<T> dataItems) where T : class
    {
        // In FillMap these class-level composites take precedence over an item's own composite
        // attributes when a property's composite group is matched.
        var parentCompositeAttrs = dataItems.SelectMany(i => i.GetType().GetCustomAttributes<CompositeAttribute>())
                            .ToList();
       
        var map = new ContainerMap();
        // Filtering of non-intersectable properties applies only with two or more items; an empty
        // or single-item list keeps them.
        FillMap(dataItems, ref map, dataItems.Count > 1, parentCompositeAttrs);
        map.Cleanup(dataItems.Count);
        return map;
    }
        
    private static void FillMap<T>(
        IList<T> items, 
        ref ContainerMap map, 
        bool removeNonintersectable,
        List<CompositeAttribute>? parentCompositeAttrs = null,
        bool drilling = false
    ) where T : class
    {
        foreach (var item in items)
        {
            var typeCompositeAttrs = item.GetType().GetCustomAttributes<CompositeAttribute>().ToList();
            // Each property is tagged with its first Container, Property or Drillable attribute,
            // and properties with none are ignored. Grouping by that attribute's type lets each
            // kind be handled in turn below.
            var groupedProperties = ReflectionHelper
                .GetProperties(item)
                .Select(p => new
                {
                    p,
                    attr = p.GetCustomAttributes().FirstOrDefault(a =>
                        a is ContainerAttribute || a is PropertyAttribute || a is DrillableAttribute
                    )
                })
                .Where(a => a.attr != null)
                .Select(a => new { a, attrType = a.attr!.GetType() })
                .GroupBy(g => g.attrType, g => new { g.a.p, g.a.attr })
                .Select(groupedProps => new
                {
                    Key = groupedProps.Key,
                    Properties = groupedProps.ToDictionary(g => g.p, g => g.attr)
                })
                .ToList();

            var containerProps = groupedProperties.FirstOrDefault(p => p.Key == typeof(ContainerAttribute));
            if (containerProps != null)
            {
                
                var containersWithoutProperties =
                    containerProps.Properties.OrderBy(p => (p.Value as ContainerAttribute)!.Order).ToList();

                // AddContainer can return false, so passes over the remaining containers repeat in
                // Order until a pass adds none. A container refused early can then succeed once
                // others exist; any still refused are left unadded.
                int _previous;
                do
                {
                    _previous = containersWithoutProperties.Count;
                    foreach (var containerProp in containersWithoutProperties.ToList())
                    {
                        if (map.AddContainer(item, containerProp.Key, containerProp.Value as ContainerAttribute))
                        {
                            containersWithoutProperties.Remove(containerProp);
                        }
                    }
                } while (_previous != containersWithoutProperties.Count);
                
            }
            
            var properties = groupedProperties.FirstOrDefault(p => p.Key == typeof(PropertyAttribute));
            if (properties != null)
            {
                // A composite group is looked up in the parent list first, and in the item's own
                // type attributes when that list is null or has no match. Hidden properties are
                // dropped, and so are HideWhenDrillDiscovered ones while drilling. Sorting uses
                // each property's own Order, before any composite override below.
                var processedProps = properties.Properties
                    .Select(p => new { p, attr = p.Value as PropertyAttribute })
                    .Select(a => new { a, hasComposite = (a.attr!.Composite != CompositeGroup.None) })
                    .Select(a => new { val = a, matchedCompositeAttr = parentCompositeAttrs?.FirstOrDefault(c => c.Group == a.a.attr!.Composite) ?? typeCompositeAttrs.FirstOrDefault(i => i.Group == a.a.attr!.Composite) })
                    .Where(a => !removeNonintersectable || a.val.a.attr!.Intersectable)
                    .Where(a => !a.val.a.attr!.Hide && !(a.val.a.attr.HideWhenDrillDiscovered && drilling))
                    .OrderBy(a => a.val.a.attr!.Order)
                    .Select(a => new { prop = a.val.a.p.Key, attr = a.val.a.attr!, hasCompositeTemplate = a.val.hasComposite, compositeDetails = a.matchedCompositeAttr });
                foreach (var prop in processedProps)
                {
                    // DisplayProperty-typed properties whose value is null are skipped.
                    if(prop.prop.PropertyType == typeof(DisplayProperties.DisplayProperty) && prop.prop.GetValue(item) == null) continue;

                    var templateToDraw = prop.compositeDetails;
                    // A property that names a composite group with no matching attribute gets a
                    // template-less composite built from its own group, order and
                    // intersectability, so the override below leaves those values as they were.
                    if (prop.hasCompositeTemplate && string.IsNullOrWhiteSpace(templateToDraw?.Template) && templateToDraw == null)
                        templateToDraw = new CompositeAttribute(prop.attr.Composite, null, prop.attr.Order, prop.attr.Intersectable);

                    if (templateToDraw != null)
                    {
                        // Override the prop order and intersectability with the composite order and intersectability
                        prop.attr.Order = templateToDraw.Order;
                        prop.attr.Intersectable = templateToDraw.Intersectable;
                    }

                    // Checked again because the composite's Intersectable may differ: a property
                    // marked intersectable inside a non-intersectable composite is dropped when
                    // several items are mapped.
                    if (!removeNonintersectable || prop.attr.Intersectable)
                        map.AddProperty(item, prop.prop, prop.attr, templateToDraw?.Template);
                }
            }
            
            var drillables = groupedProperties.FirstOrDefault(p => p.Key == typeof(DrillableAttribute));
            if (drillables != null)
            {
                foreach (var prop in drillables.Properties
                             .Select(p => new { p, value = p.Key.GetValue(item) })
                             .Select(a => new { a, compAttrs = a.p.Key.GetCustomAttributes(typeof(CompositeAttribute), false).OfType<CompositeAttribute>().ToList() })
                             .Where(a => a.a.value != null)
                             .Select(a => new { prop = a.a.p.Key, attr = a.a.p.Value as DrillableAttribute, value = a.a.value, compAttrs = a.compAttrs }))
                {
                    
                    // This call and CurrentDefaultContainerComplete are paired around the
                    // recursion, so drilled content goes into the grouped container.
                    if(prop.attr!.Group != Group.None)
                        map.SetCurrentDefaultContainerWithGroup(prop.attr.Group);
                    
                    // Composites are taken from the drillable property, else the item's type, else
                    // the parent list, which may be null.
                    var compAttrs = prop.compAttrs;
                    if (!compAttrs.Any())
                        compAttrs = typeCompositeAttrs;
                    if (!compAttrs.Any())
                        compAttrs = parentCompositeAttrs;
                    
                    // The drilled value is mapped as a single item, with drilling set and the same
                    // intersectability filter.
                    FillMap(new List<object>{prop.value!}, ref map, removeNonintersectable, compAttrs, true);

                    if (prop.attr.Group != Group.None)
                        map.CurrentDefaultContainerComplete();

                }
            }
        }
    }
}
