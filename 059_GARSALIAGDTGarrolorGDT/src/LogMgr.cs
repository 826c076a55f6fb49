/*
 * Collects a text log, the protobuf tolerance request and result, and measured point data for one
 * tolerance evaluation, then writes them to a debug folder on disk. Log lines are held in memory
 * and callers set the properties as data becomes available, but nothing reaches disk until
 * WriteLogFiles runs, which Dispose calls. The first write creates a uniquely named folder from
 * the evaluation method, owning feature and primary check, and later writes reuse that folder.
 * Each write may also prune old sibling log folders, at most once an hour across all instances.
 */
using Google.Protobuf;
using Garrolor.FeatureCommunication;
using GARSALIA.Core;
using GARSALIA.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace GARSALIA.GDT.GarrolorGDT
{
    internal class LogMgr : IDisposable
    {
        /// <summary>
        /// Shared by all instances and used here only to report the total write time at disposal.
        /// </summary>
        private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("GarrolorGDTAnalysis-LogMgr");

        /// <summary>
        /// Null until the first WriteLogFiles call creates the folder; after that every file goes
        /// into this same folder.
        /// </summary>
        private string _debugFolderPath = null;
        /// <summary>
        /// Summed over every WriteLogFiles call, including the one Dispose makes.
        /// </summary>
        private double _totalTimeSpentWritingLogFilesMS = 0;

        private readonly string _baseName = "GarrolorGDT";
        private GDTCheck PrimaryGDTCheck { get; set; }
        private GDTEvaluationMethods EvalMethod { get; set; }
        private string OwningFeatureName { get; set; }

        private List<string> _logLines = new List<string>();
        private static readonly string _hdrLine = "///////////////////////////////////////////////////////////////////////////////";
        private static readonly string _hdrPrefix = "// ";
        public LogMgr(GDTCheck primaryGDTCheck, GDTEvaluationMethods evalMethod, string owningFeatureName)
        {
            PrimaryGDTCheck = primaryGDTCheck;
            EvalMethod = evalMethod;
            OwningFeatureName = owningFeatureName;
        }

        public void Log(string s) 
        {
            _logLines.Add(s);
        }

        /// <summary>
        /// A blank line is added only when something was already logged, so the file never starts
        /// with an empty line. The header takes three lines: the text framed by two rule lines.
        /// </summary>
        public void LogHeader(string s) 
        {
            if(_logLines.Count > 0){
                Log("");
            }
            Log(_hdrLine);
            Log(_hdrPrefix + s);
            Log(_hdrLine);
        }

        /// <summary>
        /// Set by the caller before the files are written. Each file writer checks its own source
        /// and skips it when it is null, so any of these may be left unset.
        /// </summary>
        public List<Feature> HexFeats { get; set; } = null;
        public IMessage ToleranceRequest { get; set; } = null;
        public Garrolor.GDT.IDataProvider DataProvider { get; set; } = null;
        public IMessage ToleranceResult { get; set; } = null;

        public void Dispose() 
        {
            //ToleranceRequest and ToleranceResult are trivial little blobs. Let the GC handle them.

            //This class deliberately caches log messages in memory to save on filesystem traffic while Garrolor is exercising the addin.
            //Write all these messages to disk now.
            WriteLogFiles();
            logger.Info($"total time spent writing log files, {_totalTimeSpentWritingLogFilesMS} ms");
        }
        /// <summary>
        /// Can be called more than once. Later calls reuse the folder from the first call and
        /// overwrite the files already written there.
        /// </summary>
        public void WriteLogFiles()
        {
            Stopwatch swWriteLogFiles = Stopwatch.StartNew();

            if (_debugFolderPath == null)
            {
                this.GetLogFileNaming(out string debugFolderBaseName, out string debugUniqueName);
                DebuggingTools.CreateUniqueDebugOutputFolder(
                    baseName: debugFolderBaseName,
                    specificName: debugUniqueName,
                    debugFolderPath: ref _debugFolderPath);
            }

            DeleteOldLogFiles();

            WriteToleranceRequest();
            WriteToleranceResult();
            WriteDataProvider();
            WriteLogLines();

            _totalTimeSpentWritingLogFilesMS += swWriteLogFiles.Elapsed.TotalMilliseconds;
        }

        /// <summary>
        /// Example: with ASME2009, owning feature "Hole1" and a primary check of type
        /// GDTCheckPosition, baseName is "GarrolorGDT-ASME" and uniqueName is "Hole1 - Position".
        /// Any method other than the three ASME ones gets "-ISO".
        /// </summary>
        void GetLogFileNaming(out string baseName, out string uniqueName)
        {
            baseName = _baseName;
            if (EvalMethod == GDTEvaluationMethods.ASME1994 ||
                EvalMethod == GDTEvaluationMethods.ASME2009 ||
                EvalMethod == GDTEvaluationMethods.ASME2018)
            {
                baseName += "-ASME";
            }
            else
            {
                baseName += "-ISO";
            }

            uniqueName = "";
            if (OwningFeatureName.HasElements())
            {
                uniqueName += OwningFeatureName;
            }
            // The null-conditional chain gives an empty name when there is no primary check, so
            // the separator is added only when both parts are present.
            string primaryCheckName = PrimaryGDTCheck?.GetType()?.Name?.Replace("GDTCheck", "") ?? "";
            if (uniqueName.HasElements() && primaryCheckName.HasElements()) 
            {
                uniqueName += " - ";
            }
            if (primaryCheckName.HasElements()) 
            {
                uniqueName += primaryCheckName;
            }
        }
        /// <summary>
        /// Static, so the hourly throttle is shared by every LogMgr in the process. The first call
        /// always proceeds because the stopwatch starts out null.
        /// </summary>
        static Stopwatch _timeSinceLastDeleteCheck = null;
        static readonly int _timeBetweenDeleteChecksMS = 3600000; //1 hour
        void DeleteOldLogFiles()
        {
            if(_timeSinceLastDeleteCheck != null) {
                if (_timeSinceLastDeleteCheck.Elapsed.TotalMilliseconds < _timeBetweenDeleteChecksMS) {
                    return;
                }
            }
            if (_timeSinceLastDeleteCheck == null) {
                _timeSinceLastDeleteCheck = Stopwatch.StartNew();
            }
            _timeSinceLastDeleteCheck.Restart();

            //Tolerance checks should run relatively quickly and frequently. Clean up log files for runs that are just far enough in the past
            //that the end-user can't make much sense of them anyway
            List<string> existingLogFolders = System.IO.Directory.GetDirectories(Path.GetFullPath(Path.Combine(_debugFolderPath, "..")), _baseName + "*", SearchOption.TopDirectoryOnly)
                .ToList();
            // The search looks in the parent of the current debug folder for subfolders whose
            // names start with the base name, and this includes the current folder itself.
            if (!existingLogFolders.HasElements()) {
                return;
            }

            // Example: with 350 matching folders, the 50 with the oldest creation times are
            // deleted and the newest 300 remain for the age check below. Deletion failures are
            // ignored, so one folder that cannot be removed does not stop the rest.
            int maxRecentLogFileFolders = 300;
            int minSecondsSinceLastLogChange = 60 * 60 * 24 * 7; //7 days
            if (existingLogFolders.Count > maxRecentLogFileFolders) {
                //Delete the <delta> earliest folders, and then reassign existingLogFolders to the <maxRecentLogFileFolders> most recent folders
                var allFoldersOldest = existingLogFolders.OrderBy(Directory.GetCreationTime).ToList();
                var earliestForDeleting = allFoldersOldest.GetRange(0, existingLogFolders.Count - maxRecentLogFileFolders);
                existingLogFolders = allFoldersOldest.GetRange(existingLogFolders.Count - maxRecentLogFileFolders, maxRecentLogFileFolders);
                foreach (string folder in earliestForDeleting) {
                    try {
                        Directory.Delete(folder, true);
                    }
                    catch {
                        //Deliberately eat it
                    }
                }
            }

            //Delete log folders that are older than 7 days.
            DateTime thresholdDatetime = DateTime.Now.AddSeconds(-minSecondsSinceLastLogChange);
            // Among the remaining folders, any created more than seven days ago is deleted,
            // whatever their number.
            foreach (string dir in existingLogFolders.Where(d => System.IO.Directory.GetCreationTime(d) < thresholdDatetime)) {
                try {
                    Directory.Delete(dir, true);
                }
                catch {
                    //Deliberately eat it
                }
            }
        }

        void WriteToleranceRequest() 
        {
            if (ToleranceRequest != null) 
            {
                // Settings(true) makes the protobuf formatter include fields that hold default
                // values. Newtonsoft then parses and re-serialises the output only to get indented
                // text.
                string json = new JsonFormatter(new JsonFormatter.Settings(true)).Format(ToleranceRequest);

                // pretty-print JSON to open format
                var parsedJson = JsonConvert.DeserializeObject(json);
                string beautified = JsonConvert.SerializeObject(parsedJson, Newtonsoft.Json.Formatting.Indented);
                
                File.WriteAllText(Path.Combine(_debugFolderPath, "ToleranceRequest.json"), beautified);
            }
        }
        void WriteToleranceResult() 
        {
            if (ToleranceResult != null)
            {
                string json = new JsonFormatter(new JsonFormatter.Settings(true)).Format(ToleranceResult);

                // pretty-print JSON to open format
                var parsedJson = JsonConvert.DeserializeObject(json);
                string beautified = JsonConvert.SerializeObject(parsedJson, Newtonsoft.Json.Formatting.Indented);

                File.WriteAllText(Path.Combine(_debugFolderPath, "ToleranceResult.json"), beautified);
            }
        }

        void WriteDataProvider() 
        {
            // Returns without writing anything unless there is a data provider and at least one
            // feature it has surface data for.
            if (DataProvider == null || !HexFeats.HasElements() || !HexFeats.Any(hf => DataProvider.hasSurfaceData(hf.FeatureId))) 
            {
                return;
            }

            List<string> lines = new List<string>();
            lines.Add("{");
            // Builds DataProvider.json by hand, with one key per feature naming an array of [x, y,
            // z] arrays. Each feature's points are also written to a CSV file with one x,y,z row
            // per point.
            for (int f = 0; f < HexFeats.Count; f++) 
            {
                var hexFeat = HexFeats[f];
                if (DataProvider.hasSurfaceData(hexFeat.FeatureId)) 
                {
                    var dataArray = DataProvider.getSurfaceData(hexFeat.FeatureId);
                    // Rows of the array are points, and only the first three columns are read. A
                    // feature with no array or no rows is left out of both files.
                    var numPoints = dataArray?.GetLength(0) ?? 0;
                    if (numPoints == 0) 
                    {
                        continue;
                    }
                    lines.Add($"    \"{hexFeat.FeatureId} measured points\": [");
                    List<string> outCsvLines = new List<string>();
                    for (int p = 0; p < numPoints; p++)
                    {
                        lines.Add("        [");
                        for (int d = 0; d < 3; d++) 
                        {
                            lines.Add($"            {dataArray[p, d]}{(d < 2 ? "," : "")}");
                        }
                        lines.Add("        ]" + (p < numPoints - 1 ? "," : ""));
                        outCsvLines.Add($"{dataArray[p, 0]},{dataArray[p, 1]},{dataArray[p, 2]}");
                    }
                    lines.Add("    ]" + (f < HexFeats.Count - 1 ? "," : ""));
                    // The CSV name carries the feature ID and the union case of its nominal shape,
                    // so each feature gets its own file.
                    File.WriteAllLines(Path.Combine(_debugFolderPath, $"DataProvider-Feature-{hexFeat.FeatureId}-{hexFeat.NominalShape.ShapeUnionCase}.csv"), outCsvLines);
                }
            }
            lines.Add("}");
            File.WriteAllLines(Path.Combine(_debugFolderPath, "DataProvider.json"), lines);
        }

        void WriteLogLines() 
        {
            if (_logLines != null) 
            {
                File.WriteAllLines(Path.Combine(_debugFolderPath, "log.txt"), _logLines);
            }
        }
    }
}
