using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.EventServices;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Modeling;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.BestFit;
using UI.BusinessLogic.ViewModels.Behaviors.Tolerance;
using UI.BusinessLogic.ViewModels.Dialogs.Alignments;
using UI.BusinessLogic.ViewModels.Dialogs.Archetype;
using UI.BusinessLogic.ViewModels.Dialogs.ItemDescriptions;
using UI.BusinessLogic.ViewModels.Toys.Buckets;
using UI.BusinessLogic.ViewModels.Toys.Constructions;
using UI.Interfaces;
using UI.Interfaces.Archetype;
using UI.Interfaces.DimensionWidthProvider;
using UI.Interfaces.Services;
using UI.Interfaces.Toys.Buckets;
using UI.Localization.DetailsPage;
using UI.Localization.DimensionOptions;
using UI.Localization.Dimensions;
using UI.Localization.GlobalResources;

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
