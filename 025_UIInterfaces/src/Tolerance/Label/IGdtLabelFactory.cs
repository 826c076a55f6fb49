/*
 * A tolerance label factory that also builds measured-deviation and nominal labels.
 */
namespace UI.Interfaces.Tolerance.Label;

public interface IGdtLabelFactory : IToleranceLabelFactory
{
    string CreateMeasuredDeviationLabel();

    string CreateNominalLabel();
}
