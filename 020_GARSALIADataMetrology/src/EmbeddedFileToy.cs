/*
 * Holds a file's bytes in memory along with its name, so the file travels inside the saved data.
 * InsertFile reads a file from disk into a new stream. Serialization writes the bytes and then the
 * name, and reading restores them in that order. ExtractFile writes the bytes back to disk.
 */
using System.IO;
using System.Text.Json;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur("EmbeddedFileToy")]
    public class EmbeddedFileToy : MetrologyBuildingToy
    {
        private MemoryStream memFile;
        private string fileName;

        public MemoryStream MemFile
        {
            get => memFile;
            set => memFile = value;
        }

        public string FileName
        {
            get => fileName;
            set => fileName = value;
        }

        public EmbeddedFileToy()
        {
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // ToArray copies the whole buffer whatever the current position. A missing stream is
            // written as null.
            var bytes = memFile?.ToArray();
            s.Write(bytes);
            s.Write(fileName);
        }

        protected EmbeddedFileToy(BlurSerializer s) : base(s)
        {
            var bytes = s.ReadArray<byte>();
            if(bytes!=null)
                memFile=new MemoryStream(bytes);
            fileName=s.ReadString();
        }

        public bool InsertFile(string path)
        {
            // The name is set before the read, so it changes even when opening the file fails and
            // false is returned.
            fileName = Path.GetFileName(path);
            var ms = new MemoryStream();
            try
            {
                using var fileStream = File.OpenRead(path);
                fileStream.CopyTo(ms);
                ms.Seek(0, SeekOrigin.Begin);
                MemFile=ms;
            }
            catch
            {
                return false;
            }
            
            return true;
        }
        public bool ExtractFile(string path)
        {
            // I didn't know seek could be done on a steam
            MemFile.Seek(0, SeekOrigin.Begin);
            using var fs = File.Create(path);
            MemFile.CopyTo(fs);
            return true;
        }
    }
}
