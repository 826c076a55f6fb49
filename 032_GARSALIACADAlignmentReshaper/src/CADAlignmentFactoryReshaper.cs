/*
 * Hands out one shared CADAlignmentReshaper as an ICADAlignment; the static constructor creates it
 * before first use.
 */
using System.Composition;

namespace GARSALIA.CADAlignment.Reshaper;
public static class CADAlignmentFactoryReshaper
{
    private static readonly CADAlignmentReshaper Instance;

    /// <summary>
    /// Every call returns the same object, so any state it holds is shared by all callers.
    /// </summary>
    public static ICADAlignment GetInstance()
    {
        return Instance;
    }

    static CADAlignmentFactoryReshaper()
    {
        Instance = new CADAlignmentReshaper();
    }
}
