using valradex;
using valradex.Data.Surface;

namespace belleLix.IO.Surface.GLTF
{
  /// <summary>
  /// GLTF load parameters.
  /// </summary>
  public class LoadInput
  {
    public string Path; ///< Path to the LMA file to load.
    public ProgressDelegate Thermo;  ///< Thermometer delegate pointer, can be NULL.
  }
}
