using GARSALIA.Core;
using PM = PrizMetrik;

namespace GARSALIA.Fitting.Geometry.PrizMetrik;

/// <summary>
/// Factory class for creating IGeomFitProvider interfaces to use Prizmetrik Type Geometry functions
/// in GeomFit Best Fit Functions.  
/// </summary>
/// <remarks>
/// User code should get the interface to the PrizMetrikGeomFitProvider through this class using:
/// IGeomFitProvider provider = GeomFitProviderFactoryPrizMetrik.GetInstance();
/// </remarks>
public static class GeomFitProviderFactoryPrizMetrik
{
    #region Fields

    /// <summary>
    /// One shared fit provider is handed out to every caller of GetInstance.
    /// </summary>
    private static readonly PrizMetrikGeomFitProvider Instance;

    #endregion Fields

    #region Methods

    public static IGeomFitProvider GetInstance()
    {
        return Instance;
    }

    #endregion Methods

    #region Constructors

    /// <summary>
    /// Created once by the runtime before first use, so GetInstance never returns null.
    /// </summary>
    static GeomFitProviderFactoryPrizMetrik()
    {
        Instance = new PrizMetrikGeomFitProvider();
    }

    #endregion Constructors
}
