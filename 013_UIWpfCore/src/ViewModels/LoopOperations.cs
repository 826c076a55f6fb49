namespace UI.WpfCore.ViewModels
{
    /// <summary>
    /// Operations the exception-hunting loop can run on each file; <see cref="LoopOperationFactory"/> builds them.
    /// </summary>
    public enum LoopOperations
    {
        DeleteAllAndUndo,
        DeleteAll,
        FitGraphics,
        LoadAllInPropPanel,
        LoadAllInCriteriaPanel,
        NewFile,
        ScrollThroughTree,
        RunThroughPlayActions,
    }
}
