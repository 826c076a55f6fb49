/*
 * Builds a tree of container displays, each holding property displays, from reflected properties
 * of items, and places each container and property by its Group. A stack of default containers
 * scopes where ungrouped and nested content lands: SetCurrentDefaultContainerWithGroup pushes a
 * scope, CurrentDefaultContainerComplete pops it, and the adders consult the top entry in between,
 * so the two calls are meant to pair. Ungrouped properties added with no active scope go into a
 * separate no-group container created on demand. Cleanup prunes root containers that were not
 * merged for every selected item. Equals compares two maps by counts and per-entry matching, and
 * can update value sources on the other map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace UI.BusinessLogic.Mapping
{
    [System.Diagnostics.DebuggerDisplay("Root containers: {Roots.Count}" )]
    public class ContainerMap : IEquatable<ContainerMap>
    {
        #region Fields
        /// <summary>
        /// Used only to report failed group lookups; no lookup throws.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger( "ContainerMap" );
        #endregion

        #region Properties
        /// <summary>
        /// Null until AddProperty first meets an ungrouped property with no active scope; it is
        /// kept outside Roots, so AllContainers never yields it.
        /// </summary>
        public ContainerDisplay RootContainerWithNoGroup
        {
            get;
            private set;
        }

        /// <summary>
        /// Walks depth first, a container's own properties before its descendants'. The no-group
        /// container's properties come first only when the walk starts at Roots, which the
        /// reference comparison detects; recursive calls pass Children, so they are not repeated.
        /// </summary>
        public IEnumerable<PropertyDisplay> AllProperties( IEnumerable<ContainerDisplay> containers = null )
        {
            containers = containers ?? Roots;

            if (containers == Roots && RootContainerWithNoGroup != null)
            {
                foreach (var prop in RootContainerWithNoGroup.Properties)
                {
                    yield return prop;
                }
            }

            foreach ( var container in containers )
            {
                foreach ( var prop in container.Properties )
                {
                    yield return prop;
                }

                foreach ( var prop in AllProperties( container.Children ) )
                {
                    yield return prop;
                }
            }
        }

        /// <summary>
        /// Pre-order walk: each container is yielded before all of its descendants.
        /// </summary>
        public IEnumerable<ContainerDisplay> AllContainers( IEnumerable<ContainerDisplay> containers = null )
        {
            containers = containers ?? Roots;

            foreach( var container in containers )
            {
                yield return container;

                foreach ( var c in AllContainers( container.Children ) )
                {
                    yield return c;
                }
            }
        }

        /// <summary>
        /// Pushes at most one entry. When a scope is active, the search is limited to the subtree
        /// under the top scope's children. Example: with A on the stack and C a grandchild of A,
        /// calling this with C's group pushes C, and the matching Complete pops back to A.
        /// </summary>
        public void SetCurrentDefaultContainerWithGroup( Group group )
        {
            // parentGroup is used only in the error message; the search itself covers start and
            // all its descendants.
            void fetch( IEnumerable<ContainerDisplay> start, Group? parentGroup = null )
            {
                var matched = MatchRecursive( group, start );

                if ( matched == null )
                {
                    logger.Error( $"Unable to find a group under {parentGroup?.ToString() ?? "root"} for {group}" );

                    // Keep the push and pop paired by re-pushing the enclosing default, if any.
                    if ( DefaultContainers.Any() )
                    {
                        // With an empty stack and no match nothing is pushed, and the later
                        // Complete then has nothing to pop.
                        DefaultContainers.Push( DefaultContainers.Peek() );
                    }
                }
                else
                {
                    DefaultContainers.Push( matched );
                }
            }

            if ( DefaultContainers.Any() )
            {
                var inner = DefaultContainers.Peek();

                if ( inner.Children.Any() )
                {
                    fetch( inner.Children, inner.Definition.Self );
                }
                else
                {
                    // A childless top scope is pushed again, so the later pop restores it; the
                    // error is logged only when the requested group differs from that scope's own
                    // group.
                    if (inner.Definition.Self != group)
                    {
                        logger.Error( $"Group {group} is not associated to any parent Group!" );
                    }

                    DefaultContainers.Push( inner );
                }
            }
            else
            {
                fetch( Roots );
            }
        }

        public void CurrentDefaultContainerComplete()
        {
            if ( DefaultContainers.Any() )
            {
                DefaultContainers.Pop();
            }
        }

        /// <summary>
        /// Stack enumeration runs from the top, so the innermost scope's subtree is searched first,
        /// then outer scopes, then the whole tree from Roots.
        /// </summary>
        public ContainerDisplay MatchParent( ContainerAttribute attribute )
        {
            if ( DefaultContainers.Any() )
            {
                var parent = MatchRecursive( attribute.Parent, DefaultContainers );
                if ( parent != null )
                {
                    return parent;
                }
            }

            return MatchRecursive( attribute.Parent, Roots );
        }

        /// <summary>
        /// For Group.None only the top scope's direct children are checked, and null is returned
        /// with an error if none has Self None. With no scope, Group.None falls through to a full
        /// search from Roots. Other groups try the scopes before Roots.
        /// </summary>
        public ContainerDisplay ContainerForGroup( Group group )
        {
            if ( group == Group.None )
            {
                var defaultContainer = GetDefaultContainer();

                if ( defaultContainer != null )
                {
                    var matched = defaultContainer.Children.FirstOrDefault( c => c.Definition.Self == group );

                    if ( matched == null )
                    {
                        logger.Error( $"Unable to find a container for group {group} under current node {defaultContainer.Definition.Self}" );
                    }

                    return matched;
                }
            }
            else if ( DefaultContainers.Any() )
            {
                var defaultGroup = MatchRecursive( group, DefaultContainers );
                if ( defaultGroup != null )
                {
                    return defaultGroup;
                }
            }

            return MatchRecursive( group, Roots );
        }
        #endregion

        #region Implementation
        private ContainerDisplay GetDefaultContainer()
        {
            if ( DefaultContainers.Any() )
            {
                return DefaultContainers.Peek();
            }

            return null;
        }

        /// <summary>
        /// Returns the first pre-order match, so a group found in several places always resolves to
        /// the one reached first; null when nothing matches.
        /// </summary>
        private ContainerDisplay MatchRecursive( Group toMatch, IEnumerable<ContainerDisplay> roots )
        {
            foreach ( var c in roots )
            {
                if ( c.Definition.Self == toMatch )
                {
                    return c;
                }

                var child = MatchRecursive( toMatch, c.Children );
                if ( child != null )
                {
                    return child;
                }
            }

            return null;
        }
        #endregion

        #region Transformers
        /// <summary>
        /// Top-level containers; a second container with the same Self is merged into the existing
        /// one rather than added beside it.
        /// </summary>
        public List<ContainerDisplay> Roots { get; } = new List<ContainerDisplay>();

        private Stack<ContainerDisplay> DefaultContainers { get; } = new Stack<ContainerDisplay>();
        #endregion

        #region IContainer Adders
        /// <summary>
        /// Returns false when the property's value is null or when a parented container finds no
        /// parent; otherwise true. An ungrouped container goes under the active scope, or else
        /// among the roots.
        /// </summary>
        public bool AddContainer( object item, PropertyInfo prop, ContainerAttribute container )
        {
            if ( prop.GetValue( item ) == null )
            {
                return false;
            }

            var containerDisplay = ContainerDisplayFactory.Factory( item, prop, container );

            if ( container.Parent == Group.None )
            {
                var defaultContainer = GetDefaultContainer();
                if ( defaultContainer != null)
                {
                    AddContainerToParent( defaultContainer );
                    return true;
                }

                var existing = Roots.FirstOrDefault( r => r.Definition.Self == container.Self );
                if ( existing != null )
                {
                    existing.AddSyncedContainer( containerDisplay );
                }
                else
                {
                    Roots.Add( containerDisplay );
                }

                return true;
            }

            var parentContainer = MatchParent( container );
            if (parentContainer != null)
            {
                AddContainerToParent( parentContainer );
                return true;
            }

            return false;

            // Merging by Self under one parent is what gives a container a synced entry per item,
            // which Cleanup later counts.
            void AddContainerToParent( ContainerDisplay parent )
            {
                var existing = parent.Children.FirstOrDefault( c => c.Definition.Self == container.Self );
                if ( existing != null )
                {
                    existing.AddSyncedContainer( containerDisplay );
                }
                else
                {
                    parent.AddChild( containerDisplay );
                }
            }
        }
        #endregion

        #region IContainer Display Property Adders
        /// <summary>
        /// Ungrouped properties go to the top scope if there is one, otherwise to the no-group
        /// container. A grouped property whose container cannot be found is dropped without any
        /// return signal.
        /// </summary>
        public void AddProperty( object item, PropertyInfo prop, PropertyAttribute property, string compositeTemplate )
        {
            //Properties with Invalid Group will be added as-is
            if ( property.Group == Group.None )
            {
                var defaultContainer = GetDefaultContainer();
                if ( defaultContainer != null )
                {
                    defaultContainer.InsertProperty( new PropertyDisplay( prop, property, item, compositeTemplate ) );
                }
                else
                {
                    if( RootContainerWithNoGroup == null )
                    {
                        // Built from the first item and property that reach this branch, with
                        // Group.None for both of its groups.
                        RootContainerWithNoGroup = new ContainerDisplay( item, prop, new ContainerAttribute( Group.None, Group.None, 1000 ) );
                    }
                    RootContainerWithNoGroup.InsertProperty( new PropertyDisplay( prop, property, item, compositeTemplate ) );
                }

                return;
            }

            var display = new PropertyDisplay( prop, property, item, compositeTemplate );
            var container = ContainerForGroup( property.Group );

            container?.InsertProperty( display );
        }
        #endregion

        #region Live Overwriting
        /// <summary>
        /// A root is dropped when fewer items were merged into it than are selected. Example: with
        /// 3 items selected, a root with 2 synced containers is removed, and one with 3 passes the
        /// count to its own Cleanup. Iterating a copy allows removal during the loop. The no-group
        /// container is never removed, only cleaned.
        /// </summary>
        public void Cleanup( int selectedItemsCount )
        {
            foreach ( var container in Roots.ToList() )
            {
                if ( container.SyncedContainers.Count < selectedItemsCount )
                {
                    Roots.Remove( container );
                }
                else
                {
                    container.Cleanup( selectedItemsCount );
                }
            }
            RootContainerWithNoGroup?.Cleanup(selectedItemsCount);
        }
        #endregion

        #region Overrides
        public override bool Equals( object obj )
        {
            return Equals( obj as ContainerMap );
        }

        /// <summary>
        /// Requires equal property and container counts first. Each property then needs a
        /// counterpart with the same ValueSource, or failing that a similar one. The same
        /// counterpart may satisfy several entries.
        /// </summary>
        public bool Equals( ContainerMap other )
        {
            if ( other == null )
            {
                return false;
            }

            var otherProperties = other.AllProperties().ToList();
            var properties = AllProperties().ToList();

            var otherContainers = other.AllContainers().ToList();
            var containers = AllContainers().ToList();

            var match = otherProperties.Count == properties.Count && otherContainers.Count() == containers.Count();
            if( !match )
            {
                return false;
            }

            // An empty property list starts as a match so the property check passes; otherwise the
            // first failed lookup ends it.
            match = !properties.Any();
            foreach( var prop in properties )
            {
                var found = false;

                // First, check source match
                var otherMatch = otherProperties.FirstOrDefault( p => p.ValueSource == prop.ValueSource );
                if ( otherMatch == null )
                {
                    // Second, check value match
                    otherMatch = otherProperties.FirstOrDefault( p => p.SimilarTo( prop ) );

                    if ( otherMatch != null )
                    {
                        // Update last seen info upon match
                        otherMatch.UpdateValueSource( prop );
                        found = true;
                        match = true;
                    }
                }
                else
                {
                    found = true;
                    match = true;
                }

                if ( !found )
                {
                    match = false;
                    break;
                }
            }

            if ( !match )
            {
                return false;
            }

            foreach ( var container in containers )
            {
                // Every container, in pre-order, must have a similar counterpart; the false
                // argument is passed through to SimilarTo unchanged.
                var otherMatch = otherContainers.FirstOrDefault( c => c.SimilarTo( container, false ) );

                if ( otherMatch == null )
                {
                    return false;
                }
            }

            return true;
        }

        public override int GetHashCode()
        {
            // Mixes the hashes of the no-group container, the Roots list and the default stack
            // with the multiplier 397, counting a null part as 0.
            return (((( (RootContainerWithNoGroup != null ? RootContainerWithNoGroup.GetHashCode() : 0) * 397) ^ (Roots != null ? Roots.GetHashCode() : 0 )) * 397) ^ (DefaultContainers != null ? DefaultContainers.GetHashCode() : 0));
        }

        /// <summary>
        /// Prints the no-group container first at indent 0, then the root trees.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            if (RootContainerWithNoGroup != null)
            {
                Append(ref sb, RootContainerWithNoGroup.Yield());
            }

            Append( ref sb, Roots );

            return sb.ToString();
        }

        /// <summary>
        /// The header tab count equals the depth, and properties go one tab deeper. Example: a
        /// child of a root gets one tab before its header and two before each property line.
        /// </summary>
        private void Append( ref StringBuilder output, IEnumerable<ContainerDisplay> containers, int indent = 0 )
        {
            foreach ( var c in containers )
            {
                output.Append( $"{new string( '\t', indent )} --- {c.Definition.Self} ---\n" );

                foreach ( var p in c.Properties )
                {
                    output.Append( $"{new string( '\t', indent + 1 )} {p.Property.Name} - {p.Value}\n" );
                }

                Append( ref output, c.Children, indent + 1 );
            }
        }

        /// <summary>
        /// The no-group container is refreshed separately because AllContainers does not reach it.
        /// </summary>
        public void UpdatePropertyValues()
        {
            foreach ( var c in AllContainers() )
            {
                c.UpdatePropertyValues();
            }

            RootContainerWithNoGroup?.UpdatePropertyValues();
        }
        #endregion
    }
}
