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

	private double LengthScaleToDisplay() => UnitOfLength.Convert(1.0, this.BuildingUnits, this.DisplayFormatter.UnitsProfile);
}
