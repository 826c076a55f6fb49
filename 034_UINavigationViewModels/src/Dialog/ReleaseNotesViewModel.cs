/*
 * Supplies the release-notes dialog, opened with the window behind it dimmed, whose text is read
 * from Readme.txt beside the executing assembly.
 */
using System.IO;
using System.Reflection;
using System.Text;
using UI.BusinessLogic.ViewModels.Base;
using UI.Localization;

namespace UI.Navigation.ViewModels.Dialog
{
  public class ReleaseNotesViewModel : ViewBoss
  {
    public ReleaseNotesViewModel()
      : base(new WindowParameters(dimBehindWindow:true))
    {
    }

    #region ** public properties

    public string DocumentSource
    {
      get
      {
        var basePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        // GetDirectoryName yields null for a root path, and then the notes are an empty string.
        if (basePath == null)
          return string.Empty;
        return File.ReadAllText(Path.Combine(basePath, "Readme.txt"), Encoding.UTF8);
      }
    }

    public override string Title => PropertyStrings.ReleaseNotesString;
    #endregion
  }
}
