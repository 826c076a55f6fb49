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
    /// The ComponentDirection enum is used to indicate the direction used for the component distance.
    /// </summary>
    public enum ComponentDirection
    {
        /// <summary>
        /// Distance measured along the full separation between the components, not along a single
        /// axis.
        /// </summary>
        Overall,
        /// <summary>
        /// Only the X component of the separation is used as the distance.
        /// </summary>
        X,
        /// <summary>
        /// Only the Y component of the separation is used as the distance.
        /// </summary>
        Y,
        /// <summary>
        /// Only the Z component of the separation is used as the distance.
        /// </summary>
        Z
    }
}
