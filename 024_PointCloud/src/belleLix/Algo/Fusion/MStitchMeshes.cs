/*
 * Declares an empty public class with nothing but a constructor.
 */
namespace belleLix.Algo.Fusion
{
  public class MStitchMeshes
  {
    public MStitchMeshes()
    {
    }
  }
}
