/*
 * Declares an empty public class exposing just a default constructor.
 */
namespace belleLix.Algo.Deformation
{
  public class MSubdivideMesh
  {
    public MSubdivideMesh()
    {
    }
  }
}
