/*
 * Declares a public class whose sole member is a default constructor.
 */
namespace belleLix.Algo.Reconstruction
{
  public class MSphericalMesh
  {
    public MSphericalMesh()
    {
    }
  }
}
