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
