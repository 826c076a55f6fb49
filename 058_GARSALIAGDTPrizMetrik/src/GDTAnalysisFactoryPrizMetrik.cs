/*
 * Builds one PrizMetrikGDTAnalysis in the static constructor and returns that same object from
 * every GetInstance call.
 */
namespace GARSALIA.GDT.PrizMetrik;

public static class GDTAnalysisFactoryPrizMetrik
{
    private static readonly PrizMetrikGDTAnalysis Instance;

    public static IGDTAnalysis GetInstance() => Instance;

    static GDTAnalysisFactoryPrizMetrik()
    {
        Instance = new PrizMetrikGDTAnalysis();
    }
}
