/*
 * Holds a closed or open outline of 3D points, plus a flag saying whether the area inside it is
 * included or excluded. Points come in through AddPt, a copy constructor, SetEqualTo or
 * deserialization, and are kept in insertion order. Serialize and the protected deserializing
 * constructor must handle the base data, the flag and the point list in the same order.
 * TransformAndScale passes a mapping function to every point in place.
 */
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;
[BlurAttribute("ActionParamPerimeter")]
public class ActionParamPerimeter : InstrumentActionParameter, IPerimeterParameter
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");
    
    private List<IActionParamNVector> _pts = new List<IActionParamNVector>();
    /// <summary>
    /// A new perimeter is an inclusion unless a constructor or the setter says otherwise.
    /// </summary>
    private bool _isInclusion = true;
    
    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_isInclusion);
        s.WriteObjects(_pts);
    }
    
    protected ActionParamPerimeter(BlurSerializer s) : base(s)
    {
        // Must read in exactly the order Serialize writes: base data, then the flag, then the
        // points.
        _isInclusion = s.Read<bool>();
        _pts = s.ReadObjectList<IActionParamNVector>();
    }

    public ActionParamPerimeter(string _name, bool _isInclusion) : base(_name)
    {
        this._isInclusion = _isInclusion;
    }

    public ActionParamPerimeter(ActionParamPerimeter source) : base(source)
    {
        // SetEqualTo copies the base data and the points but not the flag, so the flag is copied
        // here first.
        this._isInclusion = source._isInclusion;
        SetEqualTo(source);
    }
    
    
    public void AddPt(NVector3 pt)
    {
        // Each point is wrapped in a new parameter with an empty name.
        var actionParamPt = new ActionParamNVector("", pt);
        _pts.Add(actionParamPt);
    }

    public override bool Equals(object? obj)
    {
        if(base.Equals(obj) == false) { return false; }
        if(obj is not ActionParamPerimeter o) { return false; }
        if (_isInclusion.Equals(o._isInclusion) == false) { return false; }
        // Points are compared in order, so the same points in a different order make the
        // perimeters unequal.
        return ArePointsEqual(o);
    }

    private bool ArePointsEqual(ActionParamPerimeter o)
    {
        List<IActionParamNVector> pts = _pts;
        List<IActionParamNVector> opts = o._pts;
        if (pts.Count != opts.Count) { return false; }
        for(int i = 0; i < pts.Count; i++) 
        {
            IActionParamNVector pt = pts[i];
            IActionParamNVector opt = opts[i];
            if (pt.Equals(opt) == false) { return false; }
        }
        return true;
    }
    
    public override int GetHashCode()
    {
        // Only the base hash is used, so perimeters that differ only in points or flag get the
        // same hash.
        return base.GetHashCode();
    }
    
    public void TransformAndScale(Func<NVector3, NVector3> transformAndScale)
    {
        // The typed foreach casts each point, so an element that does not implement
        // ITransformableParameter throws InvalidCastException.
        foreach (ITransformableParameter aPt in _pts)
        {
            aPt.TransformAndScale(transformAndScale);       
        }
    }
    
    public override void SetEqualTo(IActionParameter input)
    {
        // A null input or one of another type leaves this object unchanged.
        if(input as ActionParamPerimeter is not ActionParamPerimeter perim) { return; } 
        base.SetEqualTo(perim);
        // The list is cleared and refilled with copies, so this object never shares point objects
        // with the source.
        _pts.Clear();
        foreach(IActionParamNVector pt in perim._pts)
        {
            _pts.Add(pt.MakeCopy());
        }
    }

    public override void TraceOut()
    {
        base.TraceOut();
        logger.Debug("isInclusion = " + _isInclusion.ToString());
        // Each element is cast to ActionParamNVector; any other implementation throws
        // InvalidCastException here.
        foreach(ActionParamNVector pt in _pts) 
        {
            pt.TraceOut();
        }
    }
    
    /// <summary>
    /// Returns the live list, so callers that change it change this perimeter.
    /// </summary>
    public List<IActionParamNVector> pts => _pts;
    public bool isInclusion
    {
        get => _isInclusion;
        set => _isInclusion = value;
    }
}
