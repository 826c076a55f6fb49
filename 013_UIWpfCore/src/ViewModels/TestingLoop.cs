namespace UI.WpfCore.ViewModels
{
    /// <summary>
    /// How the exception-hunting loop brings each file of the folder in.
    /// </summary>
    public enum TestingLoop
    {
        LoadSAIFiles,
        ImportSAIFiles,
    }
}
