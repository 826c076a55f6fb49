// Stand-in for NativeLibraryManager.Platform.
namespace NativeLibraryManager
{
    public enum Platform
    {
        Windows,
        Linux,
        MacOs
    }
}
