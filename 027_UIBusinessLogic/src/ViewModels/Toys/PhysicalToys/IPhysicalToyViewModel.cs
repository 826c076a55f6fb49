using CommonServiceLocator;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.BusinessLogic.DisplayProperties;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
    /// <summary>
    /// Base interface for all physical Toys
    /// </summary>
    public interface IPhysicalToyViewModel : ICalloutProvider, IDimensionableToyViewModel, IColorableToyViewModel
    {
        /// <summary>
        /// Gets a unit vector display property where the unit vector is the normal of the given toy.
        /// </summary>
        /// <returns>The display property containing the unit vector.</returns>
        UnitVectorValue GetNormalDisplayProperty();

        /// <summary>
        /// Gets a button value that allows toggling the direction of the given toy.
        /// </summary>
        /// <returns>The button value that toggles the direction of this toy. </returns>
        ButtonValue GetReverseDirectionButtonValue();

        /// <summary>
        /// Gets a unit vector display property with the unit vector representing the direction of this toy.
        /// </summary>
        /// <returns>The display property containing the unit vector.</returns>
        UnitVectorValue GetDirectionDisplayProperty();

        /// <summary>
        /// A flag indicating if this toy should be rendered always on top.
        /// </summary>
        bool AlwaysOnTop { get; set; }
    }
}
