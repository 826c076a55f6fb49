/*
 * Lets an angle dimension use a settable radius instead of its default radius.
 */
namespace UI.Interfaces.Data;

public interface IOverrideAngleDimensionRadius
{
    bool OverrideDefaultRadius { get; set; }
    double DimensionRadius { get; set; }
}
