/*
 * Converts quantities between building units and the units and working frame chosen for display.
 * Scalar values go through the matching UnitOfX.Convert, with BuildingUnits on one side and
 * DisplayFormatter.UnitsProfile on the other. Vectors, transforms and angle vectors are also
 * re-expressed relative to the frame held by WorkingFrameToy. The converter listens to that
 * frame's transform, deletion and validity events and re-raises them as its own events. Because of
 * that, the subscription must follow the field whenever the frame is swapped, deserialized or the
 * converter is disposed. Missing inputs become empty display objects, and empty display values map
 * back to 0.
 */
using System.Runtime.CompilerServices;

using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;

using static GARSALIA.Core.CloningExtensions;

namespace GARSALIA.Data.Metrology;

[Blur("DisplayConverter")]
public sealed partial class DisplayConverter : IBlurSerializable, IDisposable
{
	/// <summary>
	/// Supplies both the display units profile and the formatter handed to every display object
	/// built here.
	/// </summary>
	private IDisplayFormatter displayFormatter;
	private FrameToy workingFrameToy;
	/// <summary>
	/// Units of the building-side values: the source of most ToDisplay conversions and the target
	/// of most ToBuilding ones.
	/// </summary>
	private UnitsProfile buildingUnits;

	/// <summary>
	/// Raised with (old, new) when the frame is swapped, and with the same frame as both arguments
	/// when that frame's transform changes.
	/// </summary>
	public event FrameToy.FrameEventHandlerOldNew OnWorkingFrameChanged;
	public event FrameToy.FrameEventHandler OnWorkingFrameWillBeDeleted;
	public event FrameToy.FrameEventHandler OnWorkingFrameValidChanged;

	/// <summary>
	/// A non-null frame goes through the WorkingFrameToy setter, so it is subscribed to and
	/// OnWorkingFrameChanged fires with a null old frame, before any handler can be attached.
	/// Without baseUnits, BuildingUnits is set from UnitsProfile.Default.MakeCopy() rather than
	/// from the Default instance itself.
	/// </summary>
	public DisplayConverter(IDisplayFormatter displayFormatter, FrameToy workingFrame, UnitsProfile baseUnits = null)
	{
		this.DisplayFormatter = displayFormatter;

		this.WorkingFrameToy = workingFrame;

		if (baseUnits == null)
			this.BuildingUnits = UnitsProfile.Default.MakeCopy();
		else
			this.BuildingUnits = baseUnits;
	}

	#region Serialization

	/// <summary>
	/// Writes units, formatter, then frame; the private constructor below reads them back in
	/// exactly this order, so both must change together.
	/// </summary>
	public void Serialize(BlurSerializer s)
	{
		s.Write(this.buildingUnits);
		s.Write(this.displayFormatter);
		s.Write(this.workingFrameToy);
	}

	/// <summary>
	/// Assigns the fields directly instead of using the setters, so no OnWorkingFrameChanged fires
	/// during deserialization; the frame therefore has to be subscribed to by hand.
	/// </summary>
	private DisplayConverter(BlurSerializer s)
	{
		this.buildingUnits = (UnitsProfile)s.ReadObject();

		this.displayFormatter = (IDisplayFormatter)s.ReadObject();

		this.workingFrameToy = (FrameToy)s.ReadObject();

		if (this.workingFrameToy != null)
			SubscribeToWorkingFrameEvents();
	}

	#endregion

	public IDisplayFormatter DisplayFormatter
	{
		get
		{
			return this.displayFormatter;
		}
		private set
		{
			this.displayFormatter = value;
		}
	}

	public FrameToy WorkingFrameToy
	{
		get
		{
			return this.workingFrameToy;
		}
		// Returning early on the same frame avoids attaching handlers twice and raising a change
		// that did not happen. Unsubscribe runs before the field is overwritten and Subscribe
		// after it, because both helpers act on the field rather than on a parameter. The change
		// event fires even when the new frame is null.
		set
		{
			if (value == this.workingFrameToy)
				return;

			var oldFrame = this.workingFrameToy;

			if (oldFrame != null)
			{
				UnsubscribeFromWorkingFrameEvents();
			}

			this.workingFrameToy = value;

			if (value != null)
			{
				SubscribeToWorkingFrameEvents();
			}
			WorkingFrameChanged(oldFrame, this.workingFrameToy);
		}
	}

	/// <summary>
	/// Both helpers act on the current workingFrameToy field and assume it is non-null; every
	/// caller checks first.
	/// </summary>
	private void SubscribeToWorkingFrameEvents()
	{
		workingFrameToy.OnFrameTransformChanged += OnWorkingFrameTransformChanged;
		workingFrameToy.OnFrameWillBeDeleted += WorkingFrameWillBeDeleted;
		workingFrameToy.OnFrameValidChanged += WorkingFrameValidChanged;
	}

	private void UnsubscribeFromWorkingFrameEvents()
	{
		workingFrameToy.OnFrameTransformChanged -= OnWorkingFrameTransformChanged;
		workingFrameToy.OnFrameWillBeDeleted -= WorkingFrameWillBeDeleted;
		workingFrameToy.OnFrameValidChanged -= WorkingFrameValidChanged;
	}

	/// <summary>
	/// A transform change is reported through OnWorkingFrameChanged with the same frame as old and
	/// new, so listeners can tell it from a swap by comparing the two arguments.
	/// </summary>
	private void OnWorkingFrameTransformChanged(FrameToy workingFrame)
	{
		WorkingFrameChanged(workingFrame, workingFrame);
	}

	private void WorkingFrameValidChanged(FrameToy frame)
	{
		OnWorkingFrameValidChanged?.Invoke(frame);
	}

	private void WorkingFrameWillBeDeleted(FrameToy frame)
	{
		OnWorkingFrameWillBeDeleted?.Invoke(frame);
	}

	private void WorkingFrameChanged(FrameToy oldFrame, FrameToy newFrame)
	{
		OnWorkingFrameChanged?.Invoke(oldFrame, newFrame);
	}

	/// <summary>
	/// Both properties dereference WorkingFrameToy, so every frame-relative conversion below throws
	/// a NullReferenceException while no frame is set.
	/// </summary>
	public NTransform WorkingFrame => this.WorkingFrameToy.Frame;

	public NTransform WorkingFrameRef => this.WorkingFrameToy.GetFrameRef();

	public UnitsProfile BuildingUnits
	{
		get
		{
			return this.buildingUnits;
		}
		private set
		{
			this.buildingUnits = value;
		}
	}

	#region To Display

	/// <summary>
	/// Unitless, percentage and scale values carry no unit, so they are wrapped as they are, with
	/// no conversion.
	/// </summary>
	public DisplayUnitless ToDisplayUnitless(double? buildingUnitless)
	{
		if (buildingUnitless.HasValue)
		{
			return new DisplayUnitless(buildingUnitless.Value, this.DisplayFormatter);
		}
		return new DisplayUnitless(this.DisplayFormatter);
	}

	#region From Display

	public double ToBuilding(DisplayUnitless buildingUnitless)
	{
		// A display object with no value maps back to 0, so on the building side an empty field
		// and a real zero look the same.
		return buildingUnitless.Value ?? 0;
	}

	#endregion

	public DisplayPercentage ToDisplayPercentage(double? buildingPercentage)
	{
		if (buildingPercentage.HasValue)
			return new DisplayPercentage(buildingPercentage.Value, this.DisplayFormatter);

		return new DisplayPercentage(this.DisplayFormatter);
	}

	#region From Display

	public double ToBuilding(DisplayPercentage buildingPercentage)
	{
		return buildingPercentage.Value ?? 0;
	}

	#endregion

	public DisplayScale ToDisplayScale(double? buildingScale)
	{
		if (buildingScale.HasValue)
			return new DisplayScale(buildingScale.Value, this.DisplayFormatter);

		return new DisplayScale(this.DisplayFormatter);
	}

	#region From Display

	public double ToBuilding(DisplayScale displayScale)
	{
		return displayScale.Value ?? 0;
	}

	#endregion

	/// <summary>
	/// Time, length, angle, temperature and pressure all follow this shape: convert from
	/// BuildingUnits to the formatter's profile on the way out, and back on the way in.
	/// DisplayFormatter.UnitsProfile is read on every call, so a unit change on the formatter takes
	/// effect at the next conversion.
	/// </summary>
	public DisplayTime ToDisplayTime(double? buildingTime)
	{
		if (buildingTime.HasValue)
			return new DisplayTime(UnitOfTime.Convert(buildingTime.Value, this.BuildingUnits, this.DisplayFormatter.UnitsProfile), this.DisplayFormatter);

		return new DisplayTime(this.DisplayFormatter);
	}

	/// <summary>
	/// Converts a time value expressed in the given units profile into a
	/// DisplayTime in the display units profile.
	/// </summary>
	public DisplayTime ToDisplayTimeFromProfile(double? buildingTime, UnitsProfile fromProfile)
	{
		// Differs from ToDisplayTime only in the source profile; BuildingUnits is not consulted.
		if (buildingTime.HasValue)
			return new DisplayTime(UnitOfTime.Convert(buildingTime.Value,
				fromProfile, this.DisplayFormatter.UnitsProfile),
				this.DisplayFormatter);

		return new DisplayTime(this.DisplayFormatter);
	}

	#region From Display

	public double ToBuilding(DisplayTime displayTime)
	{
		if (displayTime.Value.HasValue)
			return UnitOfTime.Convert(displayTime.Value.Value, this.DisplayFormatter.UnitsProfile, this.BuildingUnits);

		return 0;
	}

	/// <summary>
	/// Converts a DisplayTime value from the display units profile into
	/// the given target units profile.
	/// </summary>
	public double ToProfileFromDisplay(DisplayTime displayTime, UnitsProfile toProfile)
	{
		// An empty display value returns 0 whatever toProfile is.
		if (displayTime.Value.HasValue)
			return UnitOfTime.Convert(displayTime.Value.Value,
				this.DisplayFormatter.UnitsProfile, toProfile);

		return 0;
	}

	#endregion

	/// <summary>
	/// Named ToDisplay rather than ToDisplayLength, so a double? argument resolves to this overload
	/// and yields a DisplayLength.
	/// </summary>
	public DisplayLength ToDisplay(double? buildingLength)
	{
		if (buildingLength.HasValue)
			return new DisplayLength(UnitOfLength.Convert(buildingLength.Value, this.BuildingUnits, this.DisplayFormatter.UnitsProfile), this.DisplayFormatter);

		return new DisplayLength(this.DisplayFormatter);
	}

	#region From Display

	public double ToBuilding(DisplayLength displayLength)
	{
		if (displayLength.Value.HasValue)
			return UnitOfLength.Convert(displayLength.Value.Value, this.DisplayFormatter.UnitsProfile, this.BuildingUnits);

		return 0;
	}

	#endregion

	public DisplayAngle ToDisplayAngle(double? buildingAngle)
	{
		if (buildingAngle.HasValue)
		{
			return new DisplayAngle(UnitOfAngle.Convert(buildingAngle.Value, this.BuildingUnits, this.DisplayFormatter.UnitsProfile), this.DisplayFormatter);
		}
		return new DisplayAngle(this.DisplayFormatter);
	}

	#region From Display

	public double ToBuilding(DisplayAngle displayAngle)
	{
		if (displayAngle.Value.HasValue)
			return UnitOfAngle.Convert(displayAngle.Value.Value, this.DisplayFormatter.UnitsProfile, this.BuildingUnits);

		return 0;
	}

	#endregion

	public DisplayTemperature ToDisplayTemperature(double? buildingTemperature)
	{
		if (buildingTemperature.HasValue)
			return new DisplayTemperature(UnitOfTemperature.Convert(buildingTemperature.Value, this.BuildingUnits, this.DisplayFormatter.UnitsProfile), this.DisplayFormatter);

		return new DisplayTemperature(this.DisplayFormatter);
	}

	#region From Display

	public double ToBuilding(DisplayTemperature displayTemperature)
	{
		if (displayTemperature.Value.HasValue)
			return UnitOfTemperature.Convert(displayTemperature.Value.Value, this.DisplayFormatter.UnitsProfile, this.BuildingUnits);

		return 0;
	}

	#endregion

	public DisplayPressure ToDisplayPressure(double? buildingPressure)
	{
		if (buildingPressure.HasValue)
			return new DisplayPressure(UnitOfPressure.Convert(buildingPressure.Value, this.BuildingUnits, this.DisplayFormatter.UnitsProfile), displayFormatter);

		return new DisplayPressure(this.DisplayFormatter);
	}

	#region From Display

	public double ToBuilding(DisplayPressure displayPressure)
	{
		if (displayPressure.Value.HasValue)
			return UnitOfPressure.Convert(displayPressure.Value.Value, this.DisplayFormatter.UnitsProfile, this.BuildingUnits);

		return 0;
	}

	#endregion

	/// <summary>
	/// Coordinate, free-vector and unit-vector conversions without an explicit frame all use
	/// WorkingFrameRef.
	/// </summary>
	public DisplayCoordinate ToDisplayCoordinate(NVector3 buildingCoordinate)
	{
		return ToDisplayCoordinate(this.WorkingFrameRef, buildingCoordinate);
	}

	public DisplayFreeVector ToDisplayFreeVector(NVector3 buildingFreeVector)
	{
		return ToDisplayFreeVector(this.WorkingFrameRef, buildingFreeVector);
	}

	public DisplayUnitVector ToDisplayUnitVector(NVector3 buildingUnitVector)
	{
		return ToDisplayUnitVector(this.WorkingFrameRef, buildingUnitVector);
	}

	/// <summary>
	/// An invalid vector yields an empty display vector instead of being rotated. Only the rotation
	/// part of !frame is applied, and no unit conversion takes place.
	/// </summary>
	public DisplayUnitVector ToDisplayUnitVector(NTransform buildingframeOfRef, NVector3 buildingUnitVector)
	{
		if (!buildingUnitVector.IsValid())
			return new DisplayUnitVector(this.DisplayFormatter);

		var displayUnitVector = (!buildingframeOfRef).MultiplyRot(buildingUnitVector);
		return new DisplayUnitVector(displayUnitVector, this.DisplayFormatter);
	}

	#region From Display

	/// <summary>
	/// Reverses the display step by rotating with WorkingFrameRef itself instead of its ! form.
	/// </summary>
	public NVector3 ToBuilding(DisplayUnitVector displayUnitVector)
	{
		return this.WorkingFrameRef.MultiplyRot(displayUnitVector.Value);
	}

	#endregion

	public DisplayProjectedAngles ToDisplayProjectedAngles(NVector3 buildingDirection)
	{
		return ToDisplayProjectedAngles(this.WorkingFrameRef, buildingDirection);
	}

	/// <summary>
	/// The direction is first re-expressed against the frame, then turned into projected angles
	/// with the false flag, and those angles are converted in place from building to display angle
	/// units.
	/// </summary>
	public DisplayProjectedAngles ToDisplayProjectedAngles(NTransform buildingframeOfRef, NVector3 buildingDirection)
	{
		if (!buildingDirection.IsValid())
			return new DisplayProjectedAngles(this.DisplayFormatter);

		var displayDirection = (!buildingframeOfRef).MultiplyRot(buildingDirection);
		NProjectedAngles displayVector = new NProjectedAngles(displayDirection, false);
		displayVector.Convert(this.BuildingUnits, this.DisplayFormatter.UnitsProfile);

		return new DisplayProjectedAngles(displayVector, this.DisplayFormatter);
	}

	public DisplayTransform ToDisplay(NTransform buildingTransform)
	{
		return ToDisplay(this.WorkingFrameRef, buildingTransform);
	}

	/// <summary>
	/// The only unit conversion here is the length factor applied by ScaleTranslation; angles are
	/// not converted. A null transform yields an empty display transform.
	/// </summary>
	public DisplayTransform ToDisplay(NTransform buildingframeOfRef, NTransform buildingTransform)
	{
		if (buildingTransform == null)
			return new DisplayTransform(this.DisplayFormatter);

		var convFactor = UnitOfLength.GetConversionFactor(this.BuildingUnits, this.DisplayFormatter.UnitsProfile);

		// The frame is combined before scaling, so the product is formed while translations are
		// still in building units.
		NTransform displayTransform = new NTransform((!buildingframeOfRef) * buildingTransform);
		displayTransform.ScaleTranslation(convFactor);

		return new DisplayTransform(displayTransform, this.DisplayFormatter);
	}

	#region From Display

	/// <summary>
	/// Runs in the opposite order to ToDisplay. The display-to-building factor is applied to the
	/// MakeCopy() result rather than to displayTransform.Value. Only after that is WorkingFrameRef
	/// multiplied on the left.
	/// </summary>
	public NTransform ToBuilding(DisplayTransform displayTransform)
	{
		var convFactor = UnitOfLength.GetConversionFactor(this.DisplayFormatter.UnitsProfile, this.BuildingUnits);

		var buildingTransform = displayTransform.Value.MakeCopy();
		buildingTransform.ScaleTranslation(convFactor);

		return new NTransform(this.WorkingFrameRef * buildingTransform);
	}

	#endregion

	#endregion

	#region Angle Vector

	/// <summary>
	/// Plain unit conversion of the angles, with no frame involved; ToDisplayInWorking is the
	/// frame-relative form.
	/// </summary>
	public DisplayAngleVector ToDisplay(NAngleVector buildingAngleVector)
	{
		if (buildingAngleVector == null)
			return new DisplayAngleVector(this.DisplayFormatter);

		var displayAngleVector = buildingAngleVector.MakeCopy();
		displayAngleVector.Convert(this.BuildingUnits, this.DisplayFormatter.UnitsProfile);
		return new DisplayAngleVector(displayAngleVector, this.DisplayFormatter);
	}

	#region From Display

	public NAngleVector ToBuilding(DisplayAngleVector displayAngleVector)
	{
		var buildingAngleVector = displayAngleVector.Value.MakeCopy();
		buildingAngleVector.Convert(this.DisplayFormatter.UnitsProfile, this.BuildingUnits);
		return buildingAngleVector;
	}

	#endregion

	/// <summary>
	/// Builds a rotation from rX, rY, rZ, composes it with !WorkingFrame through MultiplyRot into a
	/// fresh transform, and reads the rotation back. The angles are composed while still in
	/// BuildingUnits and only then converted for display. ToBuildingFromWorking converts first and
	/// composes after, so in both methods NTransform receives building-unit angles.
	/// </summary>
	public DisplayAngleVector ToDisplayInWorking(NAngleVector buildingAngleVector)
	{
		if (buildingAngleVector == null)
			return new DisplayAngleVector(this.DisplayFormatter);

		NAngleVector displayAxisVector = new NAngleVector(buildingAngleVector.rX, buildingAngleVector.rY, buildingAngleVector.rZ);
		var buildingWorkingFrame = !WorkingFrame;
		var buildingVectorNTransform = new NTransform(displayAxisVector.rX, displayAxisVector.rY, displayAxisVector.rZ);
		var displTransform = new NTransform();

		displTransform.MultiplyRot(buildingWorkingFrame, buildingVectorNTransform);

		displayAxisVector = displTransform.GetRotation();
		displayAxisVector.Convert(this.BuildingUnits, this.DisplayFormatter.UnitsProfile);
		return new DisplayAngleVector(displayAxisVector, this.DisplayFormatter);
	}

	#region From Display

	public NAngleVector ToBuildingFromWorking(DisplayAngleVector displayAngleVector)
	{
		NAngleVector buildingAxisVector = new NAngleVector(displayAngleVector.Value.rX, displayAngleVector.Value.rY, displayAngleVector.Value.rZ);
		buildingAxisVector.Convert(this.DisplayFormatter.UnitsProfile, this.BuildingUnits);
		var dispWorkingFrame = this.WorkingFrameRef;
		var buildingVectorNTransform = new NTransform(buildingAxisVector.rX, buildingAxisVector.rY, buildingAxisVector.rZ);
		var buildingTransform = new NTransform();

		buildingTransform.MultiplyRot(dispWorkingFrame, buildingVectorNTransform);

		return buildingTransform.GetRotation();
	}

	#endregion

	#endregion

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	private bool _disposed;

	/// <summary>
	/// _disposed turns repeat calls into no-ops. Unsubscribing stops the frame from invoking this
	/// converter's handlers after disposal.
	/// </summary>
	private void Dispose(bool disposing)
	{
		if (_disposed)
			return;
		_disposed = true;

		if (!disposing)
			return;

		if (workingFrameToy != null)
			UnsubscribeFromWorkingFrameEvents();
	}
}
