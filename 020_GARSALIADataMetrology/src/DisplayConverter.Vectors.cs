using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

public sealed partial class DisplayConverter
{
	/// <summary>A building point expressed in the given frame and in display length units; invalid gives an empty value.</summary>
	public DisplayCoordinate ToDisplayCoordinate(NTransform buildingframeOfRef, NVector3 buildingCoordinate)
	{
		if (!buildingCoordinate.IsValid())
			return new DisplayCoordinate(this.DisplayFormatter);
		return new DisplayCoordinate((!buildingframeOfRef * buildingCoordinate) * LengthScaleToDisplay(), this.DisplayFormatter);
	}

	/// <summary>A building vector turned into the given frame (rotation only) and in display length units.</summary>
	public DisplayFreeVector ToDisplayFreeVector(NTransform buildingframeOfRef, NVector3 buildingFreeVector)
	{
		if (!buildingFreeVector.IsValid())
			return new DisplayFreeVector(this.DisplayFormatter);
		return new DisplayFreeVector((!buildingframeOfRef).MultiplyRot(buildingFreeVector) * LengthScaleToDisplay(), this.DisplayFormatter);
	}

	/// <summary>A display coordinate (working frame, display units) back to a building point.</summary>
	public NVector3 ToBuilding(DisplayCoordinate displayCoordinate)
	{
		if (!displayCoordinate.Value.IsValid())
			return NVector3.Invalid;
		return this.WorkingFrameRef * (displayCoordinate.Value * (1.0 / LengthScaleToDisplay()));
	}

	/// <summary>A display vector (working frame, display units) back to a building vector.</summary>
	public NVector3 ToBuilding(DisplayFreeVector displayFreeVector)
	{
		if (!displayFreeVector.Value.IsValid())
			return NVector3.Invalid;
		return this.WorkingFrameRef.MultiplyRot(displayFreeVector.Value * (1.0 / LengthScaleToDisplay()));
	}

	/// <summary>A building length vector in display length units; no frame is applied.</summary>
	public DisplayLengthVector ToDisplayLengthVector(NVector3 buildingLengthVector) =>
		buildingLengthVector.IsValid()
			? new DisplayLengthVector(buildingLengthVector * LengthScaleToDisplay(), this.DisplayFormatter)
			: new DisplayLengthVector(this.DisplayFormatter);

	/// <summary>A display length vector back to building length units.</summary>
	public NVector3 ToBuilding(DisplayLengthVector displayLengthVector) =>
		displayLengthVector.Value.IsValid() ? displayLengthVector.Value * (1.0 / LengthScaleToDisplay()) : NVector3.Invalid;

	private double LengthScaleToDisplay() => UnitOfLength.Convert(1.0, this.BuildingUnits, this.DisplayFormatter.UnitsProfile);
}
