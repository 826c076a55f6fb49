namespace UI.WpfCore.ViewModels.Dev
{
    /// <summary>
    /// The exception-testing section of the developer window.
    /// </summary>
    public class ExceptionTestingViewModel
    {
    }
}
