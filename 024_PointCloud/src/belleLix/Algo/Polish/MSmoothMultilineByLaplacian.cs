/*
 * Declares an empty public class with just a parameterless constructor.
 */
namespace belleLix.Algo.Polish
{
  public class MSmoothMultilineByLaplacian
  {
    public MSmoothMultilineByLaplacian()
    {
    }
  }
}
