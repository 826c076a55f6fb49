/*
 * View model for a regional callout on a drawing. It adds a region radius to the base callout view
 * model, read from the callout's inner view model when that is a regional value view model.
 */
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Interfaces.UI;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
    [Blur]
    public class DrawingRegionalCalloutToyViewModel : DrawingCalloutToyViewModel
    {
        /// <summary>
        /// Constructor Reqired for Serialization.
        /// </summary>
        public DrawingRegionalCalloutToyViewModel(DrawingCallout toy, IFacade facade)
            : base(toy, facade)
        { }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        public DrawingRegionalCalloutToyViewModel(DrawingRegionalCalloutToyViewModel source)
            : base(source)
        { }

        protected DrawingRegionalCalloutToyViewModel(BlurSerializer s)
            : base(s)
        { }

        /// <summary>
        /// Null when CalloutVm is absent or is some other view model type.
        /// </summary>
        public CalloutRegionalValueToyViewModel? RegionalCalloutVm { get { return CalloutVm as CalloutRegionalValueToyViewModel; } }

        /// <summary>
        /// Read-only pass-through that is null whenever RegionalCalloutVm is null.
        /// </summary>
        [Property(PreferedTemplate = "UpDownLabelLeft", Intersectable = true, Order = 2)]
        public LengthIterator RegionRadius { get { return RegionalCalloutVm?.RegionRadius; } }
    }
}
