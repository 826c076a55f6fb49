using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;

namespace UI.BusinessLogic.ViewModels.Toys.Alignments
{
    /// <summary>
    /// The BucketType enum is used to indicate the type of Bucket being edited.
    /// </summary>
    public enum BucketType
    {
        /// <summary>
        /// The bucket being edited holds the measured (actual) items, not the reference items.
        /// </summary>
        Actual,
        /// <summary>
        /// The bucket being edited holds the reference items that the actual items are compared
        /// against.
        /// </summary>
        Reference
    }
}
