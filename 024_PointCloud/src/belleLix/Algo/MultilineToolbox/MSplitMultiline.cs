/*
 * Declares an empty public class with a single parameterless constructor.
 */
namespace belleLix.Algo.MultilineToolbox
{
  public class MSplitMultiline
  {
    public MSplitMultiline()
    {
    }
  }
}
