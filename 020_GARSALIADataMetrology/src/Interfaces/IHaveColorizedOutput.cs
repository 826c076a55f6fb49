/*
 * Interfaces for toys whose results can be shown as colors. A data object supplies the values to
 * colorize, and an owner with tolerances hands out such data per PrescribedChild role and lists
 * the roles it supports. A settings variant adds an IOutputSettings that switches output on or off
 * per role, and is told when those settings change.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Interfaces;

public interface IHaveColorizableData : IExposeToy, IBlurSerializable
{
    /// <summary>
    /// CanBeNull marks that callers must handle a null list.
    /// </summary>
    [CanBeNull]
    List<double> GetAllValuesToColorize();
}

public interface IHaveColorizedOutput : IToyWithToleranceDeviation, ISetToleranceDeviationProvider, ISetToleranceProvider, IToleranceProvider<ISetHighTolerance>, IToleranceProvider<ISetToleranceDeviation>
{
    /// <summary>
    /// May also return null, for example for a role without output.
    /// </summary>
    [CanBeNull]
    IHaveColorizableData GetColorizableOutput(PrescribedChild role);

    List<PrescribedChild> ColorizedOutputTypes { get; }

}

public interface IHaveColorizedOutputSettings : IHaveColorizedOutput, IBlurSerializable
{
    IOutputSettings OutputSettings { get; }

    /// <summary>
    /// This should reset all computed values and create OutputSetting for the given type
    /// based on the input settings (using    type.GetInputsForOutput().CloneDeep())
    /// </summary>     
    void OnOutputSettingsChanged(Building bld, PrescribedChild type);
}

public interface IOutputSettings
{
    void SetMakeOutput(bool val, PrescribedChild type);
    bool GetMakeOutput(PrescribedChild chk);

    bool CanMakeOutput(PrescribedChild chk);
}
