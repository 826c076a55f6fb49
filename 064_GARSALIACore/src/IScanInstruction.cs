namespace GARSALIA.Core
{
    /// <summary>
    /// One thing to scan with its spacing settings.
    /// </summary>
    public interface IScanInstruction : IActionParameter, IScalableParameter, ITransformableParameter
    {
        IRangedDoubleWithUnits ptToPt { get; set; }
        IActionParamBool getsScanned { get; set; }
        bool hasPtsToScan { get; }
        ScanType scanType { get; }
        IHavePtsParameter AddPerimeterToScan(Perimeter perim);
        IHavePtsParameter AddPointsToScan(List<NVector3> pts);
    }
}
