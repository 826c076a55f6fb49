using GARSALIA.Core;
using GARSALIA.Core.Tolerance;
using GARSALIA.Data.Metrology.Tolerance.ToleranceSettings;

namespace GARSALIA.Data.Metrology.Tolerance.Legacy;

/// <summary>
/// Phase One of tolerance handling was to divide them by Common tolerance criteria for building measurements and evaluations and by so-called GD&amp;T criteria.
/// This class builds out those tolerances (from a Legacy Settings config) 
/// and allows the user to edit the values of the tolerance. <br/>
/// This type of object served as the building block for this first edition of tolerance.
/// These tolerances settings have been deprecated starting with Phase Two.
/// </summary>
public class LegacyTolerance
{
	/// <summary>
	/// The tolerance used to evaluate points to the feature's fit
	/// </summary>
	public double FeatureFitTol { get; set; }
	/// <summary>
	/// The tolerance used to express a form and position fit
	/// </summary>
	public double FormFitTol { get; set; }
	/// <summary>
	/// The tolerance used when aligning a measurement device
	/// </summary>
	public double AlignmentTol { get; set; }
	/// <summary>
	/// the tolerance in length when evaluating the measurement of different features
	/// </summary>
	public double CriteriaTolLength { get; set; }
	/// <summary>
	/// The tolerance for using the auto-measure
	/// </summary>
	public double AutoMeasureTol { get; set; }
	/// <summary>
	/// the tolerance for checking the drift of the results
	/// </summary>
	public double DriftCheckTol { get; set; }
	/// <summary>
	/// What is used to evaluate points to a feature's fit
	/// </summary>
	public SetToleranceDeviation FeatureFitTolerance => SetToleranceDeviation.CreateSymmetric(FeatureFitTol);
	/// <summary>
	/// What is used to tolerance the alignment of a measurement device from a user's face or when aligning to a CAD model
	/// </summary>
	public SetToleranceDeviation AlignmentTolerance => SetToleranceDeviation.CreateSymmetric(AlignmentTol);
	/// <summary>
	/// The tolerance to be evaluated when evaluating the measurement of different features
	/// </summary>
	public SetToleranceDeviation CriteriaToleranceLength => SetToleranceDeviation.CreateSymmetric(CriteriaTolLength);
	/// <summary>
	/// The Tolerance value use when auto-measurement is enabled
	/// </summary>
	public SetToleranceDeviation AutoMeasureTolerance => SetToleranceDeviation.CreateSymmetric(AutoMeasureTol);
	/// <summary>
	/// The tolerance used when checking the drift of the results
	/// </summary>
	public SetToleranceDeviation DriftCheckTolerance => SetToleranceDeviation.CreateSymmetric(DriftCheckTol);
	/// <summary>
	/// The tolerance used to evaluate the excess form on each point depending on feature or not
	/// </summary>
	public SetHighTolerance FormAndPositionTolerance => new SetHighTolerance(FormFitTol);
}
