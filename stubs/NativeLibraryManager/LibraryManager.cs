// Stand-in for NativeLibraryManager.LibraryManager: writes the files of the item that matches this
// process beside the application and, with LoadLibraryExplicit, loads them in order. Files with no
// content (not embedded) are skipped, so a missing library surfaces when its P/Invoke is called.
using System.Runtime.InteropServices;

namespace NativeLibraryManager
{
    public class LibraryManager
    {
        private readonly LibraryItem[] _items;

        public LibraryManager(params LibraryItem[] items)
        {
            _items = items;
        }

        public bool LoadLibraryExplicit { get; set; }

        public void LoadNativeLibrary()
        {
            Platform platform = OperatingSystem.IsWindows() ? Platform.Windows : OperatingSystem.IsMacOS() ? Platform.MacOs : Platform.Linux;
            Bitness bitness = Environment.Is64BitProcess ? Bitness.x64 : Bitness.x32;
            LibraryItem item = _items.FirstOrDefault(i => i.Platform == platform && i.Bitness == bitness);
            if (item == null)
                return;
            foreach (LibraryFile file in item.Files.Where(f => f.Content != null))
            {
                string path = Path.Combine(AppContext.BaseDirectory, file.FileName);
                if (!File.Exists(path))
                    File.WriteAllBytes(path, file.Content);
                if (LoadLibraryExplicit)
                    NativeLibrary.Load(path);
            }
        }
    }
}
