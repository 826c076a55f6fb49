namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// One row of a general tolerance table: a nominal range and a tolerance per class.
    /// </summary>
    public interface IToleranceRow<TToleranceClass> : ICsvConvertible, IBlurSerializable
    {
        INominalRange NominalRange { get; }

        IHighTolerance GetTolerance(TToleranceClass toleranceClass);

        void ConvertToDesiredUnits(Func<double, double> convert);

        /// <summary>The classes in the order of the tolerance columns of GetCSV.</summary>
        TToleranceClass[] GetCsvHeaders();
    }
}
