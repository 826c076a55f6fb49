/*
 * Implements IMSelectionStatic with a class whose only member is a parameterless constructor.
 */
namespace PointCloud.Algo
{
  public class MSelectionStatic : IMSelectionStatic
  {
    public MSelectionStatic()
    {
    }
  }
}
