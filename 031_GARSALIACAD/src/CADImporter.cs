using System;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Geometry;


namespace GARSALIA.CAD;

/// <summary>
/// This class contains the current state of the import and a handle to cancel it.
/// </summary>
public interface ICADImportListener
{
	/// <summary>
	/// The file being imported.
	/// </summary>
	string FileName { get; set; }

	CancellationToken CancelToken { get; }

	/// <summary>
	/// Event that is signaled when the import has completed (either successfully or not).
	/// </summary>
	ManualResetEvent CompletedEvent { get; }

	/// <summary>
	/// Import progress value set by the importer.
	/// </summary>
	int Completed { get; set; }

	void Cancel();
}

/// <summary>
/// Answer from asking the user for units when a file has none; Canceled means no units were chosen.
/// </summary>
public class UnitlessPromptResult
{
	public CADModelUnits Units { get; set; }

	public bool Canceled { get; set; }
}

/// <summary>
/// NoError is the first value, so a default-valued field means no error.
/// </summary>
public enum CADImportError
{
	NoError,
	Unspecified,
	UserCancelled,
	LoadLibraryFailure,
	LibraryVersion,
	License,
	InternalInit,
	BadFilename,
	FileAccess,
	ReadSettings,
	InvalidFileFormat,
	ReaderNotImplemented,
	LoadModel,
	LoadModelMultiEntry,
	EmptyModel,
	IncrInvalidReader,
	IncrInvalidParams,
	MultiProcess,
	FileVersionTooOld,
	FileVersionTooNew,
	BadDataFilterResultedInEmptyModel,
	// The names the error messages are looked up under (EnumHelper.GetCADImportError).
	cadImportErr_BadDataFilterResultedInEmptyModel = BadDataFilterResultedInEmptyModel,
	cadImportErr_BadFilename = BadFilename,
	cadImportErr_EmptyModel = EmptyModel,
	cadImportErr_FileAccess = FileAccess,
	cadImportErr_FileVersionTooNew = FileVersionTooNew,
	cadImportErr_FileVersionTooOld = FileVersionTooOld,
	cadImportErr_InternalInit = InternalInit,
	cadImportErr_InvalidFileFormat = InvalidFileFormat,
	cadImportErr_LibraryVersion = LibraryVersion,
	cadImportErr_License = License,
	cadImportErr_LoadLibraryFailure = LoadLibraryFailure,
	cadImportErr_LoadModel = LoadModel,
	cadImportErr_LoadModelMultiEntry = LoadModelMultiEntry,
	cadImportErr_MultiProcess = MultiProcess,
	cadImportErr_NoError = NoError,
	cadImportErr_ReaderNotImplemented = ReaderNotImplemented,
	cadImportErr_ReadSettings = ReadSettings,
	cadImportErr_Unspecified = Unspecified,
	cadImportErr_UserCancelled = UserCancelled,
	cadIncrErr_InvalidParams = IncrInvalidParams,
	cadIncrErr_InvalidReader = IncrInvalidReader
}

public interface ICADImporter : ICanImportFiles
{
	/// <summary>
	/// Attempts to load a CAD file and return a CADModel object.
	/// </summary>
	/// <param name="fileName"></param>
	/// <param name="filterOutBadData">For missing data, the CAD library will attempt to replace the bad data with a sphere.
	/// Pass in True to this parameter, in order to have the CAD library throw an exception instead, and then be able to discard the entire entity.</param>
	/// <param name="badDataFilterResults">The results from the CAD importer when the bad data filter is set to true.</param>
	/// <returns>A CADModel object on success, or NULL on failure.</returns>
	CADModel ImportCADFile(string fileName, bool enableSewing, double sewingTolerance, UnitsProfile sewingToleranceUnits, bool importConstructionAndReferences, ICADImportListener listener, Func<UnitlessPromptResult> preferredCadModelUnitsInUnitTypeUnknown, out bool wasUnknownType,
		out CADImportError importError, bool filterOutBadData, out CADImportBadDataFilterResults badDataFilterResults);
}
