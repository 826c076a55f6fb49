/*
 * Builds a WPF Grid of stacked, auto-height rows from a PropertyMapViewModel's map. Properties and
 * nested containers are merged by their order value and placed one per row. Each container becomes
 * an Expander whose own grid is filled by recursion, or its contents are laid out inline.
 * Properties that share a composite group template are combined into one ContentPresenter bound to
 * an ExpandoObject, which DataContextChangedEvent keeps current. InitializePanel stores the
 * dispatcher that later property-change handlers use, so it has to run before CreateMapLayer's
 * presenters receive change events.
 */
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using GARSALIA.Core;
using GARSALIA.Logging;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using UI.Navigation.ViewModels.Tree;
using UI.WpfCore;

namespace UI.Navigation.Wpf.Helpers
{
    public class WpfContainerMapRenderer
    {
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("WpfContainerMapRenderer");
        /// <summary>
        /// Indent depth for the debug log lines. It is incremented around each recursive layer and
        /// reset to zero for every new panel.
        /// </summary>
        private static int _tab = 0;
        /// <summary>
        /// Set by InitializePanel and used by PresenterForProperty's change handler to post content
        /// updates to the UI thread.
        /// </summary>
        private static Dispatcher _dispatcher;

        /// <summary>
        /// Rebuilds the panel on the dispatcher thread and completes when that queued work has run.
        /// </summary>
        public static async Task InitializePanel(Dispatcher dispatcher, Grid propertyPanelContent, PropertyMapViewModel viewModel)
        {
            _dispatcher = dispatcher;
            await _dispatcher.BeginInvoke(() =>
            {
                // The grid is detached from its parent while it is cleared and refilled. The
                // finally block reattaches it at the same index, including after the early return
                // for an empty view model and after an exception.
                propertyPanelContent.RemoveFromParent(out var parent, out int? index);
                try
                {
                    propertyPanelContent.Children.Clear();
                    propertyPanelContent.RowDefinitions.Clear();
                    if (!viewModel.HasItems) return;
                    var map = viewModel.Map;
                    if (map != null)
                    {
                        _tab = 0;
                        // Root level: the properties of the group-less root container plus the
                        // root containers. Roots is passed a second time so AddExpander can tell
                        // root containers from nested ones when choosing a style.
                        CreateMapLayer(ref propertyPanelContent, map.RootContainerWithNoGroup?.Properties, map.Roots, map.Roots);
                    }
                }
                finally
                {
                    propertyPanelContent.AddToParent(parent, index);
                }
            });
        }

        /// <summary>
        /// Merges properties (after composite grouping) and containers into one SortedList keyed by
        /// order, then appends one row per item in ascending key order. Within one key, properties
        /// and composites come first because they were inserted before the containers. For example,
        /// a property with order 2 and a container with order 1 give the container row first.
        /// </summary>
        public static void CreateMapLayer(ref Grid parent, IList<PropertyDisplay> properties, IEnumerable<ContainerDisplay> containers, List<ContainerDisplay> roots)
        {
            var objects = CreateDynamicBindables(properties);
            foreach (var item in containers)
            {
                if (objects.ContainsKey(item.Definition.Order))
                {
                    objects[item.Definition.Order].Add(item);
                }
                else
                {
                    objects.Add(item.Definition.Order, new List<object>() { item });
                }
            }

            bool first = true;
            foreach (var keys in objects)
            {
                logger.Debug(new string('\t', _tab) + $"Order: {keys.Key}");
                foreach (var item in keys.Value)
                {
                    // AddProperty places PropertyDisplay items and ready UIElements. Any other
                    // item is rendered only if it is a container whose ShouldRender is exactly
                    // true, and anything left over is only logged.
                    if (!AddProperty(ref parent, item) && item is ContainerDisplay container)
                    {
                        if (container.ShouldRender == true)
                        {
                            AddExpander(ref parent, container, first, roots);
                            first = false;
                        }
                        else
                        {
                            logger.Debug("Doing nothing with " + item.GetType().Name + ".");
                        }
                    }
                    else
                    {
                        logger.Debug("Doing nothing with " + item.GetType().Name + ".");
                    }
                }
            }
        }

        /// <summary>
        /// A container whose localization key contains "None", or that has NoExpander set, gets no
        /// expander. Its properties and children go straight into the parent grid, one indent level
        /// deeper.
        /// </summary>
        private static void AddExpander(ref Grid parent, ContainerDisplay container, bool padBottom, List<ContainerDisplay> roots)
        {
            Grid subGrid;
            var defaultStyle = Application.Current?.TryFindResource("NestedYellowLineExpander") as Style;
            logger.Debug(new string('\t', _tab) + $"Expander: {container.Definition.Self}");
            if (container.Definition.Self.GetLocalizationKey().Contains("None") || container.Definition.NoExpander)
            {
                _tab++;
                CreateMapLayer(ref parent, container.Properties, container.Children, roots);
                _tab--;
            }
            else
            {
                var expander = new Expander();
                expander.DataContext = container;

                string preferedStyle = container.PreferedStyle;
                // When PreferedStyle is null, a fixed key is looked up instead. Any lookup that
                // finds no Style leaves style null.
                var style = Application.Current?.TryFindResource(preferedStyle ?? "ain't none") as Style;
                if (style == null)
                {
                    // Without a found style, only non-root containers get the
                    // NestedYellowLineExpander style. Roots keep the default Expander look, and so
                    // does every container when roots is null, because the comparison is then
                    // false.
                    if (roots?.Contains(container) == false)
                    {
                        expander.Style = defaultStyle;
                    }
                }
                else
                {
                    expander.Style = style;
                }

                // The row index equals the current child count, and a matching Auto row is added
                // right after. Each child therefore gets its own row, as long as every child of
                // the grid is added through this same pattern.
                Grid.SetRow(expander, parent.Children.Count);
                parent.Children.Add(expander);
                parent.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });

                subGrid = new Grid();
                expander.Content = subGrid;
                _tab++;
                CreateMapLayer(ref subGrid, container.Properties, container.Children, roots);
                _tab--;
            }
        }

        /// <summary>
        /// Accepts either a PropertyDisplay, which is turned into a presenter, or a ready UIElement
        /// such as a composite presenter. It returns false and adds no row for other objects or
        /// when no template was found.
        /// </summary>
        private static bool AddProperty(ref Grid subGrid, object value)
        {
            var prop = value as PropertyDisplay;
            var item = value as UIElement;
            if (prop != null || item != null)
            {
                if (prop != null)
                    item = PresenterForProperty(prop);
                if (item == null) return false;

                logger.Debug(new string('\t', _tab) + $"Property: '{prop?.Property.Name ?? (item as ContentPresenter)?.DataContext}'");
                Grid.SetRow(item, subGrid.Children.Count);
                subGrid.Children.Add(item);

                subGrid.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                return true;
            }
            return false;
        }

        /// <summary>
        /// One composite group: its template key, the order taken from its first property, and the
        /// grouped properties.
        /// </summary>
        internal class PropertyDetails
        {
            public string Template { get; set; }
            public int Order { get; set; }
            public IGrouping<string, PropertyDisplay> Properties { get; set; }
        }

        /// <summary>
        /// Returns an empty list for null input. The properties are copied because
        /// AddCompositeProperties removes grouped members from the copy, leaving the caller's list
        /// untouched. Whatever remains is then added under its Attribute.Order.
        /// </summary>
        private static SortedList<int, List<object>> CreateDynamicBindables(IList<PropertyDisplay> properties)
        {
            if (properties == null)
            {
                return new SortedList<int, List<object>>();
            }

            var allProps = properties.ToList();
            var objects = new SortedList<int, List<object>>();

            // Deferred query that runs when AddCompositeProperties iterates it. GroupBy reads all
            // of allProps on that first step, so the removals made during the loop do not disturb
            // the grouping. Example: A (order 1, template T), B (order 3, template T), C (order 2,
            // none) give one composite at key 1 and C at key 2. A missing order defaults to 0.
            var groupedProps = allProps
                .Where(p => !String.IsNullOrWhiteSpace(p.CompositeGroupTemplate))
                .GroupBy(p => p.CompositeGroupTemplate)
                .Select(propGroups => new { propGroups, first = propGroups.FirstOrDefault()?.CompositeGroupTemplate })
                .Where(a => a.first != null && a.propGroups.All(pg => pg.CompositeGroupTemplate == a.first))
                .Select(a => new { a, order = a.propGroups.FirstOrDefault()?.Attribute.Order })
                .Select(a => new PropertyDetails
                {
                    Template = a.a.propGroups.Key,
                    Properties = a.a.propGroups,
                    Order = a.order.GetValueOrDefault()
                });

            AddCompositeProperties(groupedProps, allProps, objects);

            foreach (var prop in allProps)
            {
                if (objects.ContainsKey(prop.Attribute.Order))
                {
                    objects[prop.Attribute.Order].Add(prop);
                }
                else
                {
                    objects.Add(prop.Attribute.Order, new List<object>() { prop });
                }
            }

            return objects;
        }

        /// <summary>
        /// Each group becomes one ContentPresenter whose content is an ExpandoObject mapping
        /// property names to their PreparedDataContext. Its members are removed from allProps
        /// before the template lookup, so a group whose template is missing is skipped entirely and
        /// its properties are not rendered individually either.
        /// </summary>
        private static void AddCompositeProperties(IEnumerable<PropertyDetails> groupProps, List<PropertyDisplay> allProps, SortedList<int, List<object>> objects)
        {
            foreach (var compositeProp in groupProps)
            {
                IDictionary<string, object> expando = new ExpandoObject();
                var firstProp = compositeProp.Properties.First();

                var preferedTemapte = firstProp.CompositeGroupTemplate ?? firstProp.Attribute.PreferedTemplate;

                // Replaces the expando entry on the thread that raised the event, without going
                // through the dispatcher.
                EventHandler dataContextChanged = (sender, a) =>
                {
                    if (sender is PropertyDisplay changedProp)
                    {
                        expando[changedProp.Property.Name] = changedProp.PreparedDataContext;
                    }
                };

                foreach (var prop in compositeProp.Properties)
                {
                    allProps.Remove(prop);
                    expando[prop.Property.Name] = prop.PreparedDataContext;

                    prop.DataContextChangedEvent += dataContextChanged;
                }

                var container = new ContentPresenter();
                // The handler is declared as null first so the lambda can unsubscribe itself.
                // After an unload the group's change handlers are removed and are not attached
                // again if the presenter is loaded again.
                RoutedEventHandler unloaded = null;
                unloaded = (sender, a) =>
                {
                    foreach (var prop in compositeProp.Properties)
                    {
                        prop.DataContextChangedEvent -= dataContextChanged;
                    }

                    if (sender is ContentPresenter container1)
                    {
                        container1.Unloaded -= unloaded;
                    }
                };
                container.Unloaded += unloaded;

                DataTemplate dataTemplate = new DataTemplate();
                // Under unit tests an empty DataTemplate is used and no resource lookup happens.
                if (!Globals.InUnitTest)
                {
                    dataTemplate = System.Windows.Application.Current.TryFindResource(
                    preferedTemapte) as DataTemplate;
                    if (dataTemplate == null)
                    {
                        logger.Error("No template found for " + firstProp.Property.Name + " with prefered template " + preferedTemapte);
                        continue;
                    }
                }

                container.Content = expando;
                container.ContentTemplate = dataTemplate;
                // Composites are inserted before the loose properties, so at an equal order the
                // composite row comes first.
                if (objects.ContainsKey(compositeProp.Order))
                {
                    objects[compositeProp.Order].Add(container);
                }
                else
                {
                    objects.Add(compositeProp.Order, new List<object>() { container });
                }
            }
        }

        /// <summary>
        /// The template key is PreferedTemplate if set. Otherwise it is built from the type name
        /// with any generic arity suffix stripped: List`1 gives "InstanceListPropertyTemplate" and
        /// Int32 gives "InstanceInt32PropertyTemplate". Returns null when the template is not found
        /// outside unit tests.
        /// </summary>
        private static ContentPresenter PresenterForProperty(PropertyDisplay prop)
        {
            var container = new ContentPresenter();
            string templateName;
            if (prop.Attribute.PreferedTemplate != null)
            {
                templateName = prop.Attribute.PreferedTemplate;
            }
            else
            {
                templateName = "Instance" + prop.Property.PropertyType.Name.Split('`').First() + "PropertyTemplate";
            }

            var template = new DataTemplate();
            if (!Globals.InUnitTest)
            {
                template = System.Windows.Application.Current.TryFindResource(
                    templateName) as DataTemplate;
                if (template == null)
                {
                    logger.Error("No template found for " + prop.Property.Name + " with prefered template " + prop.Attribute.PreferedTemplate);
                    return null;
                }
            }
            container.Content = prop.PreparedDataContext;
            // Content updates are posted through the stored dispatcher so the event can be raised
            // off the UI thread. This needs _dispatcher to be set.
            EventHandler dataContextChanged = (sender, a) =>
            {
                _dispatcher.BeginInvoke(() =>
                    {
                        container.Content = prop.PreparedDataContext;
                    });
            };
            prop.DataContextChangedEvent += dataContextChanged;
            container.ContentTemplate = template;
            // Removes the change subscription and then itself once the presenter unloads, so the
            // PropertyDisplay stops updating it.
            RoutedEventHandler unloaded = null;
            unloaded = (sender, a) =>
            {
                prop.DataContextChangedEvent -= dataContextChanged;
                if (sender is ContentPresenter container1)
                {
                    container1.Unloaded -= unloaded;
                }
            };
            container.Unloaded += unloaded;
            return container;
        }
    }
}
