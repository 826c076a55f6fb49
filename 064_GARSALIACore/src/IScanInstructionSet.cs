namespace GARSALIA.Core
{
    /// <summary>
    /// The scan instructions of a scan action, with their accuracy.
    /// </summary>
    public interface IScanInstructionSet : IActionParameter
    {
        IActionParamStringList accuracy { get; set; }
        bool HasThingsToScan { get; }
        List<IScanInstruction> ThingsToScan { get; }
        void AddScanInstruction(IScanInstruction thingToScan);
        void ClearThingsToScan();
    }
}
