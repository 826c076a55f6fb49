namespace GARSALIA.Fitting
{
    using GARSALIA.Core;

    public partial class NetworkAlignmentMeasurement
    {
        /// <summary>
        /// The measurement frame sits on the measured point with Z along the instrument's line of
        /// sight; the instrument's uncertainty profile gives the uncertainty along its axes.
        /// </summary>
        private void PrepareMeasurementForWeighting()
        {
            NVector3 lineOfSight = MeasuredPointInInstrument.Length() > 0 ? MeasuredPointInInstrument.Normalize() : new NVector3(0, 0, 1);
            MeasurementFrameInInstrument = new NTransform(MeasuredPointInInstrument, lineOfSight);
            MeasurementUncertaintyInMeasurementFrame = SourceInstrument?.UncertaintyProfile?.GetUncertaintyComponentsInMeasurementFrame(MeasuredPointInInstrument)
                                                       ?? NVector3.Invalid;
        }
    }
}
