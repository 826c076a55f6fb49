using CommonServiceLocator;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys
{
    /// <summary>
    /// Base interface for all supported Toys
    /// </summary>
    public interface IDirectionalToyViewModel : IToyViewModel
    {
        /// <summary>
        /// Gets or sets a flag indicating whether to draw the direction of this toy.
        /// </summary>
        bool DrawDirection { get; set; }
    }
}
