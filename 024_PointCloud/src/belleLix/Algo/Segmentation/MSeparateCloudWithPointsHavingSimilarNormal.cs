/*
 * Declares a public class containing nothing but a parameterless constructor.
 */
namespace belleLix.Algo.Segmentation
{
  public class MSeparateCloudWithPointsHavingSimilarNormal
  {
    public MSeparateCloudWithPointsHavingSimilarNormal()
    {
    }
  }
}
