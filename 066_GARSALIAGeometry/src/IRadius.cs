namespace GARSALIA.Geometry
{
    /// <summary>
    /// Something with a radius.
    /// </summary>
    public interface IRadius
    {
        double Radius { get; }
    }
}
