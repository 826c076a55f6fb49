/*
 * Builds and maintains a property-panel tree for one or more input buckets that shows the child
 * view models they have in common. The tree is built lazily on first read of InputBucketVm, from
 * the cubby view models under each bucket's first holder. When the buckets' children differ, only
 * the shared children are kept and a trailing "*" entry is added. Each ProcessorRefresh builds a
 * fresh tree and merges it into the existing one by Toy, so matching nodes are kept. It then
 * requests a refresh for every node below the root before the base refresh runs.
 */
namespace UI.BusinessLogic.Bindables
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GARSALIA.Data.Framework;
    using UI.BusinessLogic.ViewModels.Base;
    using UI.Interfaces.Attributes;
    using UI.Interfaces.Data;
    using UI.Settings;

    /// <summary>
    /// Manager class for PropertyPanelCubbyVm.
    /// </summary>
    public class PropertyPanelInputCubbyManager : RefreshableVmBase
    {
        private readonly IFacade _facade;

        /// <summary>
        /// Passed unchanged to every real child entry to decide whether its buttons are enabled;
        /// the "*" entry gets a predicate that always returns false instead.
        /// </summary>
        private readonly Func<IEnumerable<Toy>, bool> _buttonsEnabled;

        private readonly Func<IEnumerable<Toy>> _sourceData;

        /// <summary>
        /// Cached root, built on first read of InputBucketVm; later refreshes update it in place
        /// rather than replacing it.
        /// </summary>
        private PropertyPanelInputBucketVm _inputBucketVm;

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyPanelInputCubbyManager"/> class.
        /// </summary>
        public PropertyPanelInputCubbyManager(
            IFacade facade,
            List<Toy> inputBuckets,
            Func<IEnumerable<Toy>> sourceData,
            Func<IEnumerable<Toy>, bool> buttonsEnabled,
            Predicate<ICubbyViewModel> validChild = null)
        {
            InputBuckets = inputBuckets;
            _facade = facade;
            _buttonsEnabled = buttonsEnabled;
            _sourceData = sourceData;

            // Without a caller-supplied filter, only child view models whose IsIncludedInTree is
            // true are shown.
            ValidChild = validChild ?? (cubbyVm => cubbyVm.IsIncludedInTree);
        }

        /// <summary>
        /// Represent the current list of inputBuckets (true value of the inputs).
        /// </summary>
        public List<Toy> InputBuckets { get; }

        /// <summary>
        /// Gets or sets the SelectedItems property. This observable collection of type of the PropertyPanelInputBucketVm represents
        /// the selected item.
        /// </summary>
        public SafeObservableCollection<PropertyPanelInputBucketVm> SelectedItems { get; } = new SafeObservableCollection<PropertyPanelInputBucketVm>
        {
            NeverOnUiThread = false
        } ;

        /// <summary>
        /// Gets the PropertyPanelInputBucketVm root object.
        /// </summary>
        [RefreshableAttribute]
        public PropertyPanelInputBucketVm InputBucketVm => _inputBucketVm == null
            ? (_inputBucketVm = GetPropertyPanelCubbyVm())
            : _inputBucketVm;

        private Predicate<ICubbyViewModel> ValidChild { get; }

        private List<ICubbyViewModel> GetInputBucketsChildren(Toy inputBucket)
        {
            // Looks up the view model of the bucket's first holder and keeps the children that
            // pass ValidChild; if no view model is found, the result is an empty list rather than
            // null.
            return _facade.ViewModelManager.ViewModelForCubby(inputBucket?.GetFirstHolderOfMe())?.Children
                          .Where(child => ValidChild(child)).ToList() ??
                   new List<ICubbyViewModel>();
        }

        private PropertyPanelInputBucketVm GetPropertyPanelCubbyVm()
        {
            PropertyPanelInputBucketVm retCubby = new PropertyPanelInputBucketVm(_facade, InputBuckets, _sourceData, _buttonsEnabled);

            var hasOneMa = false;

            // First throws on an empty InputBuckets, so at least one bucket is required; its
            // children are the starting set.
            Toy inputBucket = InputBuckets.First();
            List<ICubbyViewModel> children = GetInputBucketsChildren(inputBucket).ToList();

            //First check if all the containers have the same children
            if (!AllChildrenInInputBucketsMatch(InputBuckets))
            {
                // When the buckets' child sets differ, the list is narrowed to view models present
                // for every bucket, compared by Toy; for example, children {x, y} and {y, z} leave
                // only y, in the first bucket's order.
                hasOneMa = true;
                for (var i = 1; i < InputBuckets.Count; i++)
                {
                    children = children.Intersect(GetInputBucketsChildren(InputBuckets[i]), new CubbyVmPropPanelEqualityComparer()).ToList();
                }
            }

            foreach (ICubbyViewModel child in children)
            {
                retCubby.Children.Add(new PropertyPanelInputBucketVm(_facade, InputBuckets, _sourceData, _buttonsEnabled, child.GetToy()));
            }

            if (hasOneMa)
            {
                // Marks that the buckets hold differing children; this placeholder always has its
                // buttons disabled and comes after all shared children.
                retCubby.Children.Add(new PropertyPanelInputBucketVm(_facade, InputBuckets, _sourceData, _ => false, new Toy { Name = "*" }));
            }

            return retCubby;
        }

        private bool AllChildrenInInputBucketsMatch(List<Toy> inputBuckets)
        {
            // The first bucket's child toys and drill containers are the reference set that each
            // other bucket is compared with; null buckets are skipped.
            HashSet<Toy> firstInputBucketChildToys = inputBuckets.FirstOrDefault()?.GetChildToysAndDrillContainers();

            foreach (Toy inputBucket in inputBuckets)
            {
                if (inputBucket == null)
                {
                    continue;
                }

                if (!inputBucket.GetChildToysAndDrillContainers().ShareSameElements(firstInputBucketChildToys))
                {
                    return false;
                }
            }

            // Also reached when the list is empty or holds only null buckets.
            return true;
        }

        private void UpdatePropertyPanelCubbyVm()
        {
            // Requests a refresh for a node and then, depth-first, for every descendant that is a
            // PropertyPanelInputBucketVm.
            void refreshChildren(PropertyPanelInputBucketVm bucketVm)
            {
                _facade?.RequestRefresh(bucketVm);
                foreach (PropertyPanelInputBucketVm child in bucketVm.Children.OfType<PropertyPanelInputBucketVm>())
                {
                    refreshChildren(child);
                }
            }

            var newVm = GetPropertyPanelCubbyVm();
            // The new tree only serves as a template: its nodes are merged into the live tree, so
            // existing nodes whose Toy still matches stay in place.
            SyncChildren(InputBucketVm, newVm); //This should sinc the children 

            // The refresh runs after the merge so that it reaches the nodes now in the live tree;
            // the root itself is not refreshed here.
            foreach (PropertyPanelInputBucketVm child in InputBucketVm.Children.OfType<PropertyPanelInputBucketVm>())
            {
                refreshChildren(child);
            }
        }

        /// <summary>
        /// Merges newVm's children into workingVm's by Toy, recursing into matched pairs. Entries
        /// missing from newVm are removed, new ones are added, and the order is then made to follow
        /// newVm. Change events on the UI thread are switched off for the whole merge and back on
        /// at the end.
        /// </summary>
        private void SyncChildren(PropertyPanelInputBucketVm workingVm, PropertyPanelInputBucketVm newVm)
        {
            //Remove missing
            workingVm.Children.ShutOffCollectionChangedEventsOnUiThread = true;

            foreach (PropertyPanelInputBucketVm child in workingVm.Children) //iterate through the children to remove the ones not matching
            {
                PropertyPanelInputBucketVm propBucket = newVm.Children.FirstOrDefault(c => c.Toy == child.Toy);
                if (propBucket == null)
                {
                    //this should happen because the list should already refresh on its own
                    workingVm.Children.Remove(child);
                    continue;
                }

                SyncChildren(child, propBucket);
            }

            //Add new
            foreach (PropertyPanelInputBucketVm child in newVm.Children)
            {
                PropertyPanelInputBucketVm propBucket = workingVm.Children.FirstOrDefault(c => c.Toy == child.Toy);
                if (propBucket == null)
                {
                    //this should happen when a new reference is added
                    workingVm.Children.Add(child);
                    continue;
                }

                SyncChildren(propBucket, child);
            }

            workingVm.Children.ReorderSafeObservableUsingMoveMethod(newVm.Children.ToList(),
                                                                    (cvm1, cvm2) => cvm1?.Toy == cvm2?.Toy);
            workingVm.Children.ShutOffCollectionChangedEventsOnUiThread = false;
        }

        public override void ProcessorRefresh()
        {
            // The tree is brought up to date before the base refresh runs.
            UpdatePropertyPanelCubbyVm();
            base.ProcessorRefresh();
        }

        internal class CubbyVmPropPanelEqualityComparer : IEqualityComparer<ICubbyViewModel>
        {
            public bool Equals(ICubbyViewModel x, ICubbyViewModel y)
            {
                // Two view models are equal when their toys compare equal with ==, so distinct
                // view models for the same toy count as one in Intersect.
                return x?.GetToy() == y?.GetToy();
            }

            public int GetHashCode(ICubbyViewModel obj)
            {
                // The hash comes from the same toy that Equals compares, so equal pairs land in
                // the same hash bucket.
                return obj.GetToy().GetHashCode();
            }
        }
    }
}
