using GARSALIA.Core;
using GARSALIA.Core.Interfaces;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting.Geometry;
using System.ComponentModel;
using System.Drawing;

namespace GARSALIA.Data.Metrology;

public interface ICriteriaDouble : IBlurSerializable, INotifyPropertyChanged
{
    /// <summary>
    /// Gets or sets nominal.
    /// </summary>
    double? Nominal { get; set; }

    /// <summary>
    /// Gets or sets actual.
    /// </summary>
    double? Actual { get; set; }

    /// <summary>
    /// Unlike Nominal and Actual, this can be set directly.
    /// </summary>
    double? Delta { get; set; }

    bool NominalOverridden { get; }

    CriteriaIsRepresenting IsRepresenting { get; }

    CriteriaId Id { get; }

    /// <summary>
    /// After this call, NominalOverridden reports the nominal as overridden.
    /// </summary>
    void OverrideNominal(double overrideNominalValue);

    ITolerancedCriteriaDouble CreateTolerancedCriteriaDouble();
    void Set(ICriteriaDouble source);
}

public interface ITolerancedCriteriaDouble : ISetToleranceProvider, IToleranceProvider<ISetHighTolerance>, IHaveCriteriaId
{
    ICriteriaDouble Criteria { get; }

    ToleranceDeviationResult ToleranceResult { get; }

    /// <returns>true if has tolerance state changed</returns>
    bool EvaluateTolerance();
}

public interface ITolerancedCriteriaSet
{
    /// <summary>
    /// Tolerances keyed by criterion id, stored in a thread-safe dictionary.
    /// </summary>
    GarsaliaThreadSafeDictionary<CriteriaId, ISetHighTolerance> CriteriaTolerances { get; }

    /// <summary>
    /// Gives the criteria evaluated in the given frame of reference.
    /// </summary>
    List<ICriteriaDouble> GetCriteriaSetInFrame(NTransform frameOfRef);

    CharacteristicsIdSettings CharacteristicsIdSettings { get; }

    void SetReportingFrameOfReference(FrameToy frameOfRef);
    FrameToy ReportingFrame { get; }
}

public interface ISurfaceOffsetAdapter : ISurfaceOffset
{
    Toy Toy { get; }
}

public interface IReverseDirection
{
    bool ReverseDirection { get; set; }
}

/// <summary>
/// A nominal/actual construction interface to get/set surface offset, if it has surface offset.
/// </summary>
public interface ISurfaceOffset
{
    double SurfaceOffset { get; set; }
}

public interface IObjectColor
{
    Color ObjectColor { get; set; }
}

public interface IUnequallyDisposed
{
    /// <summary>
    /// Null means no outer tolerance is set.
    /// </summary>
    double? OuterTolerance { get; set; }
}

public interface IUnequallyDisposedComposite : IUnequallyDisposed
{
    /// <summary>
    /// The outer tolerance for the lower tier of a composite tolerance; null means none is set.
    /// </summary>
    double? OuterToleranceLowerTier { get; set; }
}

public interface IDuplicationPostProcessing
{
    /// <summary>
    /// The lookup maps source toys to their duplicates, so references can be remapped after
    /// duplication.
    /// </summary>
    void DuplicationPostProcessing(MetrologyBuildingToy sourceToy, Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetLookup, GarsaliaDuplicationUserInfo duplicationOptions);
}

public interface IComputableTransformable : IComputable
{
    /// <summary>
    /// Allow caller to optimize compute with transformation for this ICTs 
    /// that return direct transforms, also for instances that set their own instransform
    /// in this method.
    /// </summary>
    /// <param name="movingInstsAndDeltaTransforms">Trasnformations that the caller knows about, it will try to apply the changes in toys to them,
    /// if it knows how to handle the instance transform change. this is specific to the caller, in this case it's the ExpressionGroup
    /// returns true if the trasnform was applied, false where you need to fallback to classic ComputeTrasnform to either
    /// just continue if the change was applied, or to apply them yourself</param>
    bool ComputeByOnlyTransformingIfPossible(ComputeInformation computeInfo, Dictionary<INTransform, NTransform> movingInstsAndDeltaTransforms);
}

/// <summary>
/// How to test and display units and the formatting of how many valid and displayed digits after the decimal.
/// </summary>
public interface IDisplayFormatter : INotifyPropertyChanged, IBlurSerializable
{
    /// <summary>
    /// The midpoint rounding rule that applies to every display-decimals setting below.
    /// </summary>
    MidpointRounding RoundingMode { get; set; }

    int LengthDecimalsDisplayed { get; set; }

    int UnitlessDecimalsDisplayed { get; set; }

    int ScaleDecimalsDisplayed { get; set; }

    int AngleDecimalsDisplayed { get; set; }

    int PressureDecimalsDisplayed { get; set; }

    int TemperatureDecimalsDisplayed { get; set; }

    int TimeDecimalsDisplayed { get; set; }

    UnitOfLength.UnitType LengthUnits { get; set; }

    UnitOfAngle.UnitType AngleUnits { get; set; }

    UnitOfPressure.UnitType PressureUnits { get; set; }

    UnitOfTemperature.UnitType TemperatureUnits { get; set; }

    UnitOfTime.UnitType TimeUnits { get; set; }

    UnitsProfile UnitsProfile { get; }

}

public interface IEntitlement
{
    /// <summary>
    /// When true, connecting to an instrument is blocked.
    /// </summary>
    bool IsBlockingInstrumentConnection { get; }

    bool IsBlockingCloudOperations { get; }
}


public interface IHaveCriteria
{

    Criteria Tag { get; }
}

public interface IHaveCriteriaId
{
    CriteriaId Id { get; }
}

public interface IOverrideCriteriaNominals
{
    /// <summary>
    /// Nominal values keyed by criterion id that replace the computed nominals.
    /// </summary>
    public Dictionary<CriteriaId, double> CriteriaNominalOverrides { get; set; }
}

#region Settings
public interface IBaseGeometryConstructionCloudExtractionSettings : ISettingsProfile
{
    bool Automatic { get; set; }

    /// <summary>Tolerance gets set programmatically, there is no user interface for this property.</summary>
    double Tolerance { get; set; }

    double EdgeFilterDistance { get; set; }

    //Implement this to get access to this setting in the extraction class parameters
    void ApplyToExtractionClassParameters(GeometryExtraction extractor);

    //Implement this to extract the results you need from the geometry extraction class
    void ReviewExtractionClassResults(GeometryExtraction extractor);

    /// <summary>
    /// Sets the extraction tolerance from code.
    /// </summary>
    void SetTolerance(double extractionTolerance);

    /// <summary>
    /// Limits how many points extraction may return.
    /// </summary>
    int MaxPointCount { get; set; }
}

#endregion

#region Tolerance
public interface IHaveCustomTolerancedCriteriaSet
{
    List<ITolerancedCriteriaDouble> CustomTolerancedCriteriaSet { get; }
}

#endregion

#region Cylinder Taper
public interface IPatternCriteriaGDT
{
     List<CriteriaGDT> FeatureEvaluations { get; }
}

#endregion
