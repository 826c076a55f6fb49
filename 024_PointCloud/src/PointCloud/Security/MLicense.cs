/*
 * ReleaseLicense returns the integer result of Module1.ryf unchanged.
 */
namespace PointCloud.Security
{
  public class MLicense : IMLicenseStatic
  {
    public virtual int ReleaseLicense()
    {
      return Module1.ryf();
    }

    public MLicense()
    {
    }
  }
}
