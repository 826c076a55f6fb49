/*
 * Exports toy view models to a QDAS text file. Export checks the path, builds the K-field objects
 * through ExportableThingsFactory and QDASObjects, then an Exporter instance writes them.
 * WriteQDAS orders the values with KValuesOrganizer and writes one KString per line, inserting a
 * blank line where output moves to a new characteristic. A successful write shows a save toast and
 * can open the containing folder.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UI.BusinessLogic.Models.QDAS.Characteristics;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.Models.QDAS
{
    public class Exporter
    {
        #region Properties
        private QDASObjects Info { get; }
        private string FilePath { get; }
        #endregion Properties

        #region Constructors
        private Exporter(QDASObjects info, string filePath)
        {
            Info = info;
            FilePath = filePath;
        }
        #endregion Constructors

        #region Methods
        /// <summary>
        /// The path checks run before any conversion work, so a blank path, or an existing file
        /// without overwrite, returns at once. Lengths and angles become display-unit text through
        /// the building converter.
        /// </summary>
        public static ExportStatus Export([NotNull] IFacade facade, IEnumerable<IToyViewModel> toyVms, string filePath,
                                           bool overwrite, IProjectSettings projectSettings, GARSALIA.Data.Metrology.Tolerance.IDefaultTolerances defaultTolerances, bool openFolder = false)
        {
            if (string.IsNullOrWhiteSpace(filePath)) return ExportStatus.CouldNotSaveFile;
            if (!overwrite && File.Exists(filePath)) return ExportStatus.FileAlreadyExists;

            var tempToleranceCriteriaSetSettings = new CreateTolerancedCriteriaSetSettings(facade.Building.Converter.WorkingFrame, defaultTolerances);
            var qdasObject = QDASObjects.Create(ExportableThingsFactory.Create(val => facade.Building.Converter.ToDisplay(val).Value.ToString(),
                                                                               angle => facade.Building.Converter.ToDisplayAngle(angle).Value.ToString(),
                                                                               toyVms.ToList(),
                                                                               tempToleranceCriteriaSetSettings),
                                                    projectSettings);
            
            // Returning here means no file is created or replaced, even when overwrite is set.
            if (qdasObject.TotalCharacteristicsInFile.Value < 1) return ExportStatus.NoCharacteristicsToExport; // the only time this will be an issue is if there are no toys on the building

            var exporter = new Exporter(qdasObject, filePath);
            var exportStatus = exporter.WriteFile();

            if (exportStatus == ExportStatus.NoError)
            {
                // The toast and the folder opening happen only after WriteFile reports NoError.
                ShowToastPayload.ToastSuccessfulSave(filePath);

                if (openFolder) SaveFileServiceHelpers.OpenFolderInExplorer(filePath);
            }

            return exportStatus;
        }

        private static bool IsActive(ICriteria criteriaVm, GARSALIA.Data.Metrology.CriteriaId id)
        {
            return criteriaVm.ActiveCriteria.IsActive(id);
        }

        /// <summary>
        /// Tries the grouped layout first; if building it throws, the text is rebuilt without blank
        /// separator lines. The file is replaced rather than appended, and written as ASCII, so any
        /// non-ASCII character comes out as '?'.
        /// </summary>
        private ExportStatus WriteFile()
        {
            StringBuilder fileText = null;
            try
            {
                fileText = WriteQDAS(Info.GetKValues());
            }
            catch
            {
                fileText = WriteQDAS(Info.GetKValues(), false);
            }

            var encoding = Encoding.ASCII;
            using (var sw = new StreamWriter(FilePath, false, encoding))
            {
                sw.Write(fileText);

                return ExportStatus.NoError;
            }
        }

        /// <summary>
        /// Reorders the given list in place through KValuesOrganizer, skips null entries and ends
        /// the text with one extra newline.
        /// </summary>
        public static StringBuilder WriteQDAS(List<IKFieldValue> qdasValues, bool organizedOutput = true)
        {
            var qDasFile = new StringBuilder();
            var newLine = Environment.NewLine;

            qdasValues = KValuesOrganizer.OrganizeKValues(qdasValues);

            // previous becomes null only after a field whose KString was null; the next field is
            // then compared with itself.
            string previous = "";
            foreach (var kField in qdasValues.Where(q => q != null))
            {
                var current = kField.KString;
                if (previous == null)
                {
                    previous = current;
                }

                // Check if new characteristic is being written to the output
                if(organizedOutput && !CurrentKFieldMatchesPreviousKField(current, previous) && !DescribesCurrentCharacteristicsSet(current, previous) && qDasFile.Length > 0)
                {
                    // A blank line goes in only when the first five characters differ, the two
                    // lines are not characteristic-description fields of the same characteristic
                    // number, and something has already been written. So K2001/1 followed by
                    // K2002/1 stays together, while K2002/1 followed by K0001/2 is separated.
                    qDasFile.Append(newLine);
                }

                previous = current;

                qDasFile.Append(current);
                qDasFile.Append(newLine);
            }

            qDasFile.Append(newLine);
            return qDasFile;
        }

        /// <summary>
        /// Compares the leading kFieldLength characters, by default a key such as "K2001". Blank or
        /// too-short strings never match.
        /// </summary>
        private static bool CurrentKFieldMatchesPreviousKField(string current, string previous, int kFieldLength = 5)
        {
            if (string.IsNullOrWhiteSpace(current) || string.IsNullOrWhiteSpace(previous)) return false;
            if (current.Length < kFieldLength || previous.Length < kFieldLength) return false;

            return current.Substring(0, kFieldLength) == previous.Substring(0, kFieldLength);
        }

        /// <summary>
        /// True only when both lines contain K{field}/{number}, both field numbers are in
        /// KFieldMethods.CharacteristicKFields, and the characteristic numbers are identical as
        /// text. The pattern is unanchored, so its first match anywhere in the line is used. A
        /// field number too large for an int is counted as a characteristic field.
        /// </summary>
        private static bool DescribesCurrentCharacteristicsSet(string current, string previous)
        {
            bool IsRegexCaptureCharacteristicKField(string capturedValue)
            {
                if (int.TryParse(capturedValue, out var kField) && !KFieldMethods.CharacteristicKFields.Contains(kField)) return false;
                return true;
            }

            string kChVValuesInterImportant = @"K(\d+)/(\d+)"; // K{KField}/{CharacteristicNumber}
            try
            {
                var kRegex = new Regex(kChVValuesInterImportant);
                var matchCurrent = kRegex.Match(current);
                var matchPrevious = kRegex.Match(previous);
                if (!matchCurrent.Success || !matchPrevious.Success) return false;

                // We have a K/Characteristic_number section. Verify the K field is one of the characteristic descriptions
                var capturedGroup_KField_Current = matchCurrent.Groups[1];
                var capturecdGroup_KField_Previous = matchPrevious.Groups[1];
                if (!IsRegexCaptureCharacteristicKField(capturedGroup_KField_Current.Value)) return false;
                if (!IsRegexCaptureCharacteristicKField(capturecdGroup_KField_Previous.Value)) return false;

                // Check the characteristic No. They have to match
                var capturedGroup_CharNum_Current = matchCurrent.Groups[2];
                var capturedGroup_CharNum_previous = matchPrevious.Groups[2];
                if (capturedGroup_CharNum_Current.Value != capturedGroup_CharNum_previous.Value) return false;

                return true;
            }
            catch  // Dont throw, just abort
            {
                return false;
            }
        }

        #endregion Methods
    }
}
