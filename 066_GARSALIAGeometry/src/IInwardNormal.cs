namespace GARSALIA.Geometry
{
    /// <summary>
    /// A closed or curved geometry whose surface normals may point inward instead of outward.
    /// </summary>
    public interface IInwardNormal
    {
        bool InwardPositiveNormals { get; set; }
    }
}
