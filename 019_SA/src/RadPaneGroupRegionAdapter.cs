using Prism.Navigation.Regions;
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Composition;
using Telerik.Windows.Controls;
using UI.BusinessLogic;
using UI.WpfCore.Injection;

namespace SA
{
    /// <summary>
    /// Custom region adapter for RadPaneGroup that doesn't interfere with RadDocking's
    /// PreviewMouseLeftButtonDown event handling for sliding groups
    /// </summary>
    [Export]
    [Shared]
    public class RadPaneGroupRegionAdapter : RegionAdapterBase<RadPaneGroup>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RadPaneGroupRegionAdapter" /> class.
        /// </summary>
        /// <param name="regionBehaviourFactory">The region behaviour factory.</param>
        [ImportingConstructor]
        public RadPaneGroupRegionAdapter(IRegionBehaviorFactory regionBehaviourFactory)
            : base(regionBehaviourFactory)
        {
        }

        /// <summary>
        /// Only ActiveViews changes are handled; Move and Reset actions are ignored, so a Reset
        /// leaves the current panes in the group.
        /// </summary>
        protected override void Adapt(IRegion region, RadPaneGroup regionTarget)
        {
            // Do NOT attach PreviewMouseLeftButtonDown handler
            // RadDocking needs this event to handle sliding group activation/expansion

            // Only synchronize the content between region and Views collection of the regionTarget
            // BUT: Don't manipulate the parent's children - only add/remove/replace content items
            region.ActiveViews.CollectionChanged += (s, e) =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // Items that are not RadPane are silently ignored.
                        foreach (var item in e.NewItems.OfType<RadPane>())
                        {
                            // A pane already in this group is skipped, so adding it again does not
                            // make a duplicate item.
                            if(item.PaneGroup == regionTarget)
                            continue;
                            // Make sure it's not already parented before adding
                            if (item.Parent != null)
                                item.RemoveFromParent();

                            // A pane is detached from its old parent first, because an element can
                            // have only one logical parent.
                            regionTarget.Items.Add(item);
                        }
                       
                        break;

                    case NotifyCollectionChangedAction.Remove:
                        foreach (var item in e.OldItems.OfType<RadPane>())
                        {
                            item.RemoveFromParent();
                        }
                        break;

                    case NotifyCollectionChangedAction.Replace:
                        // Old and new panes are paired in order; extra old panes are left
                        // unchanged, and extra new panes are never added.
                        var oldPanes = e.OldItems.OfType<RadPane>();
                        var newPanes = e.NewItems.OfType<RadPane>();
                        using (var newPanesEnumerator = newPanes.GetEnumerator())
                        {
                            foreach (var oldItem in oldPanes)
                            {
                                if (!newPanesEnumerator.MoveNext())
                                    break;

                                // The replacement keeps the index of the old pane, which keeps tab
                                // order unless it falls to the append fallback below.
                                if (oldItem.Parent is ItemsControl parent && parent.Items.Contains(oldItem))
                                {
                                    int oldIndex = parent.Items.IndexOf(oldItem);
                                    parent.Items[oldIndex] = newPanesEnumerator.Current;
                                }
                                else
                                {
                                    // Fallback: just remove old and add new to the same Items collection
                                    oldItem.RemoveFromParent();
                                    regionTarget.Items.Add(newPanesEnumerator.Current);
                                }
                            }
                        }
                        break;
                }
            };
        }

        protected override IRegion CreateRegion()
        {
            // Every view added to this region is active at once, which suits panes shown side by
            // side.
            return new AllActiveRegion();
        }
    }
}
