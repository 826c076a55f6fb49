/*
 * Describes an area to scan as a list of perimeters plus three settings: point spacing,
 * grow/shrink width and whether the area is scanned. Settings and perimeters can be copied deeply
 * from any scan area, compared, serialized and traced; Scale converts the two lengths to other
 * units and TransformAndScale maps every perimeter point. AddPerimeterToScan and AddPointsToScan
 * each append one new perimeter built from points.
 */
using System.Diagnostics;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Instruments;

/// <summary>
/// An area to scan: inclusion and exclusion perimeters with point spacing and the width by
/// which the outlines grow or shrink.
/// </summary>
[Blur("RegionActionParam", 0)]
[DebuggerDisplay("{name}, perims: {_perims.Count}, ptToPt: {_ptToPt.value}, growShrink: {_growShrinkWidth.value}")]
public class RegionActionParam : InstrumentActionParameter, IScanAreaParameter
{
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("InstrumentActionParameters");

    /// <summary>
    /// Starts as an empty list rather than null, so hasPtsToScan and the loops work on a newly
    /// built region.
    /// </summary>
    private List<IPerimeterParameter> _perims = new List<IPerimeterParameter>();
    private IRangedDoubleWithUnits _growShrinkWidth;
    private IRangedDoubleWithUnits _ptToPt;
    private IActionParamBool _getsScanned;

    public RegionActionParam(string name) : base(name)
    {
    }

    /// <summary>
    /// Goes through SetEqualTo, so the settings and perimeters are copied, not shared with the
    /// source.
    /// </summary>
    public RegionActionParam(RegionActionParam source) : base(source)
    {
        SetEqualTo(source);
    }

    /// <summary>
    /// Fields are read in the order Serialize writes them: width, spacing, scanned flag, then the
    /// perimeter list.
    /// </summary>
    protected RegionActionParam(BlurSerializer s) : base(s)
    {
        _growShrinkWidth = (IRangedDoubleWithUnits)s.ReadObject();
        _ptToPt = (IRangedDoubleWithUnits)s.ReadObject();
        _getsScanned = (IActionParamBool)s.ReadObject();
        _perims = s.ReadObjectList<IPerimeterParameter>();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_growShrinkWidth);
        s.Write(_ptToPt);
        s.Write(_getsScanned);
        s.WriteObjects(_perims);
    }

    /// <summary>Copies settings and perimeters from any scan area; the copies are deep.</summary>
    public override void SetEqualTo(IActionParameter input)
    {
        // A non-area input returns early, leaving this region as it was.
        if (input is not IScanAreaParameter area)
        {
            return;
        }
        base.SetEqualTo(input);
        // A null setting in the source becomes null here.
        _growShrinkWidth = area.growShrinkWidth?.MakeCopy();
        _ptToPt = area.ptToPt?.MakeCopy();
        _getsScanned = area.getsScanned?.MakeCopy();
        _perims = area.perims.Select(p => p.MakeCopy()).ToList();
    }

    public override bool Equals(object obj)
    {
        // Settings are compared with the static object.Equals, so two nulls match; perimeters must
        // match one by one in the same order.
        return base.Equals(obj) && obj is RegionActionParam o
            && Equals(_growShrinkWidth, o._growShrinkWidth) && Equals(_ptToPt, o._ptToPt)
            && Equals(_getsScanned, o._getsScanned) && _perims.SequenceEqual(o._perims);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    public override void TraceOut()
    {
        base.TraceOut();
        logger.Debug("ptToPt Dist = " + _ptToPt?.value);
        logger.Debug("growShrink Width = " + _growShrinkWidth?.value);
        logger.Debug("getsScanned = " + _getsScanned?.value);
        foreach (var p in _perims)
        {
            p.TraceOut();
        }
    }

    /// <summary>
    /// Only the two length settings are converted; the perimeter points keep their values.
    /// </summary>
    public void Scale(UnitsProfile toUnits)
    {
        _ptToPt?.Scale(toUnits);
        _growShrinkWidth?.Scale(toUnits);
    }

    /// <summary>
    /// Maps every point of every perimeter; the settings stay in their units.
    /// </summary>
    public void TransformAndScale(Func<NVector3, NVector3> transformAndScale)
    {
        foreach (var p in _perims)
        {
            p.TransformAndScale(transformAndScale);
        }
    }

    public IRangedDoubleWithUnits growShrinkWidth { get => _growShrinkWidth; set => _growShrinkWidth = value; }
    public IRangedDoubleWithUnits ptToPt { get => _ptToPt; set => _ptToPt = value; }
    public IActionParamBool getsScanned { get => _getsScanned; set => _getsScanned = value; }
    public List<IPerimeterParameter> perims { get => _perims; set => _perims = value; }

    /// <summary>True as soon as any perimeter has a point.</summary>
    public bool hasPtsToScan => _perims.Any(p => p.pts.Any());

    public virtual ScanType scanType => ScanType.Area;

    /// <summary>Adds the perimeter, closed if needed, as an inclusion.</summary>
    public IHavePtsParameter AddPerimeterToScan(Perimeter perim)
    {
        return AddPointsToScan(perim.GetPointsClosingIfNecessary());
    }

    /// <summary>Adds the points as one inclusion perimeter.</summary>
    public IHavePtsParameter AddPointsToScan(List<NVector3> pts)
    {
        // Each call creates a new perimeter, so repeated calls add separate perimeters rather than
        // extending one.
        var perimeter = new ActionParamPerimeter("", true);
        foreach (var pt in pts)
        {
            perimeter.AddPt(pt);
        }
        _perims.Add(perimeter);
        return perimeter;
    }
}
