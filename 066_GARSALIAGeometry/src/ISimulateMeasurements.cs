using GARSALIA.Core;

namespace GARSALIA.Geometry
{
    /// <summary>
    /// Geometry that can make simulated measured points (and their normals) on itself.
    /// </summary>
    public interface ISimulateMeasurements
    {
        (List<NVector3>, List<NVector3>) SimulateMeasurements(double measurementSpacing, double noiseMagnitude, double planarOffset, double radialOffset);
    }
}
