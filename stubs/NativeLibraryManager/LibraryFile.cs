// Stand-in for NativeLibraryManager.LibraryFile: one native file and its content.
namespace NativeLibraryManager
{
    public class LibraryFile
    {
        public LibraryFile(string fileName, byte[] content)
        {
            FileName = fileName;
            Content = content;
        }

        public string FileName { get; }
        public byte[] Content { get; }
    }
}
