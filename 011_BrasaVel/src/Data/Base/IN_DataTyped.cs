using UI.Interfaces.Data;

namespace BrasaVel.Data.Base
{
    /// <summary>
    /// Script wrapper of a project item whose view model has the given type.
    /// </summary>
    public class IN_DataTyped<TViewModel> : IN_Data where TViewModel : IToyViewModel
    {
        public IN_DataTyped()
        {
        }

        public IN_DataTyped(TViewModel viewModel) : base(viewModel)
        {
        }

        public IN_DataTyped(string path) : base(path)
        {
        }

        public IN_DataTyped(IFacade facade, string path) : base(facade, path)
        {
        }

        public IN_DataTyped(IN_Data other) : base(other)
        {
        }

        /// <summary>
        /// The wrapped view model; default when the item is missing or of another type.
        /// </summary>
        public TViewModel ViewModel => Object is TViewModel viewModel ? viewModel : default;
    }
}
