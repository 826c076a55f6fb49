using System.Collections.Generic;
using CommonServiceLocator;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
    /// <summary>
    /// Interface that extends <see cref="IColorableToyViewModel"/> for toys that can have dimensions displayed.
    /// </summary>
    public interface IDimensionableToyViewModel : IColorableToyViewModel
    {
        /// <summary>
        /// Gets a list of all dimensions that have been added to this toy, as well as those allowed by the tolerance, taken by this toy.
        /// </summary>
        List<DimensionableCharacteristic> GetDimensions();

        /// <summary>
        /// The LabelManager used to manage dimension labels.
        /// </summary>
        LabelManager LabelManager { get; }

        /// <summary>The height the dimension labels should be using.</summary>
        double DimensionLabelSize { get; }
    }
}
