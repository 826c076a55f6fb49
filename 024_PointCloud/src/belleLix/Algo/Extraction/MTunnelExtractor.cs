/*
 * Declares a public class containing only a parameterless constructor.
 */
namespace belleLix.Algo.Extraction
{
  public class MTunnelExtractor
  {
    public MTunnelExtractor()
    {
    }
  }
}
