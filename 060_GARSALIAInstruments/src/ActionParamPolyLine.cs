/*
 * Stores an ordered list of 3D points as a serializable instrument action parameter, with each
 * point wrapped in its own vector parameter. Serialize writes the base state and then the point
 * list, and the reading constructor restores them in that same order. SetEqualTo replaces the list
 * with MakeCopy results from the source, and Equals compares the points pairwise in order.
 * TransformAndScale passes the same function to every stored point, which updates it in place.
 */
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

[Blur("ActionParamPolyLine")]
public class ActionParamPolyLine : InstrumentActionParameter, IPolyLineParameter
{
    public List<IActionParamNVector> _pts = new List<IActionParamNVector>();

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        // The points come after the base state, and the reading constructor below must consume
        // them in the same order.
        s.WriteObjects(_pts);
    }

    protected ActionParamPolyLine(BlurSerializer s) : base(s)
    {
        _pts = s.ReadObjectList<IActionParamNVector>();
    }

    public ActionParamPolyLine(string _name) : base(_name)
    {
    }

    public ActionParamPolyLine(ActionParamPolyLine source) : base(source)
    {
        SetEqualTo(source);
    }

    public void AddPt(NVector3 pt)
    {
        // Each added point gets an empty name, so points are told apart only by their position in
        // the list.
        var p = new ActionParamNVector("", pt);
        _pts.Add(p);
    }

    public IEnumerable<NVector3> GetPoints()
    {
        // The Select is lazy, so enumerating the result later reflects any points added or changed
        // since this call.
        return _pts.Select(pt => pt.value);
    }

    public override bool Equals(object? obj)
    {
        if (!base.Equals(obj))
            return false;
        var other = obj as ActionParamPolyLine;
        if (other == null)
            return false;

        // The order of points matters: the same points in a different order compare unequal.
        return ArePtsEqual(other);
    }

    private bool ArePtsEqual(ActionParamPolyLine o)
    {
        List<IActionParamNVector> thisPts = _pts;
        List<IActionParamNVector> otherPts = o._pts;
        if (thisPts.Count != otherPts.Count)
            return false;

        for (var i = 0; i < thisPts.Count; i++)
        {
            IActionParamNVector thisPt = thisPts[i];
            IActionParamNVector otherPt = otherPts[i];
            if (!thisPt.Equals(otherPt))
                return false;
        }

        return true;
    }

    public override int GetHashCode()
    {
        // The points are not hashed, so two instances that differ only in their points get the
        // same hash.
        return base.GetHashCode();
    }

    public void TransformAndScale(Func<NVector3, NVector3> transformAndScale)
    {
        foreach (IActionParamNVector p in _pts) p.TransformAndScale(transformAndScale);
    }

    public override void SetEqualTo(IActionParameter input)
    {
        ActionParamPolyLine? polyLine = input as ActionParamPolyLine;
        // Input of any other type is ignored silently and this instance is left unchanged.
        if (polyLine == null)
            return;

        base.SetEqualTo(polyLine);

        // The list is cleared first so that earlier points do not stay ahead of the copied ones.
        _pts.Clear();
        foreach (IActionParamNVector item in polyLine._pts)
            _pts.Add(item.MakeCopy());
    }

    public override void TraceOut()
    {
        base.TraceOut();
        // Each stored point must be an ActionParamNVector for this cast to succeed.
        foreach (IActionParamNVector p in _pts) ((ActionParamNVector)p).TraceOut();
    }

    /// <summary>
    /// This returns the live list, so changes a caller makes to it change this parameter.
    /// </summary>
    public List<IActionParamNVector> pts => _pts;
}
