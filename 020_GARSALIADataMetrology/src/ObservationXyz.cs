/*
 * Stores an observation as one measured point plus probing and approach directions, and hands them
 * out through the base class's vector and direction overrides. The serializer constructor lets the
 * base read first, then reads the three vectors in the order Serialize writes them; the copy
 * constructor runs the base copy before Set.
 */
#region

using GARSALIA.Core;

#endregion

namespace GARSALIA.Data.Metrology;

[Blur("ObservationXyz", 1)]
public class ObservationXyz : Observation
{
    /***VERSION 1 **/
    NVector3 measurement;
    /// <summary>
    /// Both directions start as NVector3.Invalid, so an observation built with the parameterless
    /// constructor carries no direction until one is set.
    /// </summary>
    NVector3 probingDirection = NVector3.Invalid;
    NVector3 approachDirection = NVector3.Invalid;

    /***END VERSION 1 **/
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(measurement);
        s.Write(probingDirection);
        s.Write(approachDirection);
    }
    protected ObservationXyz(BlurSerializer s)
        : base(s)
    {
        // Data saved before schema 1 holds the vectors in the legacy layout; they are read that
        // way and the method returns before the current reads.
        if (s.GetSavedSchema<ObservationXyz>(this) < 1)
        {
            measurement = NVector3.ReadLegacyVector(s);
            probingDirection = NVector3.ReadLegacyVector(s);
            approachDirection = NVector3.ReadLegacyVector(s);
            return;
        }
        measurement = s.Read<NVector3>();
        probingDirection = s.Read<NVector3>();
        approachDirection = s.Read<NVector3>();
    }
    public ObservationXyz() { }
    public ObservationXyz(ObservationXyz source)
        : base(source)
    {
        Set(source);
    }

    public void Set(ObservationXyz source)
    {
        Measurement = source.Measurement;
        ProbingDirection = source.ProbingDirection;
        ApproachDirection = source.ApproachDirection;
    }
    public NVector3 Measurement
    {
        get => measurement;
        set => measurement = value;
    }
    public NVector3 ProbingDirection
    {
        get => probingDirection;
        set => probingDirection = value;
    }
    public NVector3 ApproachDirection
    {
        get => approachDirection;
        set => approachDirection = value;
    }
    public override NVector3 GetVector()
    {
        return Measurement;
    }
    public override NVector3 GetProbingDirection()
    {
        return ProbingDirection;
    }
    public override NVector3 GetApproachDirection()
    {
        return ApproachDirection;
    }
}
