namespace GARSALIA.CAD;

/// <summary>
/// Unknown is first, so a default-valued field means the units are not known.
/// </summary>
public enum CADModelUnits
{
	Unknown,
	Millimeter,
	Centimeter,
	Meter,
	Kilometer,
	Point,
	Pica,
	Inch,
	Foot,
	Yard,
	Mile,
	Microns,
	Mils,
	Mixed,
	Unspecified,
	USSurveyFoot,
	Millimeters = Millimeter,
	Centimeters = Centimeter,
	Meters = Meter,
	Kilometers = Kilometer,
	Points = Point,
	Picas = Pica,
	Inches = Inch,
	Yards = Yard,
	Feet = Foot,
	Miles = Mile
}
