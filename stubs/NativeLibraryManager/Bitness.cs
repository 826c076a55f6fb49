// Stand-in for NativeLibraryManager.Bitness.
namespace NativeLibraryManager
{
    public enum Bitness
    {
        x32,
        x64
    }
}
