namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// A tolerance that is either user defined or taken from the general tables. Reads give the
    /// active tolerance, writes go to the user-defined one.
    /// </summary>
    public interface IToleranceSettings : ISetHighTolerance
    {
        ToleranceDefinedBy ToleranceDefinedBy { get; set; }

        ISetHighTolerance UserDefinedTolerance { get; }

        IHighTolerance ActiveTolerance { get; }

        IGeneralToleranceSettings GeneralToleranceSettings { get; }

        void Set(IToleranceSettings toleranceSettings);
    }
}
