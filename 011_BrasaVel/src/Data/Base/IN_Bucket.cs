/*
 * Wraps an input-bucket view model for scripts and lets them place data items into the bucket. Add
 * and AddCollection follow the same path: they check that the view model's toy is an InputBucket,
 * take each data item's toy, wrap it in a new Cubby and attach that Cubby as a child of the
 * bucket.
 */
using GARSALIA.Data.Framework;
using System;
using System.Collections.Generic;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.Scripting;
using GARSALIA.Data.Metrology;

namespace BrasaVel.Data.Base
{
    [ExposeToScripting("Input bucket")]
    public class IN_Bucket : IN_DataTyped<InputBucketViewModel>
    {
        public IN_Bucket() : base() { }

        public IN_Bucket(InputBucketViewModel item) : base(item)
        {
        }

        /// <summary>
        /// Add a single item as an input.
        /// </summary>
        [ScriptableMethod("Add a single item as an input.")]
        public void Add(IN_Data dataItem)
        {
            // When the toy is not an InputBucket, the call does nothing and reports no error.
            if (ViewModel.Toy is InputBucket toy)
            {
                var vmToy = dataItem?.Object.GetToy();
                // A null data item, or one whose lookup yields no toy, is skipped silently.
                if (vmToy != null)
                {
                    var cubby = new Cubby(vmToy);
                    toy.AddChild(cubby);
                }
            }
        }

        /// <summary>
        /// Add a collection of items as inputs.
        /// </summary>
        public void AddCollection(IEnumerable<IN_Data> dataItems)
        {
            if (ViewModel.Toy is InputBucket toy)
            {
                // A null collection throws in the foreach, while a null entry is skipped as in
                // Add.
                foreach (var dataItem in dataItems)
                {
                    var vmToy = dataItem?.Object.GetToy();
                    if (vmToy != null)
                    {
                        var cubby = new Cubby(vmToy);
                        toy.AddChild(cubby);
                    }
                }
            }
        }

        public void Clear()
        {
            var toy = Object?.GetToy() as InputBucket;
        }
    }
}
