namespace GARSALIA.Core.Tolerance
{
    /// <summary>
    /// A range of nominal values [Low, High) that one tolerance table row covers.
    /// </summary>
    public interface INominalRange : ICsvConvertible, IBlurSerializable
    {
        bool ValueInRange(double value);

        void ConvertToDesiredUnits(Func<double, double> convert);
    }
}
