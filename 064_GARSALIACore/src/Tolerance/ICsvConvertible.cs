namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// Values as one CSV row; null is an empty (NULL) cell.
    /// </summary>
    public interface ICsvConvertible
    {
        double?[] GetCSV();

        void SetFromCSV(double?[] csv);
    }
}
