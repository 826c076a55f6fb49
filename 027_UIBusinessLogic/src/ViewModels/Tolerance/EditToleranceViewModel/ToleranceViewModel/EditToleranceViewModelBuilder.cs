/*
 * Picks the editor view model for a tolerance display factory, and checks whether a set of
 * tolerances can be intersected.
 */
using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using UI.BusinessLogic.Factory.Tolerance;
using UI.Interfaces;
using UI.Interfaces.Data;

// ReSharper disable CanSimplifyIsAssignableToType

namespace UI.BusinessLogic.ViewModels.Tolerance.EditToleranceViewModel.ToleranceViewModel
{
    public static class EditToleranceViewModelBuilder
    {
        public static IEditToleranceViewModel Create(IToleranceDisplayFactory tolFactory, IFacade facade)
        {
            // Nominally defined factories get a ToleranceSettingsViewModel. Otherwise a deviation
            // factory gets a ToleranceDeviationViewModel that can ask the facade to refresh, and
            // any other factory gets a plain ToleranceViewModel.
            if (NominallyDefinedToleranceFactoryBuilder.CanCreateNominallyDefinedFactory(tolFactory, out var nomFactory))
            {
                return CreateEditToleranceSettingsVm(tolFactory, nomFactory, facade);
            }
            return CreateEditToleranceVm(tolFactory, facade);
        }

        private static ToleranceSettingsViewModel CreateEditToleranceSettingsVm(IToleranceDisplayFactory tolFactory,
            INominallyDefinedToleranceDisplayPropsFactory nomFactory, IFacade facade)
        {
            return new ToleranceSettingsViewModel(facade, nomFactory, tolFactory);
        }

        private static IEditToleranceViewModel CreateEditToleranceVm(IToleranceDisplayFactory factory, IFacade facade)
        {
            return factory as IToleranceDeviationDisplayFactory is {} deviationFactory ?
                new ToleranceDeviationViewModel(deviationFactory, facade.RequestRefresh) :
                new ToleranceViewModel(factory);
        }

        /// <summary>
        /// Returns true for an empty list, for a list made only of IToleranceSettings, and for a
        /// list with no IToleranceSettings at all. In a mixed list, every IToleranceSettings entry
        /// must be defined by User. For example, one User-defined settings plus one other tolerance
        /// gives true, while one non-User settings plus one other tolerance gives false.
        /// </summary>
        public static bool CanIntersectTolerance(List<ISetHighTolerance> tolerances)
        {
            var isoToleranced = tolerances.OfType<IToleranceSettings>().ToList();

            bool AllAreIsoToleranced() => isoToleranced.Count == tolerances.Count;

            bool NoneAreIsoToleranced() => isoToleranced.Count == 0;

            bool AnyIsoToleranceAreCustom() => isoToleranced.All(i => i.ToleranceDefinedBy == ToleranceDefinedBy.User);

            if (NoneAreIsoToleranced() || AllAreIsoToleranced() )
            {
                return true;
            }

            return AnyIsoToleranceAreCustom();
        }
    }
}
