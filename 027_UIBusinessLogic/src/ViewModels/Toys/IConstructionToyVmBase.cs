using System.Runtime.CompilerServices;
using System.Windows.Media.Media3D;
using CommonServiceLocator;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using GARSALIA.Fitting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.InstrumentInterfaces;

namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// The base construction toy view model interface.
    /// </summary>
    public interface IConstructionToyVmBase : IToyViewModel
    {
        /// <summary>Gets or sets the symbol for display only (constructions located at geometry but not manually saved)</summary>
        LocationMarker TemporaryCadMarker { get; set; }
        
        /// <summary>Gets the available geometry types that apply to this construction.</summary>
        /// <remarks>Global behavior toggle setting only applied to geometry constructions.</remarks>
        SelectableValue<SwappableBehavior> GeometryType { get; }
    }
}
