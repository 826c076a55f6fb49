namespace UI.Interfaces.Data;

public enum GroupNodeName
{
    /// <summary>
    /// Names the fixed group nodes the tree can contain.
    /// </summary>
    AlignmentsNode,
    InstrumentsNode,
    WatchWindowsNode,
    Alignments,
    FitAndAnalysisTree,
    Instruments,
    MainInspectionPlan,
    Watch_Window,
    WatchWindows,
    WidgetsAndModelling
}
