namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// Tolerance settings with typed active and user-defined tolerances.
    /// </summary>
    public interface IToleranceSettingsBase<TActiveTolerance, TToleranceFromUser> : IToleranceSettings
        where TActiveTolerance : IHighTolerance
        where TToleranceFromUser : TActiveTolerance, ISetHighTolerance
    {
        new TToleranceFromUser UserDefinedTolerance { get; }

        new TActiveTolerance ActiveTolerance { get; }

        /// <summary>Copies the values into the existing user-defined tolerance.</summary>
        void SetUserDefined(TToleranceFromUser toleranceFromUser);
    }
}
