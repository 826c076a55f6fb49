/*
 * Declares a public class whose only member is its constructor.
 */
namespace belleLix.Algo.Manufacturing
{
  public class MSoftJaw
  {
    public MSoftJaw()
    {
    }
  }
}
