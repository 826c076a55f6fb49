/*
 * View model for a drawing item that wraps another toy. It resolves the wrapped toy's view model
 * on demand and builds copy containers for paste. When the wrapped view model does not exist yet,
 * it registers a callback that requests a refresh of this view model once the toy is wrapped.
 */
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings
{
    [Blur]
    public class DrawingItemWithToyViewModel : DrawingItemBaseToyViewModel
    {
        /// <summary>
        /// Constructor Reqired for Serialization.
        /// </summary>
        public DrawingItemWithToyViewModel(DrawingItemWithToy toy, IFacade facade)
            : base(toy, facade)
        { }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        public DrawingItemWithToyViewModel(DrawingItemWithToyViewModel source)
            : base(source)
        { }

        protected DrawingItemWithToyViewModel(BlurSerializer s)
            : base(s)
        { }


        public override string IconResource { get { return "DrawingIcon"; } }



        public IToyViewModel? ItemToyViewModel
        {
            get
            {
                // Returns null when Toy is not a DrawingItemWithToy or when it has no items toy.
                var toy = (Toy as DrawingItemWithToy)?.GetItemsToy();
                if (toy == null)
                {
                    return null;
                }

                var vm = toy.GetViewModel(Facade);
                if (vm == null)
                {
                    // The getter still returns null this time. The callback only requests a
                    // refresh of this view model, so the property can be read again once the
                    // wrapped view model exists.
                    Facade.ViewModelManager.OnToyWrapped(toy, RefreshWhenWrapped);

                    void RefreshWhenWrapped(IToyViewModel toyVm)
                    {
                        Facade.RequestRefresh(this);
                    }
                }

                return vm;
            }
        }

        /// <summary>
        /// The copy gets a new toy with the same name and a copied view model pointing at that new
        /// toy. DataToy refers to the existing items toy, not a copy of it.
        /// </summary>
        public override DrawingItemCopyContainer MakeCopyContainerForPaste()
        {
            var newToy = new DrawingItemWithToy() { Name = Toy.Name };
            return new DrawingItemWithToyCopyContainer()
            {
                ViewModel = new DrawingItemWithToyViewModel(this) { Toy = newToy },
                Toy = newToy,
                DataToy = ((DrawingItemWithToy)Toy).GetItemsToy()
            };
        }
    }

    /// <summary>
    /// Extends the base copy container with the wrapped data toy.
    /// </summary>
    public class DrawingItemWithToyCopyContainer : DrawingItemCopyContainer
    {
        public MetrologyBuildingToy DataToy { get; set; }
    }
}
