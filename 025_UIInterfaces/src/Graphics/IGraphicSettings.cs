using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Interfaces;
using GARSALIA.Graphics;
using UI.Data.Data;

namespace UI.Interfaces.Graphics;

public interface IGraphicSettings : IBlurSerializable
{
    /// <summary>
    /// Called after the settings have been restored from serialized form.
    /// </summary>
    void OnRestored();

    DisplayMode DisplayMode { get; set; }
    Projection ProjectionMode { get; set; }

    bool ShowNavAxis { get; set; }

    /// <summary>
    /// View toggle.
    /// </summary>
    bool RelativeToWorkingFrame { get; set; }

    bool EyeDomeLightingEnabled { get; set; }

    bool ShowFpsMeter { get; set; }

    bool ShowProbes { get; set; }

    bool ShowCallouts { get; set; }

    /// <summary>
    /// Show point normals
    /// </summary>
    bool DrawNormals { get; set; }

    /// <summary>
    /// Show point labels
    /// </summary>
    bool DrawPointLabels { get; set; }

    bool EnableOrbitOperator { get; set; }
        
    CameraState CameraState { get; set; }

    // These aren't settings, they are state so they don't come along on Restore.
    GarsaliaThreadSafeHashSet<IHaveColorizableData> VisibleColorbarProviders { get; }

    /// <summary>
    /// Colorization is tracked per colorizable item; the getter and setter below read and write
    /// this map.
    /// </summary>
    IDictionary<IRegionalValues, ColorizationMode> ToyColorizationSettings { get; }
    ColorizationMode CurrentColorizationMode(IRegionalValues colorizableToy);
    void SetColorizationMode(IRegionalValues colorableToy, ColorizationMode mode);
    bool IsColorbarVisible(Toy settingsProvider);
}
