/*
 * A view model for a colorized-output toy that also has a tolerance provider. It returns colorizer
 * settings, and their view model, which may be null, for a given prescribed child role.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;

public interface IProvideColorizationSettingsViewModel :
    IToyViewModel<IHaveColorizedOutput>, 
    IHaveToleranceProvider, 
    IHaveAccessToToyThatCreatesColorizedOutput,
    IExposeToy, 
    IExposeToy<Toy>
{
    WorkingColorizerSettings GetColorizerSettings(PrescribedChild role);
    [CanBeNull] IWorkingColorizerSettingsViewModel GetColorizerSettingsViewModel(PrescribedChild role);
}
