/*
 * Reads the three stored values in a fixed order and hands them to the working settings type,
 * filling any gaps with defaults.
 */
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;

namespace UI.BusinessLogic.Bindables;

/// <summary>
/// Colorization settings as saved by older files; kept only so they can still be read.
/// ConvertToNewType turns them into <see cref="WorkingColorizerSettings"/>.
/// </summary>
[Blur("ColorizationSettingsBindable")]
public class ColorizationSettingsBindable : IBlurSerializable
{
    private readonly StopCreationMethod _creationMethod;
    private readonly DynamicColorizerSettings _dynamicColorizerSettings;
    private readonly FixedColorizerSettings _fixedColorizerSettings;

    protected ColorizationSettingsBindable(BlurSerializer s)
    {
        // Fields are read in the same order Serialize writes them (creation method, dynamic,
        // fixed), so changing either order breaks the reading of saved data.
        _creationMethod = s.Read<StopCreationMethod>();
        _dynamicColorizerSettings = (DynamicColorizerSettings)s.ReadObject();
        _fixedColorizerSettings = (FixedColorizerSettings)s.ReadObject();
    }

    public void Serialize(BlurSerializer s)
    {
        s.Write(_creationMethod);
        s.Write(_dynamicColorizerSettings);
        s.Write(_fixedColorizerSettings);
    }

    /// <summary>
    /// A null sub-settings object becomes a fresh default instance, and the result always gets the
    /// role None.
    /// </summary>
    public WorkingColorizerSettings ConvertToNewType() =>
        new WorkingColorizerSettings(_creationMethod, _dynamicColorizerSettings ?? new DynamicColorizerSettings(),
            _fixedColorizerSettings ?? new FixedColorizerSettings(), SettingsProfileRole.None);
}
