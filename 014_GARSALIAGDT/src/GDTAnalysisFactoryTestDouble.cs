/*
 * Hands out one shared GDTAnalysisTestDouble, built once by the static constructor, as the
 * IGDTAnalysis that every GetInstance call returns.
 */
namespace GARSALIA.GDT;

public static class GDTAnalysisFactoryTestDouble
{
    #region Private Fields
    
    private static readonly GDTAnalysisTestDouble Instance;

    #endregion

    #region Public Methods

    public static IGDTAnalysis GetInstance() => Instance;

    #endregion

    #region Private Constructors

    static GDTAnalysisFactoryTestDouble()
    {
        Instance = new();
    }

    #endregion
}
