/*
 * Two interfaces, each exposing one optional GD&T criterion as a nullable double.
 */
namespace GARSALIA.Data.Metrology.GDT;

public interface IHaveGDTCrossSectionCriteria
{
    double? CrossSectionCriteria { get; set; }
}

public interface IHaveGDTOpposedPointsCriteria
{
    double? OpposedPointsCriteria { get; set; }
}
