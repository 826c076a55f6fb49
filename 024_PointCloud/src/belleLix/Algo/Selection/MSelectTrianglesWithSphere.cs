/*
 * Declares a public class exposing just a parameterless constructor.
 */
namespace belleLix.Algo.Selection
{
  public class MSelectTrianglesWithSphere
  {
    public MSelectTrianglesWithSphere()
    {
    }
  }
}
