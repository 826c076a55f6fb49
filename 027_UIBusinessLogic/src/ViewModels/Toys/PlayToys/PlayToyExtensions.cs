/*
 * Derives the file path that is actually written for a save behavior, either by prefixing a
 * timestamp or by finding a numbered name that is not yet on disk.
 */
using System;
using System.IO;
using UI.BusinessLogic.Base;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    public static class PlayToyExtensions
    {
        public static string AugmentFileNameForSaveBehavior(this SaveBehaviorOption saveBehavior, string origFilePath)
        {
            string newFilePath = "";
            var directoryName = Path.GetDirectoryName(origFilePath);

            // A path with no directory part, such as a bare file name, fails here with
            // CommandFailureException.
            if (string.IsNullOrWhiteSpace(directoryName))
            {
                throw new CommandFailureException(PropertyStrings.File_Path_Is_Not_Valid);
            }

            var filename = Path.GetFileName(origFilePath);

            if (saveBehavior == SaveBehaviorOption.DateAndTimePrefix)
            {
                // The prefix uses local time, with hyphens in the time as well as the date,
                // followed by a space and then the original file name.
                string newFileName = $"{DateTime.Now:yyyy-MM-dd HH-mm-ss} {filename}";
                newFilePath = Path.Combine(directoryName, newFileName);
            }
            else if (saveBehavior == SaveBehaviorOption.IncrementFilename)
            {
                // If the original path does not exist, it is returned unchanged. Otherwise, for
                // report.csv the loop tries report1.csv, report2.csv and so on in the same
                // directory until one is free.
                int num = 1;
                var filepathNoExt = Path.GetFileNameWithoutExtension(origFilePath);
                var ext = Path.GetExtension(origFilePath);
                newFilePath = origFilePath;

                while (File.Exists(newFilePath))
                {
                    string numberedFileName = $"{filepathNoExt}{num}{ext}";
                    newFilePath = Path.Combine(directoryName, numberedFileName);
                    num++;
                }
            }

            // Options other than the two handled above return the empty string set at the start;
            // GetPlay never calls this for Overwrite.
            return newFilePath;
        }
    }
}
