/*
 * Extracts the native Windows x64 libraries embedded as resources in this assembly and loads them
 * explicitly, so the "GDT" imports used by Evaluate resolve; Evaluate's static constructor calls
 * it before any import is used.
 */
using System.Reflection;
using NativeLibraryManager;

namespace Garrolor.GDT
{
    public static class LoadLibraries
    {
        static public void LoadSharedLibraries()
        {
            var resourceAccessor = new ResourceAccessor(Assembly.GetExecutingAssembly());

            var libraryManager = new LibraryManager(
            new LibraryItem(Platform.Windows, Bitness.x64,
                new LibraryFile("libiomp5md.dll", resourceAccessor.Binary("libiomp5md.dll")),
                new LibraryFile("knitro1240.dll", resourceAccessor.Binary("knitro1240.dll")),
                new LibraryFile("GDT.dll", resourceAccessor.Binary("GDT.dll"))
                )
)
            { LoadLibraryExplicit = true };

            libraryManager.LoadNativeLibrary();
        }
    }
}
