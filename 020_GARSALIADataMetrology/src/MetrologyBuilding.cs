/*
 * Persists a building's display converter and settings repository through the Blur serializer,
 * writing and reading both after the base Building state.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// Metrology building.
/// </summary>
[Blur("MetrologyBuilding", 69)]
public partial class MetrologyBuilding : Building
{

    private readonly DisplayConverter converter;
    private bool _disposed = false;

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        // Write order must match the read order in the deserializing constructor, or fields
        // misalign.
        s.Write(converter);
        s.Write(settingsBucket);
    }

    #region Serialization

    /// <summary>
    /// A fresh repository for new instances, replaced when deserializing.
    /// </summary>
    private SettingsRepository settingsBucket = new SettingsRepository();

    protected MetrologyBuilding(BlurSerializer s) : base(s)
    {
        converter = (DisplayConverter)s.ReadObject();
        settingsBucket = (SettingsRepository)s.ReadObject();
    }

    #endregion
}
