using valradex;
using valradex.Data.Line;

namespace belleLix.IO.Line.ASC
{
  /// <summary>
  /// ASC multiline load and save parameters; ForceClose closes the loaded line.
  /// </summary>
  public class LoadInput
  {
    public string Path;  ///< Path to ASC.
    public bool ForceClose;  /// Force close.
  }

  public class SaveInput
  {
    public IMMultiline Multiline;  ///< Multiline to save.
    public string Path;  ///< Path to file where the multiline will be saved.
  }
}
