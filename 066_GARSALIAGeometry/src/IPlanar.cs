namespace GARSALIA.Geometry
{
    /// <summary>
    /// Something that lies in, or defines, a plane.
    /// </summary>
    public interface IPlanar
    {
        Plane GetPlane();

        void ReverseNormalDirection();
    }
}
