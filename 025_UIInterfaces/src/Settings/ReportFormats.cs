using UI.Interfaces.Attributes;

namespace UI.Interfaces.Settings;

/// <summary>
/// Each FileExtension attribute gives the file extension written for that format.
/// </summary>
public enum ReportFormats
{
    [FileExtension("xps")]
    XPS,
    [FileExtension("pdf")]
    PDF,
    [FileExtension("xlsx")]
    Excel,
    /// <summary>
    /// No generator writes Word; it has no file extension and is not offered.
    /// </summary>
    MicrosoftWord_2007
}
