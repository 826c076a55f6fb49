using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry.PrizMetrik;

/// <summary>
/// Factory class for creating IGeomMathProvider interfaces to use Prizmetrik Type Geometry functions
/// in Math Functions.  
/// </summary>
/// <remarks>
/// User code should get the interface to the PrizMetrikGeomMathProvider through this class using:
/// IGeometryMathProvider provider = GeomMathProviderFactoryPrizMetrik.GetInstance();
/// </remarks>
public static class GeomMathProviderFactoryPrizMetrik
{
    #region Fields 

    /// <summary>
    /// One shared provider serves every caller; it holds no per-call state beyond its fixed units
    /// profile.
    /// </summary>
    private static readonly PrizMetrikGeomMathProvider Instance;

    #endregion Fields 

    #region Constructors 

    /// <summary>
    /// The static constructor runs once, before the first GetInstance call, so the instance is
    /// never null there.
    /// </summary>
    static GeomMathProviderFactoryPrizMetrik()
    {
        Instance = new PrizMetrikGeomMathProvider();
    }

    #endregion Constructors 

    #region Methods 

    public static IGeometryMathProvider GetInstance()
    {
        return Instance;
    }

    #endregion Methods 
}
