/*
 * Length units a CAD model may carry; Unknown is the zero default.
 */
namespace GARSALIA.CAD;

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
	USSurveyFoot
}
