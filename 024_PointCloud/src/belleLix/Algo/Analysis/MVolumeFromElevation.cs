/*
 * Declares an empty public class with only a default constructor.
 */
namespace belleLix.Algo.Analysis
{
  public class MVolumeFromElevation
  {
    public MVolumeFromElevation()
    {
    }
  }
}
