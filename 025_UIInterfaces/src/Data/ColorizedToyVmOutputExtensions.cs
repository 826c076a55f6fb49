/*
 * Collects the colorizer settings view models reachable from toy view models. A view model that
 * provides colorization settings gives one settings view model per colorized output type of its
 * toy. If it doesn't, one that provides colorized values gives its single working settings view
 * model. Any other view model gives none.
 */
using GARSALIA.Data.Metrology.Interfaces;

namespace UI.Interfaces.Data
{
    public static class ColorizedToyVmOutputExtensions
    {
        public static List<IWorkingColorizerSettingsViewModel> GetAllColorizerSettingsViewModels(this IToyViewModel toyViewModel)
        {
            var colorizerSetViewModel = new List<IWorkingColorizerSettingsViewModel>();
            if (toyViewModel is IProvideColorizationSettingsViewModel toyVmWithColorizationSettings)
            {
                colorizerSetViewModel = toyVmWithColorizationSettings.Toy.ColorizedOutputTypes
                                            .Select(role => toyVmWithColorizationSettings.GetColorizerSettingsViewModel(role)).ToList();
            }
            else if (toyViewModel is IProvideValuesForColorizedOutputVm cvm)
            {
                colorizerSetViewModel.Add(cvm.WorkingColorizerSettingsVm);
            }


            // Drops nulls. Distinct uses the view models' default equality, so an instance
            // returned for two output types appears only once.
            return colorizerSetViewModel.Where(cvm => cvm != null).Distinct().ToList();
        }
        public static List<IWorkingColorizerSettingsViewModel> GetAllColorizerSettingsViewModels(this List<IToyViewModel> toyViewModels)
        {
            // Distinct runs only per view model, so a duplicate that comes from two different toy
            // view models is kept.
            return toyViewModels.SelectMany(GetAllColorizerSettingsViewModels).ToList();
        }
      


    }
}
