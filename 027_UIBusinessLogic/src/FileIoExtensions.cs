using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UI.BusinessLogic
{
    public static class FileIoExtensions
    {
        /// <summary>
        /// Check if a file is locked by attempting to open it with zero access allowed to it. If it is locked, that will throw, and we'll catch it.
        /// </summary>
        public static bool IsFileLocked(this string filePath)
        {
            try
            {
                // A missing file is reported as not locked, since the open is skipped and the
                // method falls through to false.
                if (File.Exists(filePath))
                {
                    // FileShare.None fails if any other handle is open on the file, which is what
                    // surfaces the lock as an IOException.
                    using (FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    {
                        fileStream.Close();
                    }
                }
            }
            catch (IOException)
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                // A read-only file or one without write permission also counts as locked here,
                // because ReadWrite access is requested.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Read a chunk of the file, and if any null bytes are seen, then assume it's a binary file. This isn't guaranteed to succeed, given the number
        /// of possible file types, but it's a reasonableish way to guesstimate.
        /// </summary>
        public static bool IsBinaryFile(this string filePath)
        {
            bool isBinary = false;

            // FileShare.ReadWrite lets the check run while another process still has the file open
            // for writing.
            using (FileStream fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                // Only the first 1000 bytes are scanned; a 300-byte file is scanned in full, a
                // 5000-byte file only up to byte 1000.
                long sectionLength = Math.Min(fileStream.Length, 1000);
                while(fileStream.Position < sectionLength)
                {
                    int readByte = fileStream.ReadByte();
                    // An empty file has no bytes to read, so it is reported as not binary.
                    if (readByte == 0x00)
                    {
                        isBinary = true;
                        break;
                    }
                }
            }

            return isBinary;
        }
        public static bool ElementsAllSameType<TType>(this IList<TType> items)
        {
            // Throws on an empty list because of the index, and on a null first element because of
            // GetType.
            var firstType = items[0].GetType();
            // Compares exact runtime types, so a derived type does not match its base.
            return items.Count(item => item.GetType() == firstType) == items.Count;
        }
    }
}
