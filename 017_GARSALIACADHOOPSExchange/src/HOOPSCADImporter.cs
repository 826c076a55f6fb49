using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Composition;
using System.Text;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Logging;

namespace GARSALIA.CAD.HOOPSExchange
{
    [Export(typeof(ICADImporter))]
    [Shared]
	/// <summary>
	/// HOOPS Exchange based CAD importer
	/// 
	/// Note, that while there is only a single instance of this class available in the application (@@Export/@@Shared)
	/// we don't need to implement locking since the main import (non-UI) thread will kick this over and block 
	/// for completion of the operation.
	/// </summary>
	internal class HOOPSCADImporter : ICADImporter, ICanImportFiles
	{		
		/// <summary>logger</summary>
		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("HOOPSCADImporter");

		public HOOPSCADImporter()
		{			
		}


	    /// list of extensions we don't want to prompt for supported check in Exchange
	    private static readonly HashSet<string> UnsupportedExtensions = new HashSet<string>()
	                                                                       {
	                                                                           ".txt",".csv",
	                                                                           ".jpg", ".jpeg", ".tiff", ".tif", ".gif", ".bmp", ".png",
	                                                                           ".sai" /* ANSYS - not supported */,
	                                                                           ".ind" /* GridPro - not supported */,
	                                                                           ".int" /* Tecplot - not supported */,
	                                                                           ".inp" /* genus PTC soft trim surface - not supported */
	                                                                       };

        /// <summary>
        /// returns true if the file represents a supported CAD import format
        /// </summary>
        /// <param name="filePath">path/filename of the file to check</param>
        /// <returns>true if format is supported</returns>
        public bool FileIsSupported(string filePath)
        {
            if (!File.Exists(filePath))
            {
                logger.Trace("FileIsSupported: non-existent file, " + filePath);
                return false;
            }

            try
            {
                // check for specific file types we don't want to inadvertently identify as a supported type
                string fileExt = Path.GetExtension(filePath)?.ToLowerInvariant();
                // Listed extensions are rejected before Exchange is initialised or queried at all.
                if (fileExt != null && UnsupportedExtensions.Contains(fileExt))
                {
                    logger.Trace("FileIsSupported: ignoring known non-supported format, " + fileExt);
                    return false;
                }

                // Exchange must be initialised before GetFormat. An init failure is reported as
                // "unsupported" rather than as an error.
                if (!JalriLor.Operations.Init())
                {
                    logger.Trace("FileIsSupported: Exchange init failed");
                    return false;
                }

                // lock during import, note that only one import at a time is allowed for this session of the
                // Exchange sprocket
                lock (JalriLor.Operations.GlobalExchangeLock)
                {
                    Stopwatch sw = Stopwatch.StartNew();
                    logger.Trace("FileIsSupported: calling Exchange sprocket GetFormat");
                    var format = HPS.Exchange.File.GetFormat(filePath);
                    logger.Trace($"FileIsSupported: get format returned {format} for {filePath} in {sw.Elapsed.TotalMilliseconds} ms");
                    // Any format other than Invalid or STL is accepted on Exchange's
                    // classification alone.
                    if (format == HPS.Exchange.File.Format.Invalid)
                        return false;
                    else if (format == HPS.Exchange.File.Format.STL)
                    {
                        logger.Trace($"FileIsSupported: doing additional validation for file identified as STL");
                        // if the first 5 bytes are 'solid' then this is a valid STL text file
                        long fileSize = new FileInfo(filePath)?.Length ?? 0;
                        const long minFileSize = 5 /* size intro word */;
                        // A file of exactly 5 bytes is rejected even if it reads "solid", because
                        // the comparison is <= rather than <.
                        if (fileSize <= minFileSize)
                        {
                            logger.Trace($"FileIsSupported: file too small for STL intro, not valid");
                            return false;
                        }
                        using (var br = new BinaryReader(File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read)))
                        {
                            br.BaseStream.Seek(0, SeekOrigin.Begin);
                            var introStrBytes = br.ReadBytes(5);
                            string introStr = Encoding.ASCII.GetString(introStrBytes);
                            // A text STL is accepted on its leading word alone, with no size or
                            // content check beyond the first 5 bytes.
                            if (introStr == "solid")
                            {
                                logger.Trace($"FileIsSupported: file has 'solid' intro, accepting as valid text STL file");
                                return true;
                            }
                            const int minHeaderSize = 84;
                            // Files with more than 5 bytes but fewer than 84 that lack the "solid"
                            // word are too short to hold the binary header and count.
                            if (fileSize < minHeaderSize)
                            {
                                logger.Trace($"FileIsSupported: header size check, min size={minHeaderSize}, act size={fileSize}, file too small, not valid");
                                return false;
                            }
                            // A binary STL is an 80-byte header, a 4-byte triangle count at offset
                            // 80, then 50 bytes per triangle. The file is accepted only if its
                            // size matches exactly. For example, 2 triangles give 84 + 2 * 50 =
                            // 184 bytes.
                            br.BaseStream.Seek(80, SeekOrigin.Begin);
                            introStrBytes = br.ReadBytes(4);
                            uint num_tri = BitConverter.ToUInt32(introStrBytes, 0);
                            const long STL_TRI_SIZE = 50;
                            const int STL_PREAMBLE_SIZE = 84;
                            // num_tri is a uint promoted to long before multiplying, so even the
                            // largest count cannot overflow the product.
                            long expectedFileSize = STL_PREAMBLE_SIZE + (num_tri * STL_TRI_SIZE);
                            if (fileSize != expectedFileSize)
                            {
                                logger.Trace($"FileIsSupported: data size check, expected size={expectedFileSize}, act size={fileSize}, not valid");
                                return false;
                            }
                            logger.Trace($"FileIsSupported: valid binary STL file");
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                logger.Error("FileIsSupported: Unable to check for Exchange supported format, " + ex.Message, ex);
                return false;
            }

            return true;
        }

		public async Task ImportFile(String fileName)
		{
		}

		/// <summary>
		/// imports the given CAD file and returns the result in a GARSALIA CADModel object
		/// </summary>
		/// <param name="fileName">the file to import</param>
		/// <param name="enableSewing">if true, will sew the imported file using the given tolerance (if the file type supports it)</param>
		/// <param name="sewingTolerance">the tolerance to use to determine if edges/vertices should be combined, the tolerance is given in the sewingToleranceUnits. 
		/// In HOOPS Exchange, the sewing tolerance is set in millimeters so the value given will be converted to millimeters prior to the API call. If sewing is not
		/// supported this parameter is ignored.</param>
		/// <param name="sewingToleranceUnits">the units for the sewing tolerance. If sewing is not supported this parameter is ignored.</param>
		/// <param name="importConstructionAndReferences">if true, the file's construction and reference entities are imported from the root level (currently we only import root level)</param>
		/// <param name="listener">the listener to provide updates to during model import</param>
		/// <param name="preferredCadModelUnitsInUnitTypeUnknown">an optional function the caller can provide to query the user as to what units to assign a CAD model that contains no units, eg: in Solidworks, if no parts units are provided in the file, a CAD Model is considered 'units unknown'. The client may call this function back to determine what units to use.</param>
		/// <param name="wasUnknownType">If true, the units (if any were present in the file) were of type unknown to the importer and were therefore mapped to 'units unknown'</param>
		/// <param name="importError">the error associated with a failed CAD file import, if the overall result is non-null, this value should be ignored</param>
		/// <param name="filterOutBadData">if true, identified bad data (eg: objects that, if present, interfere with bounding box calcs) will be removed, currently this is only supported on HOOPS imports</param>
		/// <param name="badDataFilterResults">filtering results some importers may want to query, this is optional</param>		
		/// <returns>the imported model, null if the import failed</returns>
        public CADModel ImportCADFile(string fileName, bool enableSewing, double sewingTolerance, UnitsProfile sewingToleranceUnits, bool importConstructionAndReferences, ICADImportListener listener,
                                        Func<UnitlessPromptResult> preferredCadModelUnitsInUnitTypeUnknown, out bool wasUnknownType, out CADImportError importError, bool filterOutBadData, out CADImportBadDataFilterResults badDataFilterResults)
        {
            logger.Trace($"ImportCADFile: {fileName}, {enableSewing}, {sewingTolerance}, {sewingToleranceUnits.LengthUnits}, {importConstructionAndReferences}, preferredCadModelUnitsInUnitTypeUnknown non-null? {preferredCadModelUnitsInUnitTypeUnknown != null}, filterOutBadData={filterOutBadData}");

            // The out parameters are assigned up front so that every early return leaves them
            // defined. The error defaults to Unknown until a more specific code or None is set.
            importError = CADImportError.Unspecified;
            badDataFilterResults = new CADImportBadDataFilterResults();

            Stopwatch timer = new Stopwatch();

            // We return a single model that represents the master HOOPS model for the file, the client can then determine how to 
            // divide that file up among the threads
            wasUnknownType = false;
            CADModel model = null;
            try
            {
                timer = Stopwatch.StartNew();
                logger.Info($@"importing ""{fileName}""");

                // The event is reset and progress is set to 1 before any work starts, so waiters
                // block until the finally above signals completion.
                listener.FileName = fileName;
                listener.CompletedEvent.Reset();
                listener.Completed = 1;
                JalriLor.Operations.ExchangeInitError initError = default;
                // Init runs outside the global lock and must succeed before any Exchange call. Its
                // failure reason is translated into the importer's own error codes.
                if (!JalriLor.Operations.Init(out initError))
                {
                    switch (initError)
                    {
                        case JalriLor.Operations.ExchangeInitError.NoError:
                            importError = CADImportError.NoError;

                            break;
                        case JalriLor.Operations.ExchangeInitError.Unspecified:
                            importError = CADImportError.Unspecified;

                            break;
                        case JalriLor.Operations.ExchangeInitError.LoadLibraryFailure:
                            importError = CADImportError.LoadLibraryFailure;

                            break;
                        case JalriLor.Operations.ExchangeInitError.License:
                            importError = CADImportError.License;

                            break;
                        case JalriLor.Operations.ExchangeInitError.LibraryVersion:
                            importError = CADImportError.LibraryVersion;

                            break;
                        case JalriLor.Operations.ExchangeInitError.InternalInit:
                            importError = CADImportError.InternalInit;

                            break;
                    }
                    logger.Error($"ImportCADFile: Exchange init failed, {initError}");
                    return null;
                }
                HOOPSCADModel hoopsCADModel = null;

                // lock during import, note that only one import at a time is allowed currently for this
                // session of the Exchange sprocket
                lock (JalriLor.Operations.GlobalExchangeLock)
                {
                    // import options
                    HPS.Exchange.ImportOptionsKit importOptions = InitializeImportOptions(importConstructionAndReferences, enableSewing, sewingTolerance, sewingToleranceUnits);

                    // Test and import file depending on format
                    Stopwatch classifyTimer = Stopwatch.StartNew();
                    HPS.Exchange.File.Format format = HPS.Exchange.File.GetFormat(fileName);
                    logger.Info($"ImportCADFile: format = {format}, took {classifyTimer.Elapsed.TotalMilliseconds} ms");

                    // An Invalid format returns immediately, without starting an import or
                    // touching the listener's progress beyond its initial value.
                    if (format == HPS.Exchange.File.Format.Invalid)
                    {
                        importError = CADImportError.InvalidFileFormat;
                        return null;
                    }
                    else if (format == HPS.Exchange.File.Format.JT)
                    {
                        string[] configList;
                        //  Check if we need to show configurations(We can skip this by SetConfiguration
                        if (!importOptions.ShowConfiguration(out configList))
                        {
                            var configurations = HPS.Exchange.File.GetConfigurations(fileName);

                            if (configurations != null)
                            {
                                string[] configs = GetFirstConfiguration(configurations);
                                if (configs != null)
                                {
                                    importOptions.SetConfiguration(configs);
                                }
                            }
                        }
                    }

                    logger.Trace("ImportCADFile: begin import");
                    Stopwatch importTimer = Stopwatch.StartNew();
                    HPS.Exchange.ImportNotifier importNotifier = HPS.Exchange.File.Import(fileName, importOptions);

                    float importTimePercent = 0;
                    // Starts at 1 to match the listener.Completed = 1 set earlier, so fractions
                    // that round to 0 or 1 are not re-reported.
                    uint lastReportedTimePercent = 1;
                    while (importNotifier.Status(out importTimePercent) == HPS.IOResult.InProgress)
                    {
                        // see if we've been asked to cancel the operation, if so do it...
                        if (listener.CancelToken.IsCancellationRequested)
                        {
                            // Cancel only requests the stop. Wait blocks until Exchange has
                            // actually finished before the global lock is released, so the next
                            // import cannot start while this one is still running.
                            importNotifier.Cancel();
                            importNotifier.Wait();
                            importError = CADImportError.UserCancelled;
                            logger.Trace("ImportCADFile: import cancelled");
                            return null;
                        }

                        // Converts the 0..1 fraction to a rounded percentage. For example, 0.424
                        // gives 42.4 + 0.5 = 42.9, which truncates to 42. Only rising values are
                        // forwarded, so the listener never sees progress go backwards.
                        var reportedTimePrecent = (uint)(importTimePercent * 100 + .5f);
                        if (reportedTimePrecent > lastReportedTimePercent)
                        {
                            lastReportedTimePercent = reportedTimePrecent;
                            listener.Completed = (int)reportedTimePrecent;
                        }

                        Thread.Sleep(10);
                    }
                    // Set to 100 whenever the polling loop ends, whether the import succeeded or
                    // failed.
                    listener.Completed = 100;
                    importTimer.Stop();
                    logger.Info($"ImportCADFile: imported in {importTimer.Elapsed.TotalMilliseconds} ms, status == {importNotifier.Status()}");

                    // Cancellation is checked again after the loop, because the import may finish
                    // in the same poll in which the cancel request arrives.
                    if (importNotifier.Status() == HPS.IOResult.Success)
                    {
                        // see if we've been asked to cancel the operation, if so do it...
                        if (listener.CancelToken.IsCancellationRequested)
                        {
                            importError = CADImportError.UserCancelled;
                            logger.Trace("ImportCADFile: import cancelled");
                            return null;
                        }

                        // create results GARSALIA CAD model
                        hoopsCADModel = CreateCADModelFromImportResults(fileName, preferredCadModelUnitsInUnitTypeUnknown, ref wasUnknownType, importNotifier);
                        if (hoopsCADModel == null)
                        {
                            importError = CADImportError.Unspecified;
                            return null;
                        }
                        model = hoopsCADModel;

                        logger.Info("ImportCADFile: after import, # rep items = " + hoopsCADModel.GetNumRepItems() + ", # breps/polybreps = " + hoopsCADModel.GetNumBrepsAndPolyBreps());

                        // Each later stage re-checks cancellation, because filtering and sewing
                        // can take significant time after the import itself.
                        if (filterOutBadData)
                        {
                            // see if we've been asked to cancel the operation, if so do it...
                            if (listener.CancelToken.IsCancellationRequested)
                            {
                                importError = CADImportError.UserCancelled;
                                logger.Trace("ImportCADFile: import cancelled");
                                return null;
                            }

                            // remove garbage data
                            hoopsCADModel.DetectAndFilterOutBadData(out badDataFilterResults);

                            // If filtering removes every brep and polybrep, the result is reported
                            // as an empty file rather than returned as a model with no geometry.
                            if(hoopsCADModel.GetNumBrepsAndPolyBreps() == 0)
                            {
                                importError = CADImportError.BadDataFilterResultedInEmptyModel;
                                return null;
                            }

                            logger.Info("ImportCADFile: after filter bad data, # rep items = " + hoopsCADModel.GetNumRepItems() + ", # breps/polybreps = " + hoopsCADModel.GetNumBrepsAndPolyBreps());
                        }

                        if (enableSewing)
                        {
                            // convert sewing to mm
                            const GARSALIA.Core.UnitOfLength.UnitType toUnits = UnitOfLength.UnitType.Millimeters;
                            // The sewing call expects millimetres. For example, a tolerance of
                            // 0.01 inch becomes 0.254 mm.
                            double sewingToleranceMM = sewingTolerance.Convert(sewingToleranceUnits.LengthUnits, toUnits);

                            Stopwatch sewTimer = Stopwatch.StartNew();

                            hoopsCADModel.SewModel(sewingToleranceMM, true, false);

                            logger.Info($"ImportCADFile: sewing of model completed in {sewTimer.Elapsed.TotalMilliseconds} ms");

                            logger.Info("ImportCADFile: after sewing, # rep items = " + hoopsCADModel.GetNumRepItems() + ", # breps/polybreps = " + hoopsCADModel.GetNumBrepsAndPolyBreps());
                        }
                    }
                    else if (importNotifier.Status() != HPS.IOResult.Success)
                    {
                        // see if we've been asked to cancel the operation, if so do it...
                        if (listener.CancelToken.IsCancellationRequested)
                        {
                            importError = CADImportError.UserCancelled;
                            logger.Trace("ImportCADFile: import cancelled");
                            return null;
                        }

                        switch (importNotifier.Status())
                        {
                            case HPS.IOResult.Failure:
                                importError = CADImportError.Unspecified;

                                break;
                            case HPS.IOResult.FileNotFound:
                                importError = CADImportError.BadFilename;

                                break;
                            case HPS.IOResult.UnableToOpenFile:
                                importError = CADImportError.FileAccess;

                                break;
                            case HPS.IOResult.InvalidOptions:
                                importError = CADImportError.ReadSettings;

                                break;
                            case HPS.IOResult.InvalidSegment:
                                importError = CADImportError.LoadModel;

                                break;
                            case HPS.IOResult.Canceled:
                                importError = CADImportError.UserCancelled;

                                break;
                            case HPS.IOResult.UnableToLoadLibraries:
                                importError = CADImportError.LoadLibraryFailure;

                                break;
                            case HPS.IOResult.VersionIncompatibility:
                                importError = CADImportError.LibraryVersion;

                                break;
                            case HPS.IOResult.InitializationFailed:
                                importError = CADImportError.InternalInit;

                                break;
                            case HPS.IOResult.UnsupportedFormat:
                                importError = CADImportError.InvalidFileFormat;

                                break;
                            case HPS.IOResult.TargetNotFound:
                                importError = CADImportError.LoadModel;

                                break;
                            default:
                                importError = CADImportError.Unspecified;

                                break;
                        }
                    }
                }

                logger.Info($"ImportCADFile: finished import in {timer.Elapsed.TotalMilliseconds} ms for {fileName}");
            }
            catch (Exception ex)
            {
                logger.Error("ImportCADFile: exception during import " + ex.Message, ex);
            }
            finally
            {
                // Runs on every exit path, including the early returns inside the lock and
                // exceptions, so anything waiting on CompletedEvent is always released.
                listener.CompletedEvent.Set();
            }

            logger.Trace("ImportCADFile: finished");
            // importError is overwritten with None only when a model is returned. Every null
            // return keeps whatever error code was set before it.
            if (model != null)
            {
                importError = CADImportError.NoError;
                return model;
            }
            return null;
        }

        /// <summary>
        /// creates a CADModel using the import notifier results from an import
        /// </summary>
        /// <param name="fileName">the filename that was imported</param>
        /// <param name="preferredCadModelUnitsInUnitTypeUnknown">optional function to call back to determine the preferred units to use if non are given in the CAD import file. This
        /// is separate and distinct from the wasUnknownType return value. This call back should not throw an exception, an exception during the call back <b>will</b> cause the import process to fail.
        /// Returning success or false is how the caller can cancel the import.</param>
        /// <param name="wasUnknownType">set to true if units provided in file were unknown to our system and, if so, were essentially overridden with what user requested during file import</param>
        /// <param name="importNotifier">result of HOOPS import</param>
        /// <returns>a CAD model representation of the import notifier result</returns>
        internal static HOOPSCADModel CreateCADModelFromImportResults(string fileName, Func<UnitlessPromptResult> preferredCadModelUnitsInUnitTypeUnknown, ref bool wasUnknownType,
                                                                        HPS.Exchange.ImportNotifier importNotifier)
        {
            // get the units in meta data of model
            string unitStr = new HPS.StringMetadata(importNotifier.GetCADModel().GetMetadata("Units")).GetValue();
            logger.Info("ImportCADFile: file units=" + unitStr);

            HPS.CADModel modelResult = importNotifier.GetCADModel();

            CADModelUnits modelUnits = UnitsFromString(unitStr);

            // if the units are unknown ask the caller for what preferred units to use, if any
            if (modelUnits == CADModelUnits.Unknown)
            {
                wasUnknownType = true;
                try
                {
                    // see if the importer / client wants to decide what the "unknown" units are...
                    logger.Trace("ImportCADFile: requesting unknown units via callback");
                    // A null callback throws a NullReferenceException here, which the catch below
                    // handles by falling back to millimetres.
                    UnitlessPromptResult promptResult = preferredCadModelUnitsInUnitTypeUnknown();
                    // The returned units are assigned before the cancel check, but they have no
                    // effect when the prompt was cancelled, because null is returned.
                    modelUnits = promptResult.Units;
                    if (promptResult.Canceled)
                    {
                        // user canceled the import, return null model
                        logger.Trace("ImportCADFile: user canceled the CAD import during the unitless prompt");
                        // A null result makes ImportCADFile report CADImportError.Unspecified.
                        return null;
                    }
                    logger.Trace($"ImportCADFile: unknown units returned as {promptResult.Units}");
                }
                catch (Exception ex)
                {
                    // this call back should not throw...it's difficult to tell what caused it when it happens in the field
                    logger.Error("ImportCADFile: exception while invoking callback to get unknown units preference, " + ex.Message, ex);
                    // Any exception from the callback leads to millimetres rather than failing the
                    // import.
                    modelUnits = CADModelUnits.Millimeter;
                    logger.Warn($"ImportCADFile: unable to ask for unknown units, will default to {modelUnits}");
                }
            }

            return new HOOPSCADModel(fileName, modelUnits, modelResult);
        }


		/// <summary>
		/// initializes the HOOPS Exchange import options
		/// </summary>
		/// <param name="importConstructionAndReferences">should construction and reference elements be imported for 3D models?</param>
		/// <param name="enableSewing">should imported solids be sewn? If the format of the import file doesn't support sewing, this value is ignored</param>
		/// <param name="sewingTolerance">tolerance to use for sewing if sewing is enabled</param>
		/// <param name="sewingToleranceUnits">units for the sewing tolerance (ignored if sewing is disabled)</param>
		/// <returns>HOOPS Exchange import options object</returns>
		private HPS.Exchange.ImportOptionsKit InitializeImportOptions(bool importConstructionAndReferences, bool enableSewing, double sewingTolerance, UnitsProfile sewingToleranceUnits)
		{
			// Every option is set explicitly starting from the defaults. Several are set twice,
			// and the later call wins, so the overrides below must stay after this block.
			HPS.Exchange.ImportOptionsKit importOptions = HPS.Exchange.ImportOptionsKit.GetDefault();

			importOptions.SetActiveFilter(true);

			importOptions.SetAnnotationCaptureFitting(HPS.Exchange.AnnotationCaptureFitting.CaptureSkip);
			importOptions.SetAttributes(false);
			importOptions.SetBRepMode(HPS.Exchange.BRepMode.TessellationOnly);
			importOptions.UnsetCatiaV4LogicalNameForRootDirectory();
			importOptions.SetCatiaV4LogicalNameSearching(false);
			importOptions.UnsetCatiaV5Cache();
			importOptions.SetComputePreferredOpenShellOrientation(false);
			importOptions.UnsetConfiguration();
			importOptions.SetConstructionAndReferences(false);
			importOptions.SetDefaultUnits(HPS.Exchange.Units.Default);
			importOptions.SetDrawings(false);
			importOptions.SetExternalProductOccurrence(false);
			importOptions.SetFeatureTrees(false);
			importOptions.SetGeometryDefaultColor(new HPS.RGBAColor(192.0f / 255.0f, 192.0f / 255.0f, 192.0f / 255.0f));
			importOptions.SetHiddenObjects(true);
			importOptions.UnsetIFCAttributeXMLFile();
			importOptions.UnsetIFCCodePageName();
			importOptions.SetIFCEdges(false);
			importOptions.SetIFCFaceOptimization(true);
			importOptions.SetIFCMetadata(true);
			importOptions.SetIFCOwnerHistoryOptimization(true);
			importOptions.UnsetIncrementalComponentPaths();
			importOptions.SetInventorEmbeddedTessellation(true);
			importOptions.SetJTTessellationLevel(HPS.Exchange.JT.TessellationLevel.High);
			importOptions.UnsetLocation();
			importOptions.SetMode(HPS.Exchange.ImportMode.Complete);
			importOptions.UnsetNURBSConversion();
			importOptions.SetPDF3DStreamIndex(0);
			importOptions.SetPMI(true);
			importOptions.SetPMIDefaultColor(new HPS.RGBColor(0.0f, 0.0f, 0.0f), false);
			importOptions.SetPMIDefaultUnits(HPS.Exchange.Units.Default);
			importOptions.SetPMIFlipping(false);
			importOptions.SetPMIPrecision(0);
			importOptions.UnsetPMISubstitutionFont();
			importOptions.SetPRCReadHelper(false);
			importOptions.UnsetProECodePageName();
			importOptions.SetProEConstructionEntities(HPS.Exchange.ProE.ConstructionEntities.All);
			importOptions.SetProEDatum(false);
			importOptions.SetProEDimensionTolerance(false);
			importOptions.SetProEExplodedViews(false);
			importOptions.SetProEFamilyTableSource(HPS.Exchange.ProE.FamilyTable.Base);
			importOptions.SetProEHomeView(false);
			importOptions.SetProEMissingBoolean(false);
			importOptions.SetProEMissingFlexibleComponent(false);
			importOptions.SetProESessionColor(HPS.Exchange.ProE.SessionColor.BaseColor);
			importOptions.SetProESkeletons(true);
			importOptions.SetProESubpartPMI(false);
			importOptions.SetRemovedViews(false);
			importOptions.SetRhinoForceRenderedModeColors(false);
			importOptions.UnsetSearchDirectories();
			importOptions.UnsetSearchDirectoriesByFile();
			importOptions.SetSearchRootDirectory(true, true);
			importOptions.UnsetSewingTolerance();
			importOptions.SetSolids(true);
			importOptions.SetSolidworksDisplayVisibleDatum(false);
			importOptions.UnsetSTEPCodePageName();
			importOptions.SetSTEPFirstColorPreference(false);
			importOptions.SetSTEPNamePreference(HPS.Exchange.STEP.Field.Both);
			importOptions.SetSTEPOrientationHealing(false);
			importOptions.SetSTEPShellBasedSurfaceModelSplitting(true);
			importOptions.SetSTEPValidationProperties(false);
			importOptions.SetSurfaces(true);
			importOptions.SetTessellationAccuracy(HPS.Exchange.Tessellation.Accuracy.Minimum, true, false, 0);
			importOptions.SetTessellationLevel(HPS.Exchange.Tessellation.Chord.Limit.Default, 0.0, 0.0);
			importOptions.SetTessellationLevel(HPS.Exchange.Tessellation.Level.Medium);
			importOptions.SetTessellationCleanup(false);
			importOptions.SetTessellationMaximumEdgeLength(0);
			importOptions.SetTessellationPreservesUVPoints(false);
			importOptions.UnsetTextureDirectories();
			importOptions.SetUnigraphicsFittedCamera(false);
			importOptions.UnsetUnigraphicsPreferredReferenceSets();
			importOptions.SetWireframes(true);

			// These calls replace the values set earlier in the list (attributes, B-rep mode,
			// construction entities, external occurrences and hidden objects). Moving them above
			// would change the import.
			importOptions.SetAttributes(true);
			importOptions.SetBRepMode(HPS.Exchange.BRepMode.BRepAndTessellation);
			importOptions.SetConstructionAndReferences(importConstructionAndReferences);
			importOptions.SetExternalProductOccurrence(true);
			importOptions.SetHiddenObjects(false);

            // The converted tolerance is only logged here. The options keep sewing unset, and
            // sewing is done after import in ImportCADFile.
            double sewTolInMM = 0;
            if (enableSewing)
            {
                const GARSALIA.Core.UnitOfLength.UnitType aimUnits = UnitOfLength.UnitType.Millimeters;
                sewTolInMM = sewingTolerance.Convert(sewingToleranceUnits.LengthUnits, aimUnits);
                logger.Info($"will sew imported model, sewingTolerance={sewingTolerance} {sewingToleranceUnits.LengthUnits}, sewingToleranceMM={sewTolInMM}");
            }
            else
            {
                logger.Info($"sewing disabled, will not attempt to sew imported model");
            }

            // These also override the earlier settings, and they must remain last.
            importOptions.SetTessellationCleanup(false);
            importOptions.SetProEDimensionTolerance(true);

			return importOptions;
		}


        /// <summary>
        /// returns the first configuration found in the give Configuration array as well as all of the names of the subconfigurations
        /// </summary>
        /// <param name="configurations">the configurations array. array order denotes configurations highest to lowest order.</param>
        /// <returns>configuration names from highest to lowest order</returns>
        string[] GetFirstConfiguration(HPS.Exchange.Configuration[] configurations)
        {
            // Recursion stops at a null or empty subconfiguration list. Only the first entry at
            // each level is followed, so [A[B[C]], D] yields {A, B, C}.
            if (configurations == null || configurations.Length == 0)
            {
                return null;
            }

            List<string> Configs = new List<string>();

            // Append first configuration
            Configs.Add(configurations[0].GetName());

            // Append Sub-Configurations
            string[] subconfig = GetFirstConfiguration(configurations[0].GetSubconfigurations());

            if(subconfig != null)
            {
                Configs.AddRange(subconfig);
            }

            return Configs.ToArray();
        }

        /// <summary>
        /// converts a HOOPS model units string into a CADModelUnits enum
        /// </summary>
        /// <remarks>currently a HOOPS scale factor is not allowed, but could be supported in the future</remarks>
        /// <param name="unitStr">the HOOPS model units string</param>
        /// <returns>converted units</returns>
        private static CADModelUnits UnitsFromString(String unitStr)
        {
            CADModelUnits modelUnits = CADModelUnits.Unknown;
            // Comparisons ignore case. A null string matches nothing and gives UnitsUnknown, which
            // triggers the units prompt.
            if (String.Compare(unitStr, "Millimeter", true) == 0)
                modelUnits = CADModelUnits.Millimeter;
            else if (String.Compare(unitStr, "Centimeter", true) == 0)
                modelUnits = CADModelUnits.Centimeter;
            else if (String.Compare(unitStr, "Meter", true) == 0)
                modelUnits = CADModelUnits.Meter;
            else if (String.Compare(unitStr, "Kilometer", true) == 0)
                modelUnits = CADModelUnits.Kilometer;
            else if (String.Compare(unitStr, "Point", true) == 0)
                modelUnits = CADModelUnits.Point;
            else if (String.Compare(unitStr, "Pica", true) == 0)
                modelUnits = CADModelUnits.Pica;
            else if (String.Compare(unitStr, "Inch", true) == 0)
                modelUnits = CADModelUnits.Inch;
            else if (String.Compare(unitStr, "Foot", true) == 0)
                modelUnits = CADModelUnits.Foot;
            else if (String.Compare(unitStr, "Yard", true) == 0)
                modelUnits = CADModelUnits.Yard;
            else if (String.Compare(unitStr, "", true) == 0)
                modelUnits = CADModelUnits.Unknown; // explicitly unset metadata
            return modelUnits;
        }
    }
}
