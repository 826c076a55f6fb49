using valradex;
using valradex.Data.Surface;

namespace belleLix.IO.Surface.MSD
{
  /// <summary>
  /// Load and save parameters for MSD meshes. The save Path must not be null.
  /// </summary>
  public class LoadInput
  {
    public string Path; ///< Path to the LMA file to load.
    public ProgressDelegate ProgressBar;  ///< Thermometer delegate. Can be NULL.
  }

  public class SaveInput
  {
    public IMMesh Mesh;   ///< Mesh to save, may include texture.
    public string Path; ///< Owner full path to the MSD file to fill with the texture info, and the path to the LMA containing it. Can not be NULL.
    public ProgressDelegate ProgressBar;  ///< Thermometer delegate pointer. can be NULL.
  }
}
