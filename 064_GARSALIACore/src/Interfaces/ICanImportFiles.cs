using System.Threading.Tasks;

namespace GARSALIA.Core.Interfaces
{
    /// <summary>
    /// An importer that says which files it can read and imports them.
    /// </summary>
    public interface ICanImportFiles
    {
        bool FileIsSupported(string filePath);

        Task ImportFile(string fileName);
    }
}
