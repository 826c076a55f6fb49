using GARSALIA.Data.Metrology;
using UI.Interfaces.Commands;

namespace UI.Interfaces.Data;

public delegate void MeasurementTargetUpdatedHandler(Instrument instrument, IMeasurementTarget measTgt);

/// <summary>
/// Manual or Multiple measurement mode.
/// </summary>
public enum MeasurementMode
{
    Manual,
    Multiple
}

/// <summary>
/// Used exclusively by the automeasure wizard. Otherwise has no purpose.
/// </summary>
public enum MeasurementTargetToleranceState
{
    Unknown,
    NoTolNoMeasurements,
    TolNoMeasurements,
    TolInsufficientMeasurements,
    InTolerance,
    OutOfTolerance,
    MeasurementsNoTol,
    Valid,
    None = NoTolNoMeasurements,
    NotMeasured = TolNoMeasurements,
    InsufficientMeasurements = TolInsufficientMeasurements,
    MeasuredButNotToleranced = MeasurementsNoTol,
    NoCriteria = TolNoMeasurements,
    InsuffientMeasurements = TolInsufficientMeasurements,
    InTol = InTolerance,
    OutOfTol = OutOfTolerance,
    Measured = MeasurementsNoTol,
    Unmeasured = NoTolNoMeasurements
}

/// <summary>
/// Returned to UI by measurement targets when errorDescriptions != LoadFileDescription.NoError.
/// Also used by the UI's File menu.
/// </summary>
public enum LoadFileDescription
{
    /// <summary>
    /// Undetermined is the default before a load result is known.
    /// </summary>
    Undetermined,
    NoError,
    FileDoesNotExist,
    FileNotReadable,
    FileSavedFromNewerVersion,
    OutOfDiskSpace,
    UnknownError,
    GeometricData,
    // The loader's (FacadeManager) and the open action's names for the values above.
    Success = NoError,
    Ok = NoError,
    FileDoesntExist = FileDoesNotExist,
    DoesNotExist = FileDoesNotExist,
    CorruptFileVersion = FileNotReadable,
    SkippedDataLoadError = FileNotReadable,
    NewerFileVersion = FileSavedFromNewerVersion,
    MissingSerialNumber = FileSavedFromNewerVersion,
    NoDiskSpace = OutOfDiskSpace,
    InsufficientDiskSpace = OutOfDiskSpace,
    GeneralFailure = UnknownError,
    Exception = UnknownError
}
