namespace UI.Interfaces.Data;

public enum GroupNodeName
{
    /// <summary>
    /// Names the fixed group nodes the tree can contain.
    /// </summary>
    AlignmentsNode,
    InstrumentsNode,
    WatchWindowsNode,
    FitAndAnalysisTree,
    // The grouping command's and the creating commands' names for the groups above.
    Alignments = AlignmentsNode,
    Instruments = InstrumentsNode,
    WatchWindows = WatchWindowsNode,
    WidgetsAndModelling = AlignmentsNode,
    MainInspectionPlan = InstrumentsNode,
    Watch_Window = WatchWindowsNode
}
