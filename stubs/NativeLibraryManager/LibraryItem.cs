// Stand-in for NativeLibraryManager.LibraryItem: the files of one platform and bitness.
namespace NativeLibraryManager
{
    public class LibraryItem
    {
        public LibraryItem(Platform platform, Bitness bitness, params LibraryFile[] files)
        {
            Platform = platform;
            Bitness = bitness;
            Files = files;
        }

        public Platform Platform { get; }
        public Bitness Bitness { get; }
        public LibraryFile[] Files { get; }
    }
}
