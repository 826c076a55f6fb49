using GARSALIA.Core;
using GARSALIA.Geometry;

namespace GARSALIA.Fitting.Geometry;

/// <summary>
/// One measured point with its offsets, directions and per-point fit errors.
/// </summary>
public class FitPoint
{
    public string name;
    /// <summary>
    /// Directions and point start Invalid so code can tell unset values apart from zero vectors.
    /// </summary>
    public NVector3 pt = NVector3.Invalid;
    public double offset;

    public /* radial */ double offsetRadial;

    public NVector3 probingDir = NVector3.Invalid;
    public NVector3 approachDir = NVector3.Invalid;
    public NVector3 instrumentDir = NVector3.Invalid;
    public object sourceEntity;

    public double error; // Error at this point in space;  Length computed in direction of relevance
    public double errorRadial; // Error at this point in space;  Length in radial direction (circle dependent)
    public double errorPlanar;// Error at this point in space;  Length in axis direction (cylinder and cone are dependent)

    public ProbeOffsetCompensationInput probeCompInput; // debugger asset
    public ProbeOffsetCompensationResult probeCompResult; // debugger asset

    public FitPoint() {}
    public FitPoint(NVector3 pt) => this.pt = pt;
    public FitPoint(string name, NVector3 pt)
    {
        this.name = name;
        this.pt = pt;
    }

    public FitPoint(FitPoint source)
    {
        Set(source);
    }
    /// <summary>
    /// Copies inputs only; errors and probe compensation data are not copied and keep their current
    /// values.
    /// </summary>
    public void Set(FitPoint source)
    {
        this.name = source.name;
        this.pt = source.pt;
        this.offset = source.offset;
        this.offsetRadial = source.offsetRadial;
        this.probingDir = source.probingDir;
        this.approachDir = source.approachDir;
        this.instrumentDir = source.instrumentDir;
        this.sourceEntity = source.sourceEntity;
    }
}
