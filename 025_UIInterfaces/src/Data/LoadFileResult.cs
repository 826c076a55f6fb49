/*
 * Carries the outcome of loading a file: the loaded facade, the file and app version strings, and
 * a result description, all settable after construction.
 */
namespace UI.Interfaces.Data
{
    public class LoadFileResult
    {
        private LoadFileDescription _result;

        public IFacade LoadedFacade { get; set; }
        public string FileVersion { get; set; }
        public string AppVersion { get; set; }
        public LoadFileDescription Result
        {
            get => _result;
            set => _result = value;
        }
    }
}
