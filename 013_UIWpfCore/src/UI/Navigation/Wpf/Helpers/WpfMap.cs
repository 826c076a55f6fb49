/*
 * Builds and maintains a WPF layout of nested Expanders and ContentPresenters from a ContainerMap,
 * giving each placed item its own Auto-height row in a Grid. Initialize creates a root section
 * with its own Grid and calls CreateMapLayer. CreateMapLayer sorts properties, composite property
 * groups and child containers by their order and hands each to a WpfMapSection, which places a
 * presenter or a nested Expander section and recurses back into CreateMapLayer. Merge reconciles
 * this tree with another WpfMap's tree by pairing similar children, removing unmatched ones,
 * moving new ones over and overwriting matched ones. Render moves the root grid's content into a
 * host Grid, and Disconnect empties that grid again.
 */
using UI.BusinessLogic.Mapping;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace UI.Navigation.Wpf.Helpers;

public class WpfMap
{
    private readonly ILogIt logger = LogItFactory.Instance.GetLogger("WpfMap");
    /// <summary>
    /// Expando key under which a composite presenter's content keeps the list of PropertyDisplay
    /// objects it was built from, next to one entry per property name.
    /// </summary>
    private const string CompositeProperties = "CompositePropertiesInExpando";

    /// <summary>
    /// Null until Initialize runs. Sections consult it to decide expander styling and keep it in
    /// step when sections move or are removed during a merge.
    /// </summary>
    public HashSet<ContainerDisplay>? MapRoots { get; private set; }

    /// <summary>
    /// Must run before Merge, Render or Disconnect, since all of them dereference Root. MapRoots is
    /// set before CreateMapLayer because AddSection reads it while styling expanders.
    /// </summary>
    public void Initialize(ContainerMap map)
    {
        Root = new WpfMapSection(this, true);

        MapRoots = new HashSet<ContainerDisplay>(map.Roots);
        CreateMapLayer(Root, map.RootContainerWithNoGroup?.Properties, map.Roots);
    }

    /// <summary>
    /// The only section created with root set to true, so its ExpanderGrid falls back to its own
    /// Grid, which Render later swaps for the host Grid.
    /// </summary>
    internal WpfMapSection? Root { get; set; }

    /// <summary>
    /// Lays one level of the tree into parent's grid. Properties and containers share order keys:
    /// at equal order, properties and composite presenters come before containers, because
    /// containers are appended to lists CreateDynamicBindables has already filled.
    /// </summary>
    private void CreateMapLayer(
        WpfMapSection parent,
        IList<PropertyDisplay>? properties,
        IEnumerable<ContainerDisplay> containers
    )
    {
        var propsWithOrder = CreateDynamicBindables(properties);
        foreach (var con in containers)
        {
            if (propsWithOrder.ContainsKey(con.Definition.Order))
            {
                propsWithOrder[con.Definition.Order].Add(con);
            }
            else
            {
                propsWithOrder.Add(con.Definition.Order, new List<object> { con });
            }
        }

        // Starts true only if the lowest-order entry begins with a plain property. Each placed
        // property sets it, and each rendered container clears it, so only an expander that
        // directly follows a property gets the extra top margin.
        bool needsPaddingBottom = propsWithOrder.Count > 0 && propsWithOrder.First().Value.FirstOrDefault() is PropertyDisplay;
        foreach (var (_, groups) in propsWithOrder)
        {
            foreach (object group in groups)
            {
                // AddProperty returns false for containers and for properties whose template could
                // not be found. Such a property is then skipped, because it is not a
                // ContainerDisplay.
                if (parent.AddProperty(group))
                {
                    needsPaddingBottom = true;
                    continue;
                }

                if (group is ContainerDisplay container && container.ShouldRender)
                {
                    parent?.AddSection(container, needsPaddingBottom);
                    needsPaddingBottom = false;
                }
            }
        }
    }

    /// <summary>
    /// Groups properties by ascending order. For example, A (order 1), B (order 3, template "T")
    /// and C (order 2, template "T") give {1: [A], 3: [one presenter for B and C]}, because a group
    /// takes the order of its first member in list order.
    /// </summary>
    private SortedList<int, List<object>> CreateDynamicBindables(IList<PropertyDisplay>? properties)
    {
        if (properties == null)
        {
            return new SortedList<int, List<object>>();
        }

        // A copy is needed because AddCompositeProperties removes grouped members from this list,
        // and the remainder is added individually below.
        var compositeProps = properties.ToList();
        var propsWithOrder = new SortedList<int, List<object>>();
        // Deferred query: it runs only when AddCompositeProperties enumerates it. GroupBy reads
        // the whole list before yielding the first group, so the removals made there do not
        // disturb this query. Every group is keyed by its non-blank template, so all its members
        // share that template.
        var extractedGroups = compositeProps
            .Where(p => !string.IsNullOrWhiteSpace(p.CompositeGroupTemplate))
            .GroupBy(p => p.CompositeGroupTemplate)
            .Select(propGroups => new { propGroups, first = propGroups.FirstOrDefault()?.CompositeGroupTemplate })
            .Where(a => a.first != null && a.propGroups.All(pg => pg.CompositeGroupTemplate == a.first))
            .Select(a => new { a, order = a.propGroups.FirstOrDefault()?.Attribute.Order })
            .Select(a => new WpfContainerMapRenderer.PropertyDetails()
            {
                Template = a.a.propGroups.Key,
                Properties = a.a.propGroups,
                Order = a.order ?? default,
            });

        AddCompositeProperties(extractedGroups, compositeProps, propsWithOrder);
        // Only properties without a composite template remain here. Grouped ones were removed even
        // when their group's template was not found, so those are dropped entirely.
        foreach (var prop in compositeProps)
        {
            if (propsWithOrder.ContainsKey(prop.Attribute.Order))
            {
                propsWithOrder[prop.Attribute.Order].Add(prop);
            }
            else
            {
                propsWithOrder.Add(prop.Attribute.Order, new List<object> { prop });
            }
        }

        return propsWithOrder;
    }

    /// <summary>
    /// Turns each group into one ContentPresenter whose content is an ExpandoObject keyed by
    /// property name, so a single DataTemplate can bind to several properties at once.
    /// </summary>
    private void AddCompositeProperties(
        IEnumerable<WpfContainerMapRenderer.PropertyDetails> groupProps,
        List<PropertyDisplay> allProps,
        SortedList<int, List<object>> objects
    )
    {
        foreach (var compositeProp in groupProps)
        {
            IDictionary<string, object?> expando = new ExpandoObject();
            var firstProp = compositeProp.Properties.First();
            var compositeTemplateName = firstProp.CompositeGroupTemplate ?? firstProp.Attribute.PreferedTemplate;
            // Keeps the expando entry current when a member's prepared data context changes. It is
            // unsubscribed only through the presenter's Unloaded handler.
            EventHandler onDataContextChanged = (sender, _) =>
            {
                if (sender is PropertyDisplay prop)
                {
                    expando[prop.Property.Name] = prop.PreparedDataContext;
                }
            };
            foreach (var p in compositeProp.Properties)
            {
                allProps.Remove(p);
                expando[p.Property.Name] = p.PreparedDataContext;
                p.DataContextChangedEvent += onDataContextChanged;
            }

            expando[CompositeProperties] = compositeProp.Properties;
            var container = new ContentPresenter();
            RoutedEventHandler? onUnloaded = null;
            // Declared as null first so the lambda can refer to itself and detach from the
            // presenter after running once.
            onUnloaded = (sender, _) =>
            {
                foreach (var p in compositeProp.Properties)
                {
                    p.DataContextChangedEvent -= onDataContextChanged;
                }

                if (sender is ContentPresenter presenter)
                {
                    presenter.Unloaded -= onUnloaded;
                }
            };
            container.Unloaded += onUnloaded;
            var template = new DataTemplate();
            // In unit tests no resources are looked up, and an empty DataTemplate is used instead.
            if (Globals.InUnitTest == false)
            {
                if (Application.Current.TryFindResource(compositeTemplateName) is not DataTemplate templatePropTemplate)
                {
                    logger.Error("No template found for " + firstProp.Property.Name + " with preferred template " + compositeTemplateName);
                    // Skips this group without placing a presenter. Its members were already
                    // removed from allProps, so they do not appear individually either.
                    continue;
                }
                template = templatePropTemplate;
            }

            container.Content = expando;
            container.ContentTemplate = template;
            if (objects.ContainsKey(compositeProp.Order))
            {
                objects[compositeProp.Order].Add(container);
            }
            else
            {
                objects.Add(compositeProp.Order, new List<object> { container });
            }
        }
    }

    /// <summary>
    /// Pulls wpfMap's layout into this map's existing elements and grid. Sections and presenters
    /// that are moved over are taken out of wpfMap's grids.
    /// </summary>
    public void Merge(WpfMap wpfMap)
    {
        MergeSection(Root, wpfMap.Root, wpfMap.MapRoots);
    }

    /// <summary>
    /// Lets MergeSection pair a child of one tree with a matching child of the other (SimilarTo)
    /// and then copy the other's placement and content into it (Overwrite).
    /// </summary>
    internal interface ISimilarity
    {
        bool SimilarTo(object other);
        void Overwrite(object other);
    }

    /// <summary>
    /// One node of the layout tree. Non-root sections own an Expander whose content Grid holds
    /// their children, and Children mirrors what was placed into that Grid.
    /// </summary>
    internal class WpfMapSection : ISimilarity
    {
        /// <summary>
        /// Set only for the root section. It is the root's own content grid and also its
        /// ParentGrid.
        /// </summary>
        private Grid? _rootGrid;
        private WpfMap _wpfMap;

        public WpfMapSection(WpfMap map, bool root = false)
        {
            _wpfMap = map;
            Children = new List<ISimilarity>();

            if (root)
            {
                _rootGrid = new Grid();
            }
        }

        public Expander? Expander { get; private set; }
        public int IndexInParent { get; set; }

        /// <summary>
        /// Returns the Grid that this section's children go into: the Expander's Grid content, a
        /// Grid inside a ContentPresenter content, or the root grid.
        /// </summary>
        public Grid? ExpanderGrid
        {
            get
            {
                var g = Expander?.Content as Grid;
                g ??= (Expander?.Content as ContentPresenter)?.Content as Grid ?? _rootGrid;
                return g;
            }
            // Only the root section can be repointed, which Render relies on; for other sections
            // the setter does nothing.
            set
            {
                if (_rootGrid != null)
                {
                    _rootGrid = value;
                }
            }
        }

        public ContainerDisplay? Container => Expander?.DataContext as ContainerDisplay;
        public WpfMapSection? Parent { get; set; }

        /// <summary>
        /// The grid holding this section's Expander. For the root, it is its own grid.
        /// </summary>
        private Grid? ParentGrid => Parent?.ExpanderGrid ?? _rootGrid;
        public List<ISimilarity> Children { get; }

        /// <summary>
        /// Moves this section, taken from another map, under newParent in map. If it was a root of
        /// the old map, it replaces any similar root in the new map.
        /// </summary>
        public void ChangeParent(WpfMap map, WpfMapSection newParent)
        {
            var oldMap = _wpfMap;
            _wpfMap = map;
            if (oldMap.MapRoots.Contains(Container))
            {
                var match = _wpfMap.MapRoots.FirstOrDefault(r => r.SimilarTo(Container, false));
                if (match != null)
                {
                    _wpfMap.MapRoots.Remove(match);
                }
                _wpfMap.MapRoots.Add(Container);
            }
            // Both grids are read before Parent is reassigned, since ParentGrid is derived from
            // Parent.
            var newParentGrid = newParent.ExpanderGrid;
            var oldParentGrid = ParentGrid;
            Parent = newParent;
            var expander = Expander;

            oldParentGrid.Children.Remove(Expander);
            // Adds Auto rows until row IndexInParent exists, so for index 4 the grid ends with at
            // least 5 rows. The same pattern precedes every Grid.SetRow in this file.
            while (newParentGrid.RowDefinitions.Count < IndexInParent + 1)
            {
                newParentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            AddChild(newParentGrid, expander);
            Grid.SetRow(expander, IndexInParent);
            newParent.Children.Add(this);
        }

        /// <summary>
        /// Accepts a PropertyDisplay, for which a presenter is built, or a ready ContentPresenter
        /// from a composite group, which gets a null Property. Returns false for anything else, or
        /// when no template was found.
        /// </summary>
        public bool AddProperty(object value)
        {
            var prop = value as PropertyDisplay;
            var presenter = value as ContentPresenter;
            if (prop != null || presenter != null)
            {
                if (prop != null)
                {
                    presenter = PresenterForProperty(prop);
                }

                if (presenter == null)
                {
                    return false;
                }

                // The next row index equals the grid's current child count, so items placed in
                // sequence land in rows 0, 1, 2 and so on.
                int idxInParent = (ExpanderGrid ?? ParentGrid).Children.Count;
                AddProperty(new WpfMapProperty(presenter, prop, idxInParent));

                return true;
            }

            return false;
        }

        /// <summary>
        /// Attaches an existing presenter, possibly still sitting in another map's grid. Contains
        /// compares references, so adding the same instance twice does nothing.
        /// </summary>
        public void AddProperty(WpfMapProperty prop)
        {
            if (prop == null || Children.Contains(prop))
            {
                return;
            }

            // Detached first, since a UIElement can only be the child of one panel at a time.
            prop.ParentGrid?.Children.Remove(prop.Presenter);
            var presenterParent = prop.Presenter;

            var parent = ExpanderGrid ?? ParentGrid;
            while (parent.RowDefinitions.Count < prop.IndexInParent + 1)
            {
                parent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            AddChild(parent, presenterParent);
            Grid.SetRow(presenterParent, prop.IndexInParent);
            Children.Add(prop);
        }

        /// <summary>
        /// If prop is not a direct child, the first similar child is removed instead. The presenter
        /// is taken out of whatever grid holds it.
        /// </summary>
        public bool RemoveProperty(WpfMapProperty prop)
        {
            if (prop == null)
            {
                return false;
            }

            if (Children.Contains(prop) == false)
            {
                prop = Children.OfType<WpfMapProperty>().FirstOrDefault(c => c.SimilarTo(prop));
            }

            Children.Remove(prop);
            prop.ParentGrid?.Children.Remove(prop.Presenter);
            return true;
        }

        /// <summary>
        /// When Definition.Self is 0 or NoExpander is set, no expander is shown. The container's
        /// properties and children are laid directly into this section's grid, and the section is
        /// not added to Children.
        /// </summary>
        private void AddSection(WpfMapSection section)
        {
            if (section.Container.Definition.Self == 0 || section.Container.Definition.NoExpander)
            {
                var flattened = section.Container;
                section.Expander = null;
                _wpfMap.CreateMapLayer(this, flattened?.Properties, flattened?.Children);
                return;
            }

            var expander = section.Expander;

            var parent = ExpanderGrid ?? ParentGrid;
            if (section.Expander.Parent is Grid grid)
            {
                grid.Children.Remove(section.Expander);
            }

            while (parent.RowDefinitions.Count < section.IndexInParent + 1)
            {
                parent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            AddChild(parent, expander);
            Grid.SetRow(expander, section.IndexInParent);
            // The content Grid must be in place before CreateMapLayer, since the child section's
            // ExpanderGrid reads Expander.Content.
            var grd = new Grid();
            expander.Content = grd;
            Children.Add(section);
            _wpfMap.CreateMapLayer(section, section.Container?.Properties, section.Container?.Children);
        }

        /// <summary>
        /// Creates a section for container and places it at the next free row of this section's
        /// grid.
        /// </summary>
        public void AddSection(ContainerDisplay container, bool padBottom)
        {
            var defaultStyle = Application.Current?.TryFindResource("NestedYellowLineExpander") as Style;
            var expander = new Expander { DataContext = container };
            // Despite the parameter name, this adds a 2.5 top margin, separating the expander from
            // the property above it.
            if (padBottom)
            {
                expander.Margin = new Thickness(0, 2.5, 0, 0);
            }

            string? preferedStyle = container.PreferedStyle;
            var style = Application.Current?.TryFindResource(preferedStyle ?? "ain't none") as Style;
            if (style == null)
            {
                // Without a preferred style, only containers that are not map roots get the
                // default style. Roots keep the standard Expander look.
                if (_wpfMap.MapRoots?.Contains(container) == false)
                {
                    expander.Style = defaultStyle;
                }
            }
            else
            {
                expander.Style = style;
            }
            var section = new WpfMapSection(_wpfMap)
            {
                Expander = expander,
                Parent = this,
                IndexInParent = (ExpanderGrid ?? ParentGrid).Children.Count
            };

            AddSection(section);
        }

        /// <summary>
        /// Removes the section, or the first similar child if it is not a direct child. Its
        /// expander is taken out of its grid, and its container is dropped from MapRoots.
        /// </summary>
        public bool RemoveSection(WpfMapSection section)
        {
            if (section == null)
            {
                return false;
            }

            if (Children.Contains(section) == false)
            {
                section = Children.OfType<WpfMapSection>().FirstOrDefault(c => c.SimilarTo(section));
            }

            Children.Remove(section);
            (section.Expander.Parent as Grid)?.Children.Remove(section.Expander);
            _wpfMap.MapRoots.Remove(section.Container);
            return true;
        }

        /// <summary>
        /// Keeps this section's Expander instance but takes over the other section's row, index,
        /// data context, margin and root membership. Throws if either expander is missing.
        /// </summary>
        public void Overwrite(object other)
        {
            if (other is not WpfMapSection section)
            {
                return;
            }

            if (Expander == null || section?.Expander == null)
            {
                throw new ArgumentOutOfRangeException(nameof(section), "Expander must not be null!");
            }

            var thisParent = ParentGrid;
            while (thisParent.RowDefinitions.Count < section.IndexInParent + 1)
            {
                thisParent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            if (ParentGrid != _rootGrid)
            {
                var theirParent = Expander.Parent as Grid;
                while (theirParent.RowDefinitions.Count < IndexInParent)
                {
                    theirParent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
            }

            Grid.SetRow(Expander, Grid.GetRow(section.Expander));
            IndexInParent = section.IndexInParent;
            // Container still refers to this section's own container here, because the data
            // context is swapped only a few lines below.
            if (section._wpfMap.MapRoots.Remove(section.Container))
            {
                _wpfMap.MapRoots.Add(Container);
            }
            var context = section.Expander.DataContext;
            Expander.DataContext = context;
            Expander.Margin = section.Expander.Margin;
        }

        /// <summary>
        /// Two sections match when their containers are similar and both are attached under a
        /// parent grid.
        /// </summary>
        public bool SimilarTo(object other)
        {
            if (other is WpfMapSection sec && Container.SimilarTo(sec.Container, true) && ParentGrid != null && sec.ParentGrid != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a presenter for one property, or returns null when its template resource is
        /// missing. Without a preferred template, the name is derived from the property type: Int32
        /// gives "InstanceInt32PropertyTemplate", and List`1 gives "InstanceListPropertyTemplate".
        /// </summary>
        private ContentPresenter PresenterForProperty(PropertyDisplay prop)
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
            if (Globals.InUnitTest == false)
            {
                if (Application.Current.TryFindResource(templateName) is not DataTemplate templatePropTemplate)
                {
                    return null;
                }

                template = templatePropTemplate;
            }

            container.Content = prop.PreparedDataContext;
            EventHandler onDataContextChanged = (sender, _) =>
                                                {
                                                    // BeginInvoke queues the update on the presenter's
                                                    // UI thread, so the change event can be raised from
                                                    // another thread. The update happens asynchronously.
                                                    container.Dispatcher.BeginInvoke(() =>
                                                                                     {
                                                                                         container.Content = prop.PreparedDataContext;
                                                                                     });
                                                };
            prop.DataContextChangedEvent += onDataContextChanged;

            container.ContentTemplate = template;
            RoutedEventHandler? onUnloaded = null;
            // Unloading the presenter ends the subscription to the property, and the handler
            // removes itself.
            onUnloaded = (sender, _) =>
            {
                prop.DataContextChangedEvent -= onDataContextChanged;
                if (sender is ContentPresenter presenter)
                {
                    presenter.Unloaded -= onUnloaded;
                }
            };
            container.Unloaded += onUnloaded;
            return container;
        }
    }

    /// <summary>
    /// A placed presenter. Property is null for composite presenters, whose content is an
    /// ExpandoObject.
    /// </summary>
    internal class WpfMapProperty : ISimilarity
    {
        public WpfMapProperty(ContentPresenter presenter, PropertyDisplay prop, int idx)
        {
            Presenter = presenter;
            Property = prop;
            IndexInParent = idx;
        }

        public ContentPresenter Presenter { get; private set; }
        public bool IsExpando => Presenter?.Content is ExpandoObject;
        public PropertyDisplay Property { get; private set; }
        public int IndexInParent { get; private set; }
        /// <summary>
        /// Null once the presenter is detached, which makes SimilarTo return false.
        /// </summary>
        public Grid? ParentGrid => Presenter?.Parent as Grid;

        /// <summary>
        /// Puts the other property's presenter into this one's grid at the other's row, replacing
        /// this presenter. It also copies Property and the index.
        /// </summary>
        public void Overwrite(object other)
        {
            if (other is not WpfMapProperty prop || this == other)
            {
                return;
            }

            if (prop.Presenter == null)
            {
                throw new ArgumentOutOfRangeException(nameof(other), "Presenter is null!!");
            }

            var oldParent = ParentGrid;
            while (oldParent?.RowDefinitions.Count < prop.IndexInParent + 1)
            {
                oldParent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }

            Grid.SetRow(Presenter, prop.IndexInParent);
            oldParent.Children.Remove(Presenter);

            Presenter = prop.Presenter;
            var p = prop.Presenter.Parent as Grid;
            p?.Children.Remove(prop.Presenter);
            AddChild(oldParent, Presenter);

            Property = prop.Property;
            IndexInParent = prop.IndexInParent;
            Grid.SetRow(Presenter, prop.IndexInParent);
        }

        /// <summary>
        /// Similar when both are expando or both are not, both are attached, the properties are
        /// similar (a null Property counts as similar), the templates have the same DataTemplateKey
        /// type, and the contents have the same type. Templates without a DataType compare equal,
        /// as both sides yield null.
        /// </summary>
        public bool SimilarTo(object other)
        {
            if (other is not WpfMapProperty prop)
            {
                return false;
            }

            if (IsExpando == prop.IsExpando && ParentGrid != null && prop.ParentGrid != null)
            {
                if ((Property?.SimilarTo(prop.Property) ?? true)
                    && (Presenter.ContentTemplate.DataTemplateKey as DataTemplateKey)?.DataType.ToString()
                    == (prop.Presenter.ContentTemplate.DataTemplateKey as DataTemplateKey)?.DataType.ToString()
                    && Presenter.Content?.GetType() == prop.Presenter.Content?.GetType())
                {
                    return true;
                }
            }

            return false;
        }
    }

    private static void AddChild(Grid grid, UIElement child)
    {
        grid.Children.Add(child);
    }

    /// <summary>
    /// here belongs to this map and there to the other map. Sections are settled first, recursing
    /// into matched pairs, and properties afterwards.
    /// </summary>
    private void MergeSection(WpfMapSection here, WpfMapSection there, HashSet<ContainerDisplay>? otherMapRoots)
    {
        // The root section has no Expander, so it is never overwritten.
        if (here?.Expander != null)
        {
            here.Overwrite(there);
        }
        var hereChildren = here.Children.ToList();
        // Greedy pairing: each of there's children takes the first similar child of here that is
        // still unpaired. Removing the match from hereChildren keeps a child of here from pairing
        // twice. ToList runs this side-effecting query exactly once.
        var toReIndex = there.Children
            .Select(c => new { c, match = hereChildren.FirstOrDefault(r => r.SimilarTo(c)) })
            .Where(a => a.match != null)
            .Select(a => new { a, SomethingToremove = hereChildren.Remove(a.match) })
            .Select(a => new
                         {
                             This = a.a.match,
                             Other = a.a.c,
                         })
            .ToList();
        // Except compares references, so these are the unpaired children on each side.
        var add = there.Children.Except(toReIndex.Select(s => s.Other)).ToList();
        var remove = here.Children.Except(toReIndex.Select(s => s.This)).ToList();

        foreach (var toRemove in remove.OfType<WpfMapProperty>())
        {
            here.RemoveProperty(toRemove);
        }

        foreach (var toRemove in remove.OfType<WpfMapSection>())
        {
            here.RemoveSection(toRemove);
        }

        // Unmatched sections from the other map are moved into this map, under here.
        foreach (var toAdd in add.OfType<WpfMapSection>())
        {
            toAdd.ChangeParent(this, here);
        }
        foreach (var toSelf in toReIndex.Where(s => s.Other is WpfMapSection))
        {
            var old = (WpfMapSection)toSelf.This;
            var newThis = (WpfMapSection)toSelf.Other;
            MergeSection(old, newThis, otherMapRoots);
        }

        // Runs at every level of recursion. Roots are compared by similarity, not by reference:
        // other roots with no similar match are added, and roots of this map with no similar match
        // in the other are removed.
        foreach (var root in otherMapRoots)
        {
            if (MapRoots.Any(r => r.SimilarTo(root, false)) == false)
            {
                MapRoots.Add(root);
            }
        }

        foreach (var root in MapRoots.ToList())
        {
            if (otherMapRoots.Any(r => r.SimilarTo(root, false)) == false)
            {
                MapRoots.Remove(root);
            }
        }

        foreach (var toAdd in add.OfType<WpfMapProperty>())
        {
            here.AddProperty(toAdd);
        }

        // Each matched property takes over its partner's presenter in place.
        foreach (var item in toReIndex.Where(s => s.Other is WpfMapProperty))
        {
            item.This.Overwrite(item.Other);
        }
    }

    /// <summary>
    /// Moves the root grid's rows and children into parentGrid, clearing it first. Root then uses
    /// parentGrid as its grid, so later merges modify it directly. Calling it again with the same
    /// grid does nothing.
    /// </summary>
    public void Render(Grid parentGrid)
    {
        if (Root.ExpanderGrid == parentGrid)
        {
            return;
        }

        parentGrid.Children.Clear();
        parentGrid.RowDefinitions.Clear();

        var src = Root.ExpanderGrid;
        // All rows are recreated as Auto. Each child keeps its attached Grid.Row, so it lands in
        // the same row.
        for (int i = 0; i < src.RowDefinitions.Count; i++)
        {
            parentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        }

        // A snapshot is iterated because children are removed from src inside the loop. Each is
        // removed before being added, since it cannot belong to two grids at once.
        foreach (UIElement item in src.Children.Cast<UIElement>().ToList())
        {
            src.Children.Remove(item);
            AddChild(parentGrid, item);
        }
        Root.ExpanderGrid = parentGrid;
    }

    /// <summary>
    /// Clears only the visual content and rows of the root grid. Root's Children list and MapRoots
    /// are left as they are.
    /// </summary>
    public void Disconnect()
    {
        Root.ExpanderGrid?.Children.Clear();
        Root.ExpanderGrid?.RowDefinitions.Clear();
    }
}
