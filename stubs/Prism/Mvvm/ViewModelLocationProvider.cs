// Stand-in for Prism.Mvvm.ViewModelLocationProvider of Prism.
namespace Prism.Mvvm
{
    /// <summary>
    /// Finds a view's view model by name (Views.XView to ViewModels.XViewModel) and makes it with the factory set.
    /// </summary>
    public static class ViewModelLocationProvider
    {
        private static Func<Type, object> _defaultViewModelFactory = Activator.CreateInstance;

        public static void SetDefaultViewModelFactory(Func<Type, object> viewModelFactory)
        {
            _defaultViewModelFactory = viewModelFactory ?? throw new ArgumentNullException(nameof(viewModelFactory));
        }

        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContextCallback)
        {
            var viewType = view.GetType();
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            name += name.EndsWith("View") ? "Model" : "ViewModel";
            var viewModelType = viewType.Assembly.GetType(name) ?? Type.GetType($"{name}, {viewType.Assembly.FullName}");
            if (viewModelType != null)
            {
                setDataContextCallback(view, _defaultViewModelFactory(viewModelType));
            }
        }
    }
}
