/*
 * Gives a colorized-output view model its working colorizer settings view model and its
 * colorizable output, either of which may be null, along with the toy that produces the output.
 */
namespace UI.Interfaces.Data;

using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Interfaces;

public interface IProvideValuesForColorizedOutputVm : IHaveAccessToToyThatCreatesColorizedOutput,
                                                      IExposeToy,
                                                      IExposeToy<Toy>
{
    [CanBeNull]
    IWorkingColorizerSettingsViewModel WorkingColorizerSettingsVm { get; }

    [CanBeNull]
    IHaveColorizableData GetColorizableOutput();
}
